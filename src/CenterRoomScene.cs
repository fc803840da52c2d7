/*
 * Scene controller for a room investigated through dialogue steps keyed on CenterRoomSurvey.xlsx.
 * Awake caches the room and game status and places the player. The public methods serve the
 * dialogue. Some open two-choice alerts in which each button destroys the alert and jumps to a
 * named step. Others record clues in CenterRoomStatus, darken or clear the main camera with
 * AwakeScreenEffect, store a bed check value, or fade out to the Aisle.
 */
using UnityEngine;

public class CenterRoomScene : AbstractScene
{
    private CenterRoomStatus roomStatus;

    private GameStatus gameStatus;

    private GameObject camera;

    protected override AbstractSurveyManager AddSurveyManager()
    {
        return new AbstractSurveyManager("CenterRoomSurvey.xlsx", ScriptableObjectUtil.GetRoomStatus<CenterRoomStatus>(), this);
    }

    void Awake()
    {
        base.Awake();
        UIManager.Instance.DestoryUI("Title");
        roomStatus = ScriptableObjectUtil.GetRoomStatus<CenterRoomStatus>();
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        camera = Main.getMainCamera();
        Main.getPlayer().transform.position = roomStatus.position;
    }

    void Start()
    {
        // 开始游戏
        Main.StartGame(-28.8f, 28.5f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public void MirrorTableOption()
    {
        // This is the only alert here that hides the dialog box first; the other two open over it.
        DialogBoxController.INSTANCE.hide();
        GameObject go = UIManager.Instance.LoadUI("UI/Alert/Alert", "Alert");
        // The controller is added at runtime to the loaded prefab, and ok/cancle are used as two
        // labelled choices rather than as confirm and cancel.
        AlertController alertController = go.AddComponent<AlertController>();
        alertController.tip = "请选择";
        alertController.okText = "调查桌面";
        alertController.cancleText = "调查抽屉";
        alertController.ok = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("镜子台-桌面");
        };
        alertController.cancle = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("镜子台-抽屉");
        };
    }

    public void MoveDishOption()
    {
        GameObject go = UIManager.Instance.LoadUI("UI/Alert/Alert", "Alert");
        AlertController alertController = go.AddComponent<AlertController>();
        // okText and cancleText are left unset here, unlike in MirrorTableOption.
        alertController.tip = "要挪开盘子查看下「垫纸」么？";
        alertController.ok = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("镜子台-桌面-盘子Y");
        };
        alertController.cancle = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("镜子台-桌面-盘子N");
        };
    }

    public void MemoOption()
    {
        GameObject go = UIManager.Instance.LoadUI("UI/Alert/Alert", "Alert");
        AlertController alertController = go.AddComponent<AlertController>();
        alertController.tip = "是否要取下便签纸查看？";
        alertController.ok = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("浴室-便签Y");
        };
        alertController.cancle = () =>
        {
            UIManager.Instance.DestoryUI("Alert");
            JumpNoAnime("浴室-便签N");
        };
    }

    public void GetInfo(string info)
    {
        roomStatus.collectInfo(info);
        DialogBoxController.INSTANCE.Continue();
    }

    public void Dark()
    {
        // Reuses an existing effect if one exists, otherwise adds one and loads its shader.
        // Progress is reset to 0 on every call.
        AwakeScreenEffect awakeScreenEffect = camera.GetComponent<AwakeScreenEffect>();
        if(awakeScreenEffect == null)
        {
            awakeScreenEffect = camera.AddComponent<AwakeScreenEffect>();
            awakeScreenEffect.shader = Resources.Load<Shader>("Shader/AwakeScreenEffect");
        }
        awakeScreenEffect.progress = 0;
        DialogBoxController.INSTANCE.Continue();
    }

    public void DarkClear()
    {
        // Removing the component means the next Dark call creates a fresh effect and loads the
        // shader again.
        Destroy(camera.GetComponent<AwakeScreenEffect>());
        DialogBoxController.INSTANCE.Continue();
    }

    public void CheckBed(string check)
    {
        // int.Parse throws on text that is not an integer, so the dialogue must pass a plain
        // number such as "2".
        roomStatus.checkBed = int.Parse(check);
        DialogBoxController.INSTANCE.Continue();
    }
    public void GoOut()
    {
        // The two-argument LoadScene saves the current player position into roomStatus before
        // leaving.
        AfterBlackEffect(1, () =>
        {
            GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle, roomStatus);
        });
    }
}
