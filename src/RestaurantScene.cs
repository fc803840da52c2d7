/*
 * Restaurant scene driven by dialogue steps keyed on RestaurantSurvey.xlsx. Once
 * RestaurantStatus.finish is set, Awake untags the five tables and Start deactivates "弗莱斯特". The
 * promise choice opens an alert whose two answers jump to separate steps. Promise adds a point
 * only for "true", and both answers rejoin at "承诺对话合流". Other actions hide the dialog box during a
 * double black effect, shake the camera with an enlarged font that TextResize resets, move both
 * NPCs together, and return to the Lobby.
 */
using Excel;
using UnityEngine;
using UnityEngine.UI;

public class RestaurantScene : AbstractScene
{
    private RestaurantStatus roomStatus;

    private GameStatus gameStatus;

    private GameObject camera;

    protected override AbstractSurveyManager AddSurveyManager()
    {
        return new AbstractSurveyManager("RestaurantSurvey.xlsx", ScriptableObjectUtil.GetRoomStatus<RestaurantStatus>(), this);
    }

    void Awake()
    {
        // Status is fetched before anything else because the finish check must retag the tables
        // before base.Awake().
        roomStatus = ScriptableObjectUtil.GetRoomStatus<RestaurantStatus>();
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        if (roomStatus.finish)
        {
            transform.Find("第一桌").tag = "Untagged";
            transform.Find("第二桌").tag = "Untagged";
            transform.Find("第三桌").tag = "Untagged";
            transform.Find("第四桌").tag = "Untagged";
            transform.Find("第五桌").tag = "Untagged";
        }
        base.Awake();
        UIManager.Instance.DestoryUI("Title");
        camera = Main.getMainCamera();
        Main.getPlayer().transform.position = roomStatus.position;
    }

    void Start()
    {
        PlayBgm("DINING");
        Main.StartGame(-28.2f, 28.2f);
        if (roomStatus.finish)
        {
            transform.Find("弗莱斯特").gameObject.SetActive(false);
        }
    }

    public void LoadPromise()
    {
        GameObject go = UIManager.Instance.LoadUI("UI/ALert/Alert", "Alert");
        AlertController alert = go.AddComponent<AlertController>();
        alert.tip = "答应弗莱斯特？";
        alert.okText = "答应";
        alert.cancleText = "拒绝";
        alert.ok = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("承诺");
        };
        alert.cancle = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("不承诺");
        };
    }

    public void Promise(string ok)
    {
        // Only the exact string "true" adds to the score; every answer then jumps to the same
        // step.
        if (ok == "true")
        {
            gameStatus.score += 1;
        }
        JumpNoAnime("承诺对话合流");
    }

    public void BlackFlash()
    {
        // The dialog box root is moved 2000 units up to hide it during the effect; the inner
        // callback moves the same transform down by 2000 to undo this.
        var ui = UIManager.Instance.GetWidget("DialogBox", "Root_N").transform;
        ui.transform.position =  new Vector2(ui.position.x, ui.position.y + 2000);
        // The effects are nested, a direction of 1 and then -1, so the box returns and the jump
        // happens only after both have completed.
        AfterBlackEffect(1, 1, () =>
        {
            AfterBlackEffect(-1, 1, () =>
            {
                ui.transform.position = new Vector2(ui.position.x, ui.position.y - 2000);
                JumpNoAnime("承诺对话合流转场后");
            });
        });
    }

    public void Shake()
    {
        var shakeCamera = camera.AddComponent<ShakeCamera>();
        // This shake is stronger than BoyRoomScene's level 3 and sets an explicit time of 1. The
        // dialog font stays at 40 until TextResize sets it to 30.
        shakeCamera.shakeLevel = 5;
        shakeCamera.setShakeTime = 1f;
        Text dialogText = UIManager.Instance.GetWidget("DialogBox", "Text_N").GetComponent<Text>();
            dialogText.fontSize = 40;
        DialogBoxController.INSTANCE.Continue();
    }

    public void TextResize()
    {
        Text dialogText =  UIManager.Instance.GetWidget("DialogBox", "Text_N").GetComponent<Text>();
            dialogText.fontSize = 30;
        DialogBoxController.INSTANCE.Continue();
    }

    public void ShowNPC(string show)
    {
        Transform forrestal = transform.Find("弗莱斯特");
        Transform ninna = transform.Find("妮娜");
        // Both NPCs are shifted by the same relative offset, so show and hide calls must alternate
        // to return them to their starting height.
        Vector3 position = show == "true" ? new Vector3(forrestal.position.x, forrestal.position.y + 2000, forrestal.position.z) : new Vector3(forrestal.position.x, forrestal.position.y - 2000, forrestal.position.z);
        forrestal.position = position;
        position = show == "true" ? new Vector3(ninna.position.x, ninna.position.y + 2000, ninna.position.z) : new Vector3(ninna.position.x, ninna.position.y - 2000, ninna.position.z);
        ninna.position = position;
        DialogBoxController.INSTANCE.Continue();
    }

    public void GoLobby()
    {
        AfterBlackEffect(1, () =>
        {
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Lobby, roomStatus);
        });
    }

    public void Finish()
    {
        // The finish flag is read by this scene's Awake and Start and by LobbyScene.
        roomStatus.finish = true;
        DialogBoxController.INSTANCE.Continue();
    }
}
