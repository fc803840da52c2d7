/*
 * Drives the boy's room with scripted input and checks the story flow, clue pickup, the talk loop,
 * scoring and the exits to the aisle. The talk loop runs through an options box and a clue list.
 * Helpers read the room's status and find the boy's sprite and the clue list cells. Block names
 * the current story block by walking back from the current survey row. A typical test sets status
 * fields first, enters through At or Talk, advances with Next, then asserts on Block, status flags
 * and widgets.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoyRoomTests : GameTest
{
    static BoyRoomStatus B => Room<BoyRoomStatus>();
    static Transform F => GameObject.Find("BoyRoom").transform.Find("弗莱斯特");
    static string Look(Transform t) => t.GetComponent<Image>().sprite.name;
    static Transform Cell(int i) => Widget("InfoList", "List_N").transform.Find("Cell" + i);

    // Id of the story block the current row belongs to.
    static string Block
    {
        get
        {
            var m = Main.surveyManager;
            int i = m.GetNow();
            while (string.IsNullOrEmpty(m.GetStep(i).id)) i--;
            return m.GetStep(i).id;
        }
    }

    void At(float x)
    {
        // Clearing sleeping skips the sleeping opening. The position is written before Enter so
        // the room starts with the player at x.
        B.sleeping = false;
        B.position = new Vector3(x, -1, 0);
        Enter(SceneEnum.BoyRoom);
    }

    void Talk()
    {
        // At x -18 the player stands by the boy. Return starts the talk, and three steps reach the
        // options box, which the talk tests expect to be open.
        At(-18);
        Play("press Return");
        Next(3);
    }

    [Fact]
    public void SleepingOpeningAfterTheFadeShakesAndWakesHim()
    {
        // With the saved scene set to the boy's room and sleeping left at its default, Continue on
        // the title leads into the sleeping opening.
        status.playerScene = SceneEnum.BoyRoom;
        Play("click Continue_N");
        Assert.False(Has("DialogBox"));
        Play("wait 1.5");
        Assert.Equal("START", Block);
        Assert.False(Main.getPlayer().GetComponent<SpriteRenderer>().enabled);
        // The boy is fully transparent while asleep. Two steps after the camera shake, his alpha
        // is 1 and sleeping is false.
        Assert.Equal(0, F.GetComponent<SpriteRenderer>().color.a);
        Assert.True(Playing("DEEP_SEA"));
        Next(1);
        Assert.NotNull(Camera.main.GetComponent<ShakeCamera>());
        Next(2);
        Assert.Equal(1, F.GetComponent<SpriteRenderer>().color.a);
        Assert.False(B.sleeping);
    }

    [Fact]
    public void LaterVisitPlaysJazzAndTheDoorGoesToTheAisle()
    {
        // A finished room is a later visit: jazz plays, the boy is inactive, and Return at x 24
        // leaves for the aisle with atDoor false.
        B.finish = true;
        At(24);
        Assert.True(Playing("Jazz01"));
        Assert.False(Playing("DEEP_SEA") || Has("DialogBox"));
        Assert.False(F.gameObject.activeSelf);
        Play("press Return");
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.False(Room<AisleStatus>().atDoor);
    }

    [Fact]
    public void EachClueIsPickedUpOnce()
    {
        At(-2);
        // The clues stand one second of walking apart, starting at x -2. Three seconds left
        // returns to the medicine, and picking it again must not add a second item to the package.
        foreach (var f in new[] { "medicine", "strangeSound", "closedBathroom" })
        {
            Play("press Return");
            Next(3);
            // The flag is read by reflection, so each name in the list must match a public bool
            // field of BoyRoomStatus.
            Assert.True((bool)typeof(BoyRoomStatus).GetField(f).GetValue(B));
            Play("hold RightArrow 1");
        }
        Play("hold LeftArrow 3", "press Return");
        Next(3);
        Assert.Equal("UnknownMedicine", Assert.Single(status.package).clazz);
    }

    [Fact]
    public void TalkingHidesHimAndListenGoesToTheNextRound()
    {
        Talk();
        // A y of -1000 moves the boy's sprite out of view while the talk is open.
        Assert.Equal(-1000, F.position.y);
        Assert.True(Has("OptionsBox"));
        Assert.False(DialogBoxController.INSTANCE.active);
        Play("click Listen_N");
        Assert.Equal("弗莱斯特-loop2", Block);
        Assert.False(Has("OptionsBox"));
        Next(1);
        Assert.True(Has("OptionsBox"));
    }

    [Fact]
    public void AskWithoutCluesPlaysTheNoClueLinesAndComesBack()
    {
        Talk();
        Play("click Ask_N");
        Assert.Equal("没找到线索-loop", Block);
        Assert.False(Has("InfoList"));
        Next(2);
        Play("click Listen_N");
        Assert.Equal("弗莱斯特-loop2", Block);
        // Asking with no clues never opens the list, so askFail stays 0.
        Assert.Equal(0, B.askFail);
    }

    [Fact]
    public void OnlyTheRoundsClueIsRightAndAWrongOneCostsAndReopensTheRound()
    {
        B.medicine = B.strangeSound = B.closedBathroom = true;
        Talk();
        Play("click Listen_N");
        Next(1);
        // In this round all three picks fail. Each failure adds 1 to askFail and 10 to the
        // psychological barrier penalty, giving 3 and -30 after the loop.
        for (int i = 0; i < 3; i++)
        {
            Play("click Ask_N");
            Assert.Equal(3, Widget("InfoList", "List_N").transform.childCount);
            Play("click Cell" + i);
            Assert.Equal("询问失败-loop", Block);
            Next(3);
        }
        Assert.Equal((3, -30), (B.askFail, status.psychologicalBarrier));
        Play("click Listen_N");
        Assert.Equal("弗莱斯特-loop3", Block);
        Next(1);
        // After Listen moves on to loop3, Cell1 is accepted, which plays new2 and sets chat2ok.
        Play("click Ask_N", "click Cell1");
        Assert.Equal("弗莱斯特-new2", Block);
        Assert.True(B.chat2ok);
        Next(2);
        Play("click Listen_N");
        Assert.Equal("弗莱斯特-loop4", Block);
    }

    [Fact]
    public void OptionKeysStopAtTheEndsAndHoverClearsTheSelection()
    {
        Talk();
        Play("press Return");
        Assert.True(Has("OptionsBox"));
        // Four down presses end on Leave_N rather than wrapping around. Hovering Ask_N then clears
        // the keyboard selection, so Return confirms nothing. The up presses end on the top
        // option, Listen, which Z confirms.
        Play("press DownArrow", "press S", "press DownArrow", "press S");
        Assert.Equal("options_1", Look(Widget("OptionsBox", "Leave_N").transform));
        Play("point Ask_N", "press Return");
        Assert.True(Has("OptionsBox"));
        Play("press W", "press UpArrow", "press Z");
        Assert.Equal("弗莱斯特-loop2", Block);
    }

    [Fact]
    public void ClueListKeysStopAtTheEndsAndNeedASelection()
    {
        B.medicine = B.closedBathroom = true;
        Talk();
        // Return right after the list opens has no selection, so the list stays open. With two
        // clues, down presses stop at Cell1 and up presses stop at Cell0. The "infos_1" sprite
        // marks the selected cell.
        Play("click Ask_N", "press Return");
        Assert.True(Has("InfoList"));
        Play("press DownArrow", "press S", "press DownArrow");
        Assert.Equal("infos_1", Look(Cell(1)));
        Play("press UpArrow", "press W");
        Assert.Equal("infos_1", Look(Cell(0)));
        Play("press Z");
        Assert.True(B.chat1ok);
        Next(2);
        Assert.True(Has("OptionsBox"));
    }

    [Fact]
    public void LeaveEndsTheTalkAndRestoresPlayerHimAndTheMusic()
    {
        Enter(SceneEnum.BoyRoom);
        Next(7);
        // Seven steps pass the opening, and 1.3 seconds of walking left reaches the boy before
        // Return starts the talk.
        Play("hold LeftArrow 1.3", "press Return");
        Next(3);
        Play("click Leave_N");
        Assert.False(Has("OptionsBox") || Has("DialogBox"));
        var p = Main.getPlayer();
        Assert.True(p.GetComponent<SpriteRenderer>().enabled && p.GetComponent<PlayerController>().move);
        // Leaving returns the boy from y -1000 to his standing height.
        Assert.Equal(-0.76f, F.position.y, 3);
        Assert.True(Playing("Jazz01"));
        Assert.False(Playing("DEEP_SEA"));
    }

    [Fact]
    public void BothRightAnswersFinishAndEndAtTheAisleDoor()
    {
        B.chat2ok = B.medicine = true;
        // Four failures are still below the five at which Finish gives no score.
        B.askFail = 4;
        Talk();
        // Cell0 is the medicine. Right in this round and with chat2ok already set, it leads
        // through new1 to new3, then Finish. Finish adds 1 to the score, fades the room to black
        // over about a second, and ends at the aisle door.
        Play("click Ask_N", "click Cell0");
        Assert.Equal("弗莱斯特-new1", Block);
        Next(2);
        Assert.Equal("弗莱斯特-new3", Block);
        Next(4);
        Assert.True(B.finish);
        Assert.Equal(1, status.score);
        Assert.False(Has("DialogBox"));
        Play("wait 1.2");
        Assert.Equal(0, GameObject.Find("BoyRoom").GetComponent<SpriteRenderer>().color.r);
        Assert.Equal("结束", Block);
        Next(2);
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.True(Room<AisleStatus>().atDoor);
    }

    [Fact]
    public void FinishGivesNoScoreAfterFiveFailures()
    {
        At(-7.4f);
        B.askFail = 5;
        ((BoyRoomScene)Main.scene).Finish();
        Play("wait 1.2");
        Assert.Equal(0, status.score);
        Assert.Equal("结束", Block);
    }
}
