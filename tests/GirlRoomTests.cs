/*
 * Drives the girl's room and the shared dialog, backpack, alert and survey systems with scripted
 * input and frame steps. The helpers do the setup and movement. Wake plays the new-story opening
 * up to the wake effect. Inside skips the opening, adds items to the package and enters the room.
 * WalkTo holds an arrow key until the player nears a named object. Close and To press or step a
 * bounded number of times until a UI closes or appears. Tests read the current survey row through
 * Now and Row and compare it with the dialog box's widgets.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GirlRoomTests : GameTest
{
    static string T(string w) => Widget("DialogBox", w).GetComponent<Text>().text;
    static int Now => Main.surveyManager.GetNow();
    static GameStep Row => Main.surveyManager.GetStep(Now);
    static DialogBoxController Box => DialogBoxController.INSTANCE;
    static GameObject P => Main.getPlayer();
    static GirlRoomStatus Girl => Room<GirlRoomStatus>();
    static int Focus => Engine.FindAll<BackpackCellController>().FindIndex(c => c.GetFocus());
    /// <summary>
    /// Box reads as false once the dialog instance is gone, which ends the loop. The cap of 30
    /// stops a dialog that never closes.
    /// </summary>
    void Close() { for (int i = 0; i < 30 && Box; i++) Play("press Return"); }
    void To(string ui) { for (int i = 0; i < 9 && !Has(ui); i++) Next(); }
    void Wake() => Play("click NewStory_N", "wait 1", "mouse 960 540", "press Return", "wait 1.5");
    void Inside(params BaseItem[] items)
    {
        Girl.newGame = false;
        status.package.AddRange(items);
        Enter(SceneEnum.GirlRoom);
        Play("mouse 960 540");
    }
    void WalkTo(string name)
    {
        float x = GameObject.Find(name).transform.position.x;
        // The key is chosen by which side the target is on. Steps continue until the player is
        // within 0.2 of it or 900 frames pass. For example, from x 0 to a target at 3.5,
        // RightArrow is held until x passes 3.3.
        var k = x < X ? KeyCode.LeftArrow : KeyCode.RightArrow;
        Input.Press(k);
        for (int i = 0; i < 900 && Math.Abs(X - x) > 0.2f; i++) Engine.Step();
        Input.Release(k);
        Engine.Step();
    }
    static float X => P.transform.position.x;

    [Fact]
    public void NewStoryWakesUpWhileTheBoxWaits()
    {
        Play("click NewStory_N", "wait 1", "mouse 960 540");
        var fx = Camera.main.GetComponent<AwakeScreenEffect>();
        string line = T("Text_N");
        Assert.True(fx.progress == 0 && fx.shader);
        // Return starts the wake effect. Z pressed during the effect is ignored, so the box stays
        // inactive with the same line, and progress is partway.
        Play("press Return", "press Z");
        Assert.True(!Box.active && line == T("Text_N"));
        Assert.InRange(fx.progress, 0.01f, 0.99f);
        Play("wait 1.5");
        Assert.True(fx.progress == 1 && Box.active);
    }

    [Fact]
    public void LinesTypeAndAdvanceOverTheBox()
    {
        Wake();
        int row = Now;
        // With the mouse off the window, Return does not advance the row. Over the box, Z and a
        // click advance two rows. The new line is still typing, so its text is a strict prefix,
        // and the next Return completes the text instead of advancing.
        Play("mouse -50 -50", "press Return");
        Assert.Equal(row, Now);
        Play("mouse 960 540", "press Z", "click");
        Assert.Equal(row + 2, Now);
        Assert.True(Row.chat.StartsWith(T("Text_N")) && Row.chat != T("Text_N"));
        Play("press Return");
        Assert.Equal(Row.chat, T("Text_N"));
    }

    [Fact]
    public void CanMoveEndsTheOpening()
    {
        Wake();
        Close();
        var pc = P.GetComponent<PlayerController>();
        Assert.True(!Has("DialogBox") && pc.move && P.GetComponent<SpriteRenderer>().enabled && !Girl.newGame);
        // Five seconds of walking left clamps the player exactly at the left limit.
        Play("hold A 5");
        Assert.Equal(pc.left, X);
        WalkTo("窗帘");
        var c = GameObject.Find("窗帘");
        // Standing at the curtain enables its first child and swaps in the BorderLight material.
        Assert.True(c.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(Resources.Load<Material>("Material/BorderLight"), c.GetComponent<SpriteRenderer>().material);
    }

    [Fact]
    public void CurtainTalkShowsTheSpeakerAndOpensTheRoom()
    {
        Inside();
        var room = GameObject.Find("GirlRoom").GetComponent<SpriteRenderer>();
        WalkTo("窗帘");
        Play("press Return");
        Next();
        var left = Widget("DialogBox", "Left_N");
        Assert.Equal("【" + Row.name + "】", T("Name_N"));
        // leftCharacter has the form path/sprite#flags. Splitting on '/' and '#' puts the sprite
        // name at index 1, so "a/b#reverseX" gives "b" with the flip flag.
        Assert.Equal(Row.leftCharacter.Split('/', '#')[1], left.GetComponent<Image>().sprite.name);
        Assert.True(Row.leftCharacter.Contains("#reverseX") && left.GetComponent<ReverseImage>().FlipHorizontal);
        // The speaking portrait is scaled above 1, and the player sprite is hidden during the
        // talk.
        Assert.True(left.transform.localScale.x > 1 && !P.GetComponent<SpriteRenderer>().enabled);
        Next();
        Assert.False(Row.leftCharacter.Contains("#reverseX") || left.GetComponent<ReverseImage>().FlipHorizontal);
        Close();
        Assert.Equal("房间-明亮", room.sprite.name);
        // After the talk, the room uses the bright sprite at full red and openCurtain is set. Find
        // returns null because the curtain object is gone.
        Assert.True(room.color.r == 1 && Girl.openCurtain && !GameObject.Find("窗帘"));
    }

    [Fact]
    public void GuidebookAlertYesTakesTheBook()
    {
        Inside();
        WalkTo("酒店指南");
        // The first pass answers No and the second Yes. Only Yes sets pickGuide and adds a
        // guidebook, and the dialog continues after either answer.
        foreach (var yes in new[] { false, true })
        {
            Play("press Return");
            To("Alert");
            Play(yes ? "click Yes_Box_N" : "click No_Box_N");
            Assert.True(Girl.pickGuide == yes && status.package.Any(i => i is HotelGuideBook) == yes && Box.active);
            Close();
        }
    }

    [Fact]
    public void OnlyTheGuidebookFromTheBackpackContinues()
    {
        Girl.pickGuide = true;
        Inside(new UnknownMedicine(), new HotelGuideBook());
        WalkTo("酒店指南");
        Play("press Return");
        To("Backpack");
        // Cell0 holds the medicine. Confirming it keeps the backpack and alert open and leaves the
        // dialog inactive. No closes everything and restores movement.
        Play("click Cell0", "click Yes_Box_N");
        Assert.True(Has("Backpack") && Has("Alert") && !Box.active);
        Play("click No_Box_N");
        Assert.True(!Has("Backpack") && !Has("Alert") && !Has("DialogBox") && P.GetComponent<PlayerController>().move);
        Play("press Return");
        To("Backpack");
        // Cell1 is the guidebook. Confirming it closes both windows, resumes the dialog and allows
        // backpack changes.
        Play("click Cell1", "click Yes_Box_N");
        Assert.True(!Has("Backpack") && !Has("Alert") && Box.active && GlobalAction.canChangeBackpack);
    }

    [Fact]
    public void XTogglesTheBackpackEscapeOpensExit()
    {
        Inside(new HotelGuideBook(), new UnknownMedicine());
        var pc = P.GetComponent<PlayerController>();
        Play("press X");
        Assert.True(Has("Backpack") && !pc.move);
        Play("point Cell1");
        Assert.Equal(1, Focus);
        Assert.Equal(status.package[1].desc, Widget("Backpack", "Info_N").GetComponent<Text>().text);
        // While the alert is open, X closes nothing. Yes closes the alert, after which X closes
        // the backpack.
        Play("press Return", "press X");
        Assert.True(Has("Alert") && Has("Backpack") && !pc.move);
        Assert.Contains(status.package[1].name, Widget("Alert", "Tip_N").GetComponent<Text>().text);
        Play("click Yes_Box_N", "press X");
        Assert.True(!Has("Alert") && !Has("Backpack") && pc.move);
        // Two Escape presses leave a single exit window. While it is open, X never opens the
        // backpack and movement stays off.
        Play("press Escape", "press Escape", "press X");
        Assert.Single(Engine.FindAll<ExitController>());
        Assert.True(!Has("Backpack") && !pc.move);
        Play("press X");
        Assert.True(!Has("Backpack") && !pc.move);
    }

    [Fact]
    public void BackpackKeysMoveInsideTheGrid()
    {
        Inside();
        // Opening and moving through an empty backpack must not fail. Items added while it is
        // closed appear on the next open, with focus back on cell 0.
        Play("press X", "press S", "press D", "press X");
        status.package.AddRange(new BaseItem[] { new HotelGuideBook(), new UnknownMedicine(), new HotelGuideBook() });
        Play("press X");
        Assert.Equal(0, Focus);
        // Each pair is a key and the focus expected after it. Moves that would leave the filled
        // cells keep the focus, so D from cell 2 stays on 2.
        var moves = new[] { ("D", 1), ("S", 2), ("W", 0), ("RightArrow", 1), ("A", 0), ("DownArrow", 2), ("D", 2), ("UpArrow", 0) };
        foreach (var (key, cell) in moves)
        {
            Play("press " + key);
            Assert.Equal(cell, Focus);
        }
        Play("point Cell1", "mouse 10 10");
        // Moving the mouse off a cell clears focus to -1, and an arrow key then starts again from
        // cell 0.
        Assert.Equal(-1, Focus);
        Play("press LeftArrow");
        Assert.Equal(0, Focus);
    }

    [Fact]
    public void DoorFadesOutToTheAisle()
    {
        Inside();
        WalkTo("门");
        float x = X;
        var room = GameObject.Find("GirlRoom").GetComponent<SpriteRenderer>();
        // The room is at half red while the player stands at the door. Half a second after Return
        // it has faded most of the way, and one more second reaches the aisle with the door x
        // saved.
        Assert.Equal(0.5f, room.color.r);
        Play("press Return", "wait 0.5");
        Assert.False(Has("DialogBox"));
        Assert.InRange(room.color.r, 0.01f, 0.3f);
        Play("wait 1");
        Assert.True(Engine.CurrentScene == "Aisle" && status.playerScene == SceneEnum.Aisle && Girl.position.x == x);
    }

    [Fact]
    public void SurveyIgnoresUnknownIds()
    {
        Room<BoyRoomStatus>().sleeping = false;
        Enter(SceneEnum.BoyRoom);
        Play("mouse 960 540");
        // Jumping to an id that no row has opens no dialog.
        Main.scene.Jump("没有这个块");
        Play("wait 0.1");
        Assert.False(Has("DialogBox"));
    }

    [Fact]
    public void ExcelRowsBecomeSteps()
    {
        Inside();
        // GetStep gives null past the last row, and TakeWhile stops there. The cap of 99 only
        // bounds the scan.
        var steps = Enumerable.Range(0, 99).Select(Main.surveyManager.GetStep).TakeWhile(s => s != null).ToList();
        Assert.Equal("START", steps[0].id);
        Assert.Contains(steps, s => s.action == "#CALL=WakeUp" && s.id == "" && s.chat == "");
        Assert.Contains(steps, s => s.id == "酒店指南" && s.condition == "pickGuide=true");
    }

    [Fact]
    public void DialogOrMarksAndVoiceStop()
    {
        Wake();
        Play("press Return");
        // A voice action has the form KEY=name. The next Return stops that voice and starts the
        // next row's voice.
        string first = Row.action.Split('=')[1];
        Assert.True(Playing(first));
        Play("press Return");
        Assert.True(!Playing(first) && Playing(Row.action.Split('=')[1]));
        Next();
        Play("wait 1");
        // Chat alternatives are joined by "#OR#", and the box shows one of them.
        Assert.Contains(T("Text_N"), Row.chat.Split("#OR#"));
        Next();
        // Marks are key$text$x entries joined by "#AND#". Each becomes a Text under Bg_N at that
        // local x, keyed in the same order.
        var marks = Row.mark.Split("#AND#").Select(m => m.Split('$')).ToList();
        Assert.Equal(marks.Select(m => m[0]), Box.marks.Keys);
        foreach (var m in marks)
        {
            var o = Box.marks[m[0]].transform;
            Assert.Equal(m[1], o.GetComponent<Text>().text);
            Assert.True(o.localPosition.x == float.Parse(m[2]) && o.parent == Widget("DialogBox", "Bg_N").transform);
        }
    }
}
