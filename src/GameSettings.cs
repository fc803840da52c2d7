/*
 * Player settings asset with a language code, gameplay toggles and four volume levels.
 * recoverySettings turns the three toggles off, and recoverySound sets every volume to 0.75.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "GameSettings", menuName = "GameSettings")]
public class GameSettings : ScriptableObject
{
    public string lang = "zh_CN";
    public bool passiveSex = false;
    public bool easyMode = false;
    public bool SkipSex = false;
    public float bgm = 0.5f;
    public float voice = 0.5f;
    public float se = 0.5f;
    public float system = 0.5f;

    public void recoverySettings()
    {
        passiveSex = false;
        easyMode = false;
        SkipSex = false;
    }
    public void recoverySound()
    {
        bgm = 0.75f;
        voice = 0.75f;
        se = 0.75f;
        system = 0.75f;
    }
}
