/*
 * Lobby scene whose behaviour follows LobbyStatus.stage and RestaurantStatus.finish. In stage 0,
 * walking past x 26 triggers "妮娜-对话前", and ChatOver moves the lobby to stage 1. Stage 2 jumps to
 * "重要剧情" on start. Aisle stage 3 is copied in, moves the player to the left side and advances the
 * lobby to stage 4. After the restaurant is finished, both NPCs are removed and a Leave exit is
 * attached. The remaining methods fade out to other scenes, saving the player position.
 */
using Excel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyScene : AbstractScene
{
    private LobbyStatus roomStatus;

    private GameStatus gameStatus;

    private GameObject camera;

    protected override AbstractSurveyManager AddSurveyManager()
    {
        return new AbstractSurveyManager("LobbySurvey.xlsx", ScriptableObjectUtil.GetRoomStatus<LobbyStatus>(), this);
    }

    void Awake()
    {
        // Once the restaurant is finished, the fountain loses its tag; this is done before
        // base.Awake(), as RestaurantScene does with its tables.
        if (ScriptableObjectUtil.GetRoomStatus<RestaurantStatus>().finish)
        {
            transform.Find("袖珍喷泉").tag = "Untagged";
        }
        base.Awake();
        UIManager.Instance.DestoryUI("Title");
        roomStatus = ScriptableObjectUtil.GetRoomStatus<LobbyStatus>();
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        camera = Main.getMainCamera();
        Main.getPlayer().transform.position = roomStatus.position;
    }


    void Update()
    {
        base.Update();
        if (roomStatus.stage == 0)
        {
            // The player is pushed back to x 25.9 before the step starts; for example, at x 26.3
            // it snaps back, so the step fires once per crossing rather than every frame. It keeps
            // firing until ChatOver leaves stage 0.
            if (Main.getPlayer() && Main.getPlayer().transform.position.x > 26)
            {
                Main.getPlayer().transform.position = new Vector3(25.9f, Main.getPlayer().transform.position.y);
                surveyManager.StartStep("妮娜-对话前");
            }
        }
    }

    void Start()
    {
        Main.StartGame(-29.04f, 28.86f);
        var restaurantStatus = ScriptableObjectUtil.GetRoomStatus<RestaurantStatus>();
        if (roomStatus.stage == 0)
        {
            PlayBgm("Jazz02");
            roomStatus.chat = true;
        }
        if (roomStatus.stage == 2)
        {
            PlayBgm("Jazz02");
            JumpNoAnime("重要剧情");
        }

        // The Aisle stage is copied before the stage-3 check, so both happen in one Start: the
        // player is moved to x -25.3 and the stage becomes 4, so this runs once.
        if (ScriptableObjectUtil.GetRoomStatus<AisleStatus>().stage == 3)
        {
            roomStatus.stage = 3;
        }
        if(roomStatus.stage == 3)
        {
            Vector3 position = Main.getPlayer().transform.position;
            Main.getPlayer().transform.position = new Vector3(-25.3f, position.y);
            roomStatus.stage = 4;
        }
        if (restaurantStatus.finish)
        {
            transform.Find("妮娜").gameObject.SetActive(false);
            transform.Find("弗莱斯特").gameObject.SetActive(false);
            // Leave is added only after the restaurant is finished, which gives the lobby its exit
            // to the Beach.
            transform.Find("Leave").gameObject.AddComponent<Leave>();
        }
    }

    public void ChatOver()
    {
        roomStatus.chat = false;
        roomStatus.stage = 1;
        DialogBoxController.INSTANCE.Continue();
    }

    public void ToRestaurant()
    {

        AfterBlackEffect(1, () =>
        {
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Restaurant, roomStatus);
        });
    }

    public void ShowNPC(string show)
    {
        Transform npc = transform.Find("妮娜");
        // The move is relative, so calls must alternate: two "true" calls in a row lift the NPC by
        // 4000. Any value other than "true" lowers it.
        Vector3 position = show == "true" ? new Vector3(npc.position.x, npc.position.y + 2000, npc.position.z) : new Vector3(npc.position.x, npc.position.y - 2000, npc.position.z);
        npc.position = position;
        DialogBoxController.INSTANCE.Continue();
    }

    public void ToAisle()
    {
        AfterBlackEffect(1, () =>
        {
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle, roomStatus);
        });
    }

    public void GoOutAndToAsile(string stage)
    {
        UIManager.Instance.DestoryUI("DialogBox");
        AfterBlackEffect(1, () =>
        {
            // The Aisle stage is parsed from the dialogue argument and written just before
            // loading; text that is not an integer throws at this point.
            ScriptableObjectUtil.GetRoomStatus<AisleStatus>().stage = int.Parse(stage);
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle, roomStatus);
        });
    }
}
