/*
 * Each test drives the hotel rooms through Host commands. At stores a start x in a room's status
 * and continues into that scene from the title. Return presses and Next calls then step the
 * dialogue. The test reads the screen text, the room status objects and the y of room children.
 * The status objects are shared with the game through ScriptableObjectUtil, and the base
 * constructor recovers them to new-game values, so a test must set any earlier progress (stage,
 * finish, infos) before entering. The x values used here match the positions Scenes gives the room
 * children, and in these three rooms each child starts at y -1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomsTests : GameTest
{
    /// <summary>
    /// Finds a direct child of the root object named after the current scene. First throws when no
    /// such root exists, and a missing child gives null.
    /// </summary>
    static Transform O(string n) => Engine.Roots.First(r => r.name == Engine.CurrentScene).transform.Find(n);
    /// <summary>
    /// y -1 is the height the rooms' items stand at. The x is written before Enter, so the room
    /// status already holds it when the scene loads.
    /// </summary>
    string At<T>(SceneEnum s, float x) where T : AbstractStatus { Room<T>().position = new Vector3(x, -1); return Enter(s); }
    static CenterRoomStatus C => Room<CenterRoomStatus>();
    static LobbyStatus L => Room<LobbyStatus>();
    /// <summary>
    /// Read through the DialogBox panel's Text_N widget, so that panel must be open when this is
    /// used.
    /// </summary>
    static int Font => Widget("DialogBox", "Text_N").GetComponent<Text>().fontSize;

    [Fact]
    public void CenterRoomAlertsGoOnToTheirBlocks()
    {
        // x -20 is where 镜子台 stands. Its 2-wide trigger spans -21 to -19, and the 1-wide player at
        // -20 spans -20.5 to -19.5, so Return inspects it without walking.
        At<CenterRoomStatus>(SceneEnum.CenterRoom, -20);
        Play("press Return");
        var s = Next();
        Assert.Contains("Tip_N: \"请选择\"", s);
        Assert.Contains("调查抽屉", s);
        Play("press LeftArrow", "press Return");
        Assert.Contains("要挪开盘子", Next(2));
        Assert.Contains("垫纸上写着", Play("press LeftArrow", "press Return"));
        Next(2);
        Play("press Return");
        Next();
        Assert.Contains("抽屉里", Play("press RightArrow", "press Return"));
        Next(2);
        Play("hold RightArrow 1", "press Return");
        Assert.Contains("是否要取下便签纸查看", Next());
        Assert.Contains("便签还是留在", Play("press RightArrow", "press Return"));
        // The expected list is in collection order, so this checks both which infos the alerts
        // store and that each is stored once.
        Assert.Equal(new[] { "空盘子", "垫纸上的数字", "抽屉里的房卡", "旧照片", "干燥的浴室" }, C.infos);
    }

    [Fact]
    public void LampDarkensAndClearsAndTheNinthDistinctInfoSetsCollected()
    {
        // Eight distinct infos are seeded first, so the lamp's info makes nine. collected must
        // still be false one step before the effect leaves the camera, and true after it does.
        C.infos.AddRange(new[] { "空盘子", "垫纸上的数字", "抽屉里的房卡", "旧照片", "干燥的浴室", "便签上的字", "没人睡过的床", "墙上的荧光字" });
        At<CenterRoomStatus>(SceneEnum.CenterRoom, 14);
        Play("press Return");
        // The camera line of Screen lists AwakeScreenEffect with its progress, so this needs the
        // effect on the camera at progress 0 at this point.
        Assert.Contains("AwakeScreenEffect progress 0", Next());
        Next();
        Assert.False(C.collected);
        Assert.DoesNotContain("AwakeScreenEffect", Next());
        Assert.True(C.collected);
        Assert.Equal(9, C.infos.Count);
    }

    [Fact]
    public void CollectInfoKeepsDistinctCaseSensitiveInfos()
    {
        // Each of i0 to i7 is added twice, yet the count is 8, so repeats are dropped. I0 differs
        // from i0 only in case and still counts, which gives 9.
        for (int i = 0; i < 8; i++) { C.collectInfo("i" + i); C.collectInfo("i" + i); }
        Assert.Equal(8, C.infos.Count);
        C.collectInfo("I0");
        Assert.Equal(9, C.infos.Count);
    }

    [Fact]
    public void BedStoresItsNumberAndThenTellsNothingNew()
    {
        // x 8 is the bed. checkBed must be 1 after one dialogue step, and a second inspection must
        // report nothing new.
        At<CenterRoomStatus>(SceneEnum.CenterRoom, 8);
        Play("press Return");
        Next();
        Assert.Equal(1, C.checkBed);
        Next();
        Assert.Contains("床上没有别的", Play("press Return"));
    }

    [Fact]
    public void CenterRoomDoorLeavesForTheAisleSavingThePosition()
    {
        // The door's trigger at 24 spans 23 to 25, and the player at 22 reaches only 22.5, so the
        // player must walk right first. A saved x beyond 23.5 shows the room keeps where the
        // player stood on leaving, not the start of 22.
        At<CenterRoomStatus>(SceneEnum.CenterRoom, 22);
        Play("hold RightArrow 0.25", "press Return", "wait 1.5");
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.Equal(SceneEnum.Aisle, status.playerScene);
        Assert.True(C.position.x > 23.5f);
    }

    [Fact]
    public void LobbyStage0PlaysJazzAndStopsThePlayerPast26()
    {
        At<LobbyStatus>(SceneEnum.Lobby, 24);
        Assert.True(Playing("Jazz02"));
        var s = Play("hold RightArrow 0.3");
        // F prints up to two decimals, so "x 25.9" also matches 25.91 to 25.99. This accepts a
        // stop just under 26.
        Assert.Contains("x 25.9", s);
        Assert.Contains("客人，请留步", s);
    }

    [Fact]
    public void TalkingToNinaHidesAndShowsHerThenStage1LetsThePlayerPass()
    {
        At<LobbyStatus>(SceneEnum.Lobby, 22);
        Play("press Return");
        Next();
        // -2001 is the floor height -1 moved 2000 lower. After three more lines 妮娜 must be back at
        // -1.
        Assert.Equal(-2001, O("妮娜").position.y);
        Next(3);
        Assert.Equal(-1, O("妮娜").position.y);
        Assert.Equal(1, L.stage);
        Assert.False(L.chat);
        Next();
        // At stage 1, the same kind of walk right that stops at 25.9 on stage 0 must get past 26.
        Play("hold RightArrow 0.7");
        Assert.True(Main.getPlayer().transform.position.x > 26);
    }

    [Fact]
    public void RestaurantDoorIsClosedOnlyAtStage0AndTheRestaurantPlaysDining()
    {
        At<LobbyStatus>(SceneEnum.Lobby, 8);
        Assert.Contains("餐厅的门关着", Play("press Return"));
        Next(2);
        // The stage jumps straight to 4 so the second Return opens the door. Only stages 0 and 4
        // are tried here.
        L.stage = 4;
        Play("press Return", "wait 1.5");
        Assert.Equal("Restaurant", Engine.CurrentScene);
        Assert.True(Playing("DINING"));
    }

    [Fact]
    public void AisleDoorLeavesTheLobbySavingThePosition()
    {
        // At -13 the 走廊门 trigger (-13 to -11) already overlaps the player. The short walk right
        // must still leave a saved x past -12.5.
        At<LobbyStatus>(SceneEnum.Lobby, -13);
        Play("hold RightArrow 0.15", "press Return", "wait 1.5");
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.True(L.position.x > -12.5f);
    }

    [Fact]
    public void LobbyStage2PlaysTheStoryAndSendsTheAisleToStage3()
    {
        // Stage 2 is set before entering, so the story text shows on arrival without inspecting
        // anything. AisleStatus must stay 0 until the scene change during the later 1.5 s wait.
        L.stage = 2;
        var s = At<LobbyStatus>(SceneEnum.Lobby, 0);
        Assert.True(Playing("Jazz02"));
        Assert.Contains("大厅里的灯", s);
        Next(3);
        Assert.Equal(0, Room<AisleStatus>().stage);
        Play("wait 1.5");
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.Equal(3, Room<AisleStatus>().stage);
    }

    [Fact]
    public void AisleStage3PutsThePlayerAtTheLobbyEntranceAndMovesToStage4()
    {
        L.stage = 1;
        Room<AisleStatus>().stage = 3;
        // At asks for x 0, yet the player must appear at -25.3. The lobby stage must become 4 with
        // Jazz02 silent.
        Assert.Contains("player: x -25.3", At<LobbyStatus>(SceneEnum.Lobby, 0));
        Assert.Equal(4, L.stage);
        Assert.False(Playing("Jazz02"));
    }

    [Fact]
    public void AfterTheRestaurantTheLobbyEmptiesAndLeaveGoesToTheBeach()
    {
        Room<RestaurantStatus>().finish = true;
        var s = At<LobbyStatus>(SceneEnum.Lobby, -5);
        // The room lines of Screen print each child's x, y and active flag, so this checks that
        // both characters are inactive but left in place.
        Assert.Contains("妮娜 x 22 y -1 inactive", s);
        Assert.Contains("弗莱斯特 x 15 y -1 inactive", s);
        Assert.DoesNotContain("DialogBox", Play("press Return"));
        // From -5, a 1.9 s walk left must reach the Leave collider at -20, which has no sprite or
        // Survey tag. DownArrow there must load the Beach.
        Play("hold LeftArrow 1.9", "press DownArrow", "wait 1.5");
        Assert.Equal("Beach", Engine.CurrentScene);
        Assert.True(L.position.x < -19);
    }

    [Fact]
    public void RestaurantPromiseFlashShakeAndFinish()
    {
        At<RestaurantStatus>(SceneEnum.Restaurant, 17);
        Play("press Return");
        Next();
        // Both diners are moved 2000 below the floor here. 弗莱斯特 must be back at -1 later in the
        // scene.
        Assert.Equal(-2001, O("妮娜").position.y);
        Assert.Equal(-2001, O("弗莱斯特").position.y);
        var s = Next(3);
        Assert.Contains("Yes_N: \"答应\"", s);
        Assert.Contains("No_N: \"拒绝\"", s);
        // LeftArrow selects Yes_N (答应), which must add 1 to score.
        Play("press LeftArrow", "press Return");
        Next(2);
        Assert.Equal(1, status.score);
        var root = Widget("DialogBox", "Root_N").transform;
        float y = root.position.y;
        Next(2);
        // The dialogue box's Root_N must be raised exactly 2000 and then be back at its old y
        // after the 2.5 s wait.
        Assert.Equal(y + 2000, root.position.y);
        Play("wait 2.5");
        Assert.Equal(y, root.position.y);
        Assert.Contains("ShakeCamera", Next());
        Assert.Equal(40, Font);
        Next();
        Assert.Equal(30, Font);
        Assert.Equal(-1, O("弗莱斯特").position.y);
        Next(3);
        Assert.True(Room<RestaurantStatus>().finish);
    }

    [Fact]
    public void RefusingThePromiseScoresNothing()
    {
        At<RestaurantStatus>(SceneEnum.Restaurant, 17);
        Play("press Return");
        Next(4);
        // Four steps reach the same Yes/No choice. RightArrow picks 拒绝, and score must stay 0.
        Assert.Contains("抱歉，我做不到", Play("press RightArrow", "press Return"));
        Assert.Contains("两位的甜点来了", Next(2));
        Assert.Equal(0, status.score);
    }

    [Fact]
    public void FinishedRestaurantHidesForrestalLocksTablesAndItsDoorLeadsToTheLobby()
    {
        Room<RestaurantStatus>().finish = true;
        var s = At<RestaurantStatus>(SceneEnum.Restaurant, -14);
        Assert.Contains("弗莱斯特 x 17 y -1 inactive", s);
        // At -14 (第一桌), Return must open no DialogBox. A 1 s walk left must then reach the door at
        // -22, which leads to the Lobby.
        Assert.DoesNotContain("DialogBox", Play("press Return"));
        Play("hold LeftArrow 1", "press Return", "wait 1.5");
        Assert.Equal("Lobby", Engine.CurrentScene);
    }
}
