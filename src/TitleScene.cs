/*
 * Marks the game as not playing, then opens the Title UI with a TitleController attached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScene : MonoBehaviour
{
    void Awake()
    {
        GameStatus gameStatus = ScriptableObjectUtil.GetGameStatus();
        gameStatus.playing = false;
        GameObject go = UIManager.Instance.LoadUI("UI/Title/Title", "Title");
        go.AddComponent<TitleController>();

    }
}
