/*
 * Exit zone: while the player is inside its 2D trigger, pressing S or the down arrow fades out and
 * loads the Beach scene, saving the player position into LobbyStatus. Entering and leaving show
 * and hide the first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leave : MonoBehaviour
{
    private bool staying = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (staying)
            {
                Main.scene.AfterBlackEffect(1, () =>
                {
                    GlobalSceneManager.Instance.LoadScene(SceneEnum.Beach, ScriptableObjectUtil.GetRoomStatus<LobbyStatus>());
                });
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            staying = true;
            // A child is optional; without one the zone still works, just with nothing shown.
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player"))
        {
            staying = false;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
