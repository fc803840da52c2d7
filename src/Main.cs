/*
 * Keeps the root object alive across scene loads and opens the title scene on start. The root
 * holds the camera, canvas, player and boy. Static helpers find those children by tag or name.
 * Static fields hold the active scene and survey manager so any code can reach them.
 */
using UnityEngine;

// 挂在跨场景保留的Main物体上（相机、画布、玩家、男主是其子物体）
public class Main : MonoBehaviour
{
    public static AbstractSurveyManager surveyManager;

    public static AbstractScene scene;

    void Awake()
    {
        // Without this, the first scene load would destroy the camera, canvas and player along
        // with this object.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        GlobalSceneManager.Instance.LoadScene(SceneEnum.Title);
    }

    public static GameObject getMainCamera()
    {
        return Camera.main.gameObject;
    }

    public static GameObject getPlayer()
    {
        return GameObject.FindWithTag("Player");
    }

    public static GameObject getMainCanvas()
    {
        return GameObject.Find("MainCanvas");
    }

    // 设置玩家行走范围并允许移动
    public static void StartGame(float left, float right)
    {
        PlayerController player = getPlayer().GetComponent<PlayerController>();
        player.left = left;
        player.right = right;
        player.move = true;
    }

    public static void ShowPlayer(bool show)
    {
        Show("Player", show);
    }

    public static void ShowBoy(bool show)
    {
        Show("Boy", show);
    }

    private static void Show(string name, bool show)
    {
        // Only the renderer is toggled, so the object stays active and GameObject.Find can still
        // locate it on later calls.
        GameObject.Find(name).GetComponent<SpriteRenderer>().enabled = show;
    }

    // 写出进度
    public static void ExitGame()
    {
        ScriptableObjectUtil.SaveAll();
    }
}
