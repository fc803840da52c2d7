/*
 * Scene switcher published as a static Instance from Awake. LoadScene stops all audio and records
 * the target scene and playing flag in GameStatus. It then loads the scene by the enum's name and
 * writes GameStatus to config. The overload first copies the player's current position into a room
 * status so that room can restore it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalSceneManager : MonoBehaviour
{
    private GameStatus gameStatus;

    public static GlobalSceneManager Instance;

    private GlobalSceneManager()
    {
    }

    void Awake()
    {
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        Instance = this;
    }

    public bool LoadScene(SceneEnum scene)
    {
        AudioManager.Instance.StopAll();
        // Title and None set playing to false and leave playerScene as it was.
        if (scene != SceneEnum.Title && scene != SceneEnum.None)
        {
            gameStatus.playerScene = scene;
            gameStatus.playing = true;
        }
        else
        {
            gameStatus.playing = false;
        }
        SceneManager.LoadScene(scene.ToString());
        //写入然后序列化
        ScriptableObjectUtil.WriteConfig(gameStatus);
        return true;
    }

    public bool LoadScene(SceneEnum scene, AbstractStatus status)
    {
        Main.ShowPlayer(true);
        status.position = Main.getPlayer().transform.position;
        return LoadScene(scene);
    }
}
