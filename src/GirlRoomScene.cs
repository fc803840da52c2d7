/*
 * Opening room scene. Start plays music and either dims the scene to half brightness or, if the
 * curtain was already opened, shows the bright room sprite and hides "窗帘". It then runs NewGame
 * while newGame is set. NewGame attaches AwakeScreenEffect and jumps to "START". WakeUp begins a
 * ramp in Update that raises the effect's progress to 1 and then reactivates the dialog box.
 * CanMove ends the intro and clears newGame. PickGuide and ShowBackpack handle the guide book
 * item, and OpenCurtain brightens the room and records this in GirlRoomStatus.
 */
using Excel;
using UnityEngine;
using UnityEngine.UI;

public class GirlRoomScene : AbstractScene
{
    private GirlRoomStatus roomStatus;

    private GameStatus gameStatus;

    private GameObject camera;

    /// <summary>
    /// Assigned only by NewGame and then driven by Update.
    /// </summary>
    private AwakeScreenEffect awakeEffect;

    /// <summary>
    /// Set by WakeUp and cleared by Update once progress reaches 1.
    /// </summary>
    private bool awakeEffectActive = false;

    protected override AbstractSurveyManager AddSurveyManager()
    {
        return new AbstractSurveyManager("GirlRoomSurvey.xlsx", ScriptableObjectUtil.GetRoomStatus<GirlRoomStatus>(), this);
    }

    void Awake()
    {
        base.Awake();
        UIManager.Instance.DestoryUI("Title");
        roomStatus = ScriptableObjectUtil.GetRoomStatus<GirlRoomStatus>();
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        camera = Main.getMainCamera();
        Main.getPlayer().transform.position = roomStatus.position;
    }

    void Start()
    {
        PlayBgm("TO_THE_MOON");
        Main.StartGame(-28.8f, 28.5f);
        if (!roomStatus.openCurtain)
        {
            // 拉黑场
            SetSceneBright(0.5f);
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Map/Room/房间-明亮");
            transform.Find("窗帘").gameObject.SetActive(false);
        }

        if (roomStatus.newGame)
        {
            NewGame();
        }
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (awakeEffectActive)
        {
            // Progress grows by frame time, so the ramp takes about one second; at 60 fps that is
            // about 0.0167 per frame, or roughly 60 frames. It is then clamped to exactly 1.
            awakeEffect.progress += Time.deltaTime;
            if (awakeEffect.progress > 1)
            {
                awakeEffect.progress = 1;
                awakeEffectActive = false;
                // The dialog box is reactivated only here, so the dialogue waits until the ramp
                // has finished.
                DialogBoxController.INSTANCE.active = true;
            }
        }
    }

    private void NewGame()
    {
        awakeEffect = camera.AddComponent<AwakeScreenEffect>();
        awakeEffect.shader = Resources.Load<Shader>("Shader/AwakeScreenEffect");
        // 开始获取调查步进流程
        Jump("START");
    }

    public void WakeUp()
    {
        // Unlike the other actions, this does not call Continue(); the dialogue resumes through
        // Update.
        awakeEffectActive = true;
    }

    public void CanMove()
    {
        Main.getPlayer().GetComponent<PlayerController>().move = true;
        // Advances the dialogue through Main.surveyManager.Step() rather than Continue(). Clearing
        // newGame stops the intro from replaying on later visits.
        Main.surveyManager.Step();
        roomStatus.newGame = false;
    }

    public void PickGuide()
    {
        GameObject go = UIManager.Instance.LoadUI("UI/ALert/Alert", "Alert");
        AlertController alert = go.AddComponent<AlertController>();
        alert.tip = "是否带走以便查看？";
        alert.ok = () =>
        {
            // Accepting adds a HotelGuideBook to the package; declining sets pickGuide to false.
            // Either way the dialogue continues.
            roomStatus.pickGuide = true;
            gameStatus.package.Add(new HotelGuideBook());
            UIManager.Instance.DestoryUI("Alert");
            DialogBoxController.INSTANCE.Continue();
        };
        alert.cancle = () =>
        {
            roomStatus.pickGuide = false;
            UIManager.Instance.DestoryUI("Alert");
            DialogBoxController.INSTANCE.Continue();
        };
    }

    public void ShowBackpack()
    {
        // Backpack switching stays disabled while this view is open and is turned back on by
        // either callback.
        GlobalAction.canChangeBackpack = false;
        GameObject go = UIManager.Instance.LoadUI("UI/Backpack/Backpack", "Backpack");
        BackpackController backpack = go.GetComponent<BackpackController>();
        backpack.ok = (BaseItem item) =>
        {
            // Only an item whose clazz is "HotelGuideBook" is accepted; choosing any other item
            // does nothing and leaves the backpack open.
            if (item.clazz == "HotelGuideBook")
            {
                UIManager.Instance.DestoryUI("Alert");
                UIManager.Instance.DestoryUI("Backpack");
                DialogBoxController.INSTANCE.Continue();
                GlobalAction.canChangeBackpack = true;
            }
        };
        backpack.cancle = (BaseItem item) =>
        {
            UIManager.Instance.DestoryUI("Alert");
            UIManager.Instance.DestoryUI("Backpack");
            // Cancelling also closes the dialog box and gives control back to the player, which
            // ends this dialogue.
            UIManager.Instance.DestoryUI("DialogBox");
            Main.getPlayer().GetComponent<PlayerController>().move = true;
            Main.ShowPlayer(true);
            GlobalAction.canChangeBackpack = true;
        };
    }

    public void OpenCurtain()
    {
        SetSceneBright(1f);
        // Persisting openCurtain makes Start take the bright branch the next time the room loads.
        roomStatus.openCurtain = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Map/Room/房间-明亮");
        transform.Find("窗帘").gameObject.SetActive(false);
        DialogBoxController.INSTANCE.Continue();
    }

    public void GoOut()
    {
        AfterBlackEffect(1, () =>
        {
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle, roomStatus);
        });
    }
}
