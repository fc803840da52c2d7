/*
 * Scene controller for one room; its public methods mostly end by calling
 * DialogBoxController.INSTANCE.Continue(), so they work as actions inside a running dialogue.
 * Awake caches BoyRoomStatus and GameStatus and puts the player at the saved position. Start picks
 * either the sleeping opening, which hides the player and the "弗莱斯特" sprite and then starts the
 * "START" step, or normal play. The conversation cycles through LoadOptions, Ask, AskFail and
 * CheckOver. Clue flags gathered earlier become list entries, and only certain clue and loop pairs
 * set chat1ok or chat2ok. Finish and End record completion, adjust the score and move on to the
 * Aisle scene.
 */
using Excel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoyRoomScene : AbstractScene
{
    private BoyRoomStatus roomStatus;

    private GameStatus gameStatus;

    private GameObject camera;

    protected override AbstractSurveyManager AddSurveyManager()
    {
        // Supplies the survey manager for this room, keyed on BoyRoomSurvey.xlsx and the shared
        // room status; surveyManager.StartStep calls below rely on it.
        return new AbstractSurveyManager("BoyRoomSurvey.xlsx", ScriptableObjectUtil.GetRoomStatus<BoyRoomStatus>(), this);
    }

    void Awake()
    {
        base.Awake();
        UIManager.Instance.DestoryUI("Title");
        roomStatus = ScriptableObjectUtil.GetRoomStatus<BoyRoomStatus>();
        gameStatus = ScriptableObjectUtil.GetGameStatus();
        camera = Main.getMainCamera();
        // roomStatus.position is written by the two-argument GlobalSceneManager.LoadScene when a
        // room is left, so returning puts the player back where they were.
        Main.getPlayer().transform.position = roomStatus.position;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    void Start()
    {
        Main.StartGame(-29.04f, 28.86f);
        // While sleeping, the sprite's alpha is set to 0 and its RGB is kept, so the object stays
        // active and WakeUp can simply set alpha back to 1.
        if (roomStatus.sleeping)
        {
            Main.ShowPlayer(false);
            var forrestal = GameObject.Find("弗莱斯特").GetComponent<SpriteRenderer>();
            forrestal.color = new Color(forrestal.color.r, forrestal.color.g, forrestal.color.b, 0);
        }
        if (roomStatus.finish)
        {
            transform.Find("弗莱斯特").gameObject.SetActive(false);
        }
        // The music choice and NewGame are passed as a callback, so they happen only when
        // AfterBlackEffect invokes it.
        AfterBlackEffect(-1, () => {
            if (roomStatus.sleeping)
            {
                PlayBgm("DEEP_SEA");
                NewGame();
            }
            else
            {
                PlayBgm("Jazz01");
            }
        });
    }

    private void NewGame()
    {
        // 开始获取调查步进流程
        surveyManager.StartStep("START");
    }

    public void Shake()
    {
        // Each call adds a new ShakeCamera component at level 3; RestaurantScene uses level 5 with
        // an explicit time.
        var shakeCamera = camera.AddComponent<ShakeCamera>();
        shakeCamera.shakeLevel = 3;
        DialogBoxController.INSTANCE.Continue();
    }

    public void WakeUp()
    {
        var forrestal = GameObject.Find("弗莱斯特").GetComponent<SpriteRenderer>();
        forrestal.color = new Color(forrestal.color.r, forrestal.color.g, forrestal.color.b, 1);
        // Clearing sleeping in the shared status makes any later Start skip the sleeping opening.
        roomStatus.sleeping = false;
        DialogBoxController.INSTANCE.Continue();
    }

    public void GetMedicine()
    {
        // The medicine flag is what later makes Ask offer the "不明药物" clue.
        gameStatus.package.Add(new UnknownMedicine());
        roomStatus.medicine = true;
        DialogBoxController.INSTANCE.Continue();
    }

    public void ShowForrestal(string show)
    {
        Transform forrestal = transform.Find("弗莱斯特");
        // Only the exact string "true" restores y to -0.76; any other value, for example "false"
        // or "TRUE", parks the object at y -1000, off-screen but still active.
        Vector3 position = show == "true" ? new Vector3(forrestal.position.x, -0.76f, forrestal.position.z) : new Vector3(forrestal.position.x, -1000, forrestal.position.z);
        forrestal.position = position;
        DialogBoxController.INSTANCE.Continue();
    }

    /// <summary>
    /// Opens the options box and disables the dialog box, then binds three callbacks: advance to
    /// the next loop label (loop1 goes to "弗莱斯特-loop2", and so on up to loop4 going to
    /// "弗莱斯特-loop5"), Ask with the same loop, or leaveOptions. For any other status no callbacks
    /// are bound.
    /// </summary>
    public void LoadOptions(string status)
    {
        GameObject go = UIManager.Instance.LoadUI("UI/Options/OptionsBox", "OptionsBox");
        OptionsController optionsController = go.GetComponent<OptionsController>();
        DialogBoxController.INSTANCE.active = false;
        if (status == "loop1")
        {
            optionsController.BindEvent(() =>
            {
                DialogBoxController.INSTANCE.active = true;
                UIManager.Instance.DestoryUI("OptionsBox");
                // Of the four branches, only loop1 calls Continue() before its jump.
                DialogBoxController.INSTANCE.Continue();
                JumpNoAnime("弗莱斯特-loop2");
            }, () =>
            {
                Ask(status);
            }, () =>
            {
                leaveOptions();
            });
        }
        if (status == "loop2")
        {
            optionsController.BindEvent(() =>
            {
                DialogBoxController.INSTANCE.active = true;
                UIManager.Instance.DestoryUI("OptionsBox");
                JumpNoAnime("弗莱斯特-loop3");
            }, () =>
            {
                Ask(status);
            }, () =>
            {
                leaveOptions();
            });
        }
        if (status == "loop3")
        {
            optionsController.BindEvent(() =>
            {
                DialogBoxController.INSTANCE.active = true;
                UIManager.Instance.DestoryUI("OptionsBox");
                JumpNoAnime("弗莱斯特-loop4");
            }, () =>
            {
                Ask(status);
            }, () =>
            {
                leaveOptions();
            });
        }
        if (status == "loop4")
        {
            optionsController.BindEvent(() =>
            {
                DialogBoxController.INSTANCE.active = true;
                UIManager.Instance.DestoryUI("OptionsBox");
                JumpNoAnime("弗莱斯特-loop5");
            }, () =>
            {
                Ask(status);
            }, () =>
            {
                leaveOptions();
            });
        }
    }

    /// <summary>
    /// Hands control back to the player: the dialog box is reactivated and then both boxes are
    /// destroyed, the player is shown and can move, "弗莱斯特" is put back at its visible height, and
    /// the music switches to "Jazz01".
    /// </summary>
    public void leaveOptions()
    {
        DialogBoxController.INSTANCE.active = true;
        UIManager.Instance.DestoryUI("OptionsBox");
        UIManager.Instance.DestoryUI("DialogBox");
        Main.ShowPlayer(true);
        Main.getPlayer().GetComponent<PlayerController>().move = true;
        ShowForrestal("true");
        StopAllAudioBy(false);
        PlayBgmBy("Jazz01", false);
    }

    public void GetStrangeSound()
    {
        roomStatus.strangeSound = true;
        DialogBoxController.INSTANCE.Continue();
    }

    public void GetClosedBathroom()
    {
        roomStatus.closedBathroom = true;
        DialogBoxController.INSTANCE.Continue();
    }

    /// <summary>
    /// With no clue flags set, this jumps to "没找到线索-loop" and passes the current loop under the key
    /// "loop". Otherwise it builds one InfoItem for each found clue. The medicine clue succeeds
    /// only in loop1 and the strange sound only in loop3; the closed bathroom always fails. For
    /// example, in loop2 with medicine and strangeSound found, both entries lead to "询问失败-loop".
    /// </summary>
    public void Ask(string loop)
    {
        UIManager.Instance.DestoryUI("OptionsBox");
        if (!roomStatus.medicine && !roomStatus.strangeSound && !roomStatus.closedBathroom)
        {
            DialogBoxController.INSTANCE.active = true;
            UIManager.Instance.DestoryUI("OptionsBox");
            Jump("没找到线索-loop", new string[] { "loop" }, new string[] { loop }, false);
        }
        else
        {
            var infos = new List<InfoItem>();
            if (roomStatus.medicine)
            {
                UnityAction ok;
                if (loop == "loop1")
                {
                    ok = () =>
                    {
                        // chat1ok and chat2ok persist in the room status, and CheckOver needs both
                        // of them.
                        roomStatus.chat1ok = true;
                        JumpNoAnime("弗莱斯特-new1");
                    };
                }
                else
                {
                    ok = () =>
                    {
                        Jump("询问失败-loop", new string[] { "loop" }, new string[] { loop }, false);
                    };
                }
                var medicine = new InfoItem("不明药物", ok);
                infos.Add(medicine);
            }
            if (roomStatus.strangeSound)
            {
                UnityAction ok;
                if (loop == "loop3")
                {
                    ok = () =>
                    {
                        roomStatus.chat2ok = true;
                        JumpNoAnime("弗莱斯特-new2");
                    };
                }
                else
                {
                    ok = () =>
                    {
                        Jump("询问失败-loop", new string[] { "loop" }, new string[] { loop }, false);
                    };
                }
                var strangeSound = new InfoItem("空调遥控板发出异声", ok);
                infos.Add(strangeSound);
            }
            if (roomStatus.closedBathroom)
            {
                UnityAction ok = () =>
                    {
                        Jump("询问失败-loop", new string[] { "loop" }, new string[] { loop }, false);
                    };
                var closedBathroom = new InfoItem("原封不动的浴室", ok);
                infos.Add(closedBathroom);
            }
            GameObject go = UIManager.Instance.LoadUI("UI/InfoList/InfoList", "InfoList");
            // The InfoList widget receives the built list; the chosen entry's action runs from
            // there.
            go.GetComponent<InfoListController>().infos = infos;
        }
    }

    /// <summary>
    /// Each failed question costs 10 psychologicalBarrier and counts towards askFail, which Finish
    /// checks. The same loop's options are then reopened.
    /// </summary>
    public void AskFail(string loop)
    {
        gameStatus.psychologicalBarrier -= 10;
        roomStatus.askFail++;
        LoadOptions(loop);
    }

    public void CheckOver(string loop)
    {
        // Both correct questions must have been asked, in any loop order, before the story moves
        // on; otherwise the current loop's options return.
        if (roomStatus.chat1ok && roomStatus.chat2ok)
        {

            JumpNoAnime("弗莱斯特-new3");
        }
        else
        {
            LoadOptions(loop);
        }
    }

    public void Finish()
    {
        roomStatus.finish = true;
        // The score bonus needs four or fewer failures: 4 failures still score, 5 do not.
        if (roomStatus.askFail <= 4)
        {
            gameStatus.score += 1;
        }
        UIManager.Instance.DestoryUI("DialogBox");
        AfterBlackEffect(1, () =>
        {
            surveyManager.StartStep("结束");
        });


    }

    public void End()
    {
        // atDoor is set on the Aisle status before loading it. GoAisle loads the Aisle scene
        // without setting atDoor or saving the player position.
        ScriptableObjectUtil.GetRoomStatus<AisleStatus>().atDoor = true;
        UIManager.Instance.DestoryUI("DialogBox");
        GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle);
    }

    public void GoAisle()
    {
        GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle);
    }

}
