/*
 * Toggles playback of the "AUDIO_TEST" clip with the T key, pausing it while it plays and calling
 * Play otherwise.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        // Only the AudioSource is kept from the loaded entry, and Update assumes it was set here.
        audioSource = AudioManager.Instance.Load("AUDIO_TEST").source;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            if (audioSource.isPlaying)
            {
                Debug.Log("暂停播放");
                audioSource.Pause();
            }
            else
            {
                Debug.Log("播放");
                audioSource.Play();
            }
        }
    }
}
