/*
 * Covers the title menu, the settings panel, the exit dialog and config saving. The constructor
 * writes the recovered settings to their config, so each test starts from a known saved copy.
 * Dispose puts the four volumes back to 0.5. Saved reads a config back through the private
 * LoadConfig by reflection, so file contents are checked apart from the in-memory objects, which
 * Recovery and the menus change separately.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleSettingsExitTests : GameTest, IDisposable
{
    static GameSettings S => ScriptableObjectUtil.GetGameSettings();

    // Reads a config file back the way the game does at start.
    static T Saved<T>() => (T)typeof(ScriptableObjectUtil).GetMethod("LoadConfig", BindingFlags.NonPublic | BindingFlags.Static)
        .MakeGenericMethod(typeof(T)).Invoke(null, null);

    static bool On(string panel, string name) => Widget(panel, name).activeSelf;

    static string Sprite(string panel, string name) => Widget(panel, name).GetComponent<Image>().sprite.name;

    public TitleSettingsExitTests() => ScriptableObjectUtil.WriteConfig(S);

    /// <summary>
    /// Runs after each test and resets only the four volumes. Every other setting is left to the
    /// next constructor's recoverySettings.
    /// </summary>
    public void Dispose() => S.bgm = S.voice = S.se = S.system = 0.5f;

    [Fact]
    public void HoverSwapsTheOptionSpriteAndShowsItsBox()
    {
        // The options sprites must change from entry 6 to entry 2 while NewStory_N is pointed at,
        // and back to entry 6 once the mouse moves to 10,10. The box alpha must follow as 1 and 0.
        var options = Resources.LoadAll<Sprite>("UI/Title/zh_CN/options");
        Play("point NewStory_N");
        Assert.Equal(options[2].name, Sprite("Title", "NewStory_N"));
        Assert.Equal(1, Widget("Title", "NewStory_Box_N").GetComponent<Image>().color.a);
        Play("mouse 10 10");
        Assert.Equal(options[6].name, Sprite("Title", "NewStory_N"));
        Assert.Equal(0, Widget("Title", "NewStory_Box_N").GetComponent<Image>().color.a);
    }

    [Fact]
    public void NewStoryResetsAndSavesEveryConfigAndLoadsTheGirlsRoom()
    {
        // Non-default values are set first so the reset can be seen. The save must read GirlRoom,
        // score 0, playing true, with the lobby stage saved as 0.
        status.playerScene = SceneEnum.Lobby;
        status.score = 5;
        Room<LobbyStatus>().stage = 2;
        Room<GirlRoomStatus>().newGame = false;
        Play("click NewStory_N", "wait 1");
        Assert.Equal("GirlRoom", Engine.CurrentScene);
        Assert.False(UIManager.Instance.HasUI("Title"));
        Assert.True(Room<GirlRoomStatus>().newGame);
        var saved = Saved<GameStatus>();
        Assert.Equal((SceneEnum.GirlRoom, 0, true), (saved.playerScene, saved.score, saved.playing));
        Assert.Equal(0, Saved<LobbyStatus>().stage);
    }

    [Fact]
    public void ContinueLoadsTheSavedPlainSceneAndWritesTheSettings()
    {
        // easyMode is changed only in memory, after the constructor's write. Visiting Settings and
        // then continuing must leave it true in the saved file.
        S.easyMode = true;
        Play("click Settings_N", "click Back_Box_N");
        Enter(SceneEnum.Beach);
        Assert.Equal("Beach", Engine.CurrentScene);
        Assert.False(UIManager.Instance.HasUI("Title"));
        Assert.True(Saved<GameSettings>().easyMode);
    }

    [Fact]
    public void SettingsTogglesMarkTheChoiceAndBackShowsTheTitle()
    {
        Play("click Settings_N");
        Assert.False(On("Title", "Root_N"));
        Assert.True(On("Settings", "Settings_Panel_N"));
        Assert.False(On("Settings", "Sound_Panel_N"));
        // Each toggle must start unchecked, and one click must both set its flag and show its
        // Checked widget.
        foreach (var (name, get) in new (string, Func<bool>)[] { ("PassiveSex", () => S.passiveSex), ("EasyMode", () => S.easyMode), ("SkipSex", () => S.SkipSex) })
        {
            Assert.False(On("Settings", "Checked" + name + "_N"));
            Play("click " + name + "_N");
            Assert.True(get() && On("Settings", "Checked" + name + "_N"));
        }
        Play("click Back_Box_N");
        Assert.True(On("Title", "Root_N"));
        Assert.False(UIManager.Instance.HasUI("Settings"));
    }

    [Fact]
    public void SlidersSetVolumesAndDefaultResetsOnlyTheShownTab()
    {
        // Loaded so the Bgm, Voice and Se sliders can be compared with the volumes of DEEP_SEA,
        // aki_yawn and AUDIO_TEST. System has no source here, hence i < 3 below.
        var sources = new[] { "DEEP_SEA", "aki_yawn", "AUDIO_TEST" };
        foreach (var s in sources) AudioManager.Instance.Load(s);
        S.passiveSex = true;
        Play("click Settings_N", "click Sound_Box_N");
        Assert.False(On("Settings", "Settings_Panel_N"));
        var names = new[] { "Bgm", "Voice", "Se", "System" };
        float[] Values() => new[] { S.bgm, S.voice, S.se, S.system };
        for (int i = 0; i < 4; i++)
        {
            var p = Widget("Settings", names[i] + "_Silder_N").transform.position;
            // A click 160 right of each slider's position must set that volume to 0.7 (to three
            // places), while the later sliders stay at 0.5.
            Play($"mouse {p.x + 160} {p.y}", "click");
            Assert.Equal(0.7f, Values()[i], 3);
            for (int j = i + 1; j < 4; j++) Assert.Equal(0.5f, Values()[j]);
            if (i < 3) Assert.Equal(Values()[i], AudioManager.Instance.Load(sources[i]).source.volume);
        }
        // On the Sound tab, Default must put all four volumes and the slider at 0.75 and leave
        // passiveSex alone. On the Settings tab, it must clear passiveSex and its check while bgm
        // stays 0.75.
        Play("click Default_Box_N");
        Assert.All(Values(), v => Assert.Equal(0.75f, v));
        Assert.Equal(0.75f, Widget("Settings", "Bgm_Silder_N").GetComponent<Slider>().value);
        Assert.True(S.passiveSex);
        Play("click Settings_Box_N", "click Default_Box_N");
        Assert.False(S.passiveSex || On("Settings", "CheckedPassiveSex_N"));
        Assert.Equal(0.75f, S.bgm);
    }

    [Fact]
    public void ExitNoClosesTheDialogAndGivesTheMoveBack()
    {
        // The pointer leaves Yes_Box_N before Return, so the exit dialog must still be open
        // afterwards.
        Play("click Settings_N", "click Exit_Box_N", "point Yes_Box_N", "mouse 10 10", "press Return");
        Assert.True(UIManager.Instance.HasUI("Exit"));
        // After A then D, No_N must show the first word sprite. Z then closes the dialog, gives
        // the player back movement and requests no quit.
        Play("press A", "press D");
        Assert.Equal(Resources.LoadAll<Sprite>("UI/Exit/zh_CN/word")[0].name, Sprite("Exit", "No_N"));
        Play("press Z");
        Assert.False(UIManager.Instance.HasUI("Exit"));
        Assert.True(Main.getPlayer().GetComponent<PlayerController>().move);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void ExitYesSavesAllAndQuits()
    {
        status.score = 7;
        S.SkipSex = true;
        Room<LobbyStatus>().stage = 3;
        // A single click on Yes must save the changed score, the setting and the lobby stage, and
        // request quit.
        Play("click Settings_N", "click Exit_Box_N", "click Yes_Box_N");
        Assert.True(Engine.QuitRequested);
        Assert.Equal(7, Saved<GameStatus>().score);
        Assert.True(Saved<GameSettings>().SkipSex);
        Assert.Equal(3, Saved<LobbyStatus>().stage);
    }

    [Fact]
    public void ConfigsRoundTripAndRecoveryWritesOnlyTheRooms()
    {
        // The score, scene, position and the item's class name must survive a write and a read.
        // Recovery must then reset the in-memory status and rewrite the room configs, while the
        // saved GameStatus still reads Restaurant.
        status.playerScene = SceneEnum.Restaurant;
        status.player = new Vector3(3, 4, 0);
        status.package.Add(new HotelGuideBook());
        ScriptableObjectUtil.WriteConfig(status);
        var back = Saved<GameStatus>();
        Assert.Equal((SceneEnum.Restaurant, 3f, 4f), (back.playerScene, back.player.x, back.player.y));
        Assert.Equal(nameof(HotelGuideBook), Assert.Single(back.package).clazz);
        Room<GirlRoomStatus>().pickGuide = true;
        ScriptableObjectUtil.Recovery();
        Assert.Equal(SceneEnum.GirlRoom, status.playerScene);
        Assert.Empty(status.package);
        Assert.False(Saved<GirlRoomStatus>().pickGuide);
        Assert.Equal(SceneEnum.Restaurant, Saved<GameStatus>().playerScene);
    }

    [Fact]
    public void SceneLoadsSavePlayerSceneAndTheRoomPosition()
    {
        // LoadScene with a room status must store the player's x 5 in it and show the hidden
        // player again. The save marks Aisle as playing, and loading Title keeps Aisle but sets
        // playing false.
        var player = Main.getPlayer();
        player.transform.position = new Vector3(5, -1, 0);
        Main.ShowPlayer(false);
        GlobalSceneManager.Instance.LoadScene(SceneEnum.Aisle, Room<CenterRoomStatus>());
        Play("wait 0.1");
        Assert.Equal("Aisle", Engine.CurrentScene);
        Assert.Equal(5, Room<CenterRoomStatus>().position.x);
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal((SceneEnum.Aisle, true), (Saved<GameStatus>().playerScene, Saved<GameStatus>().playing));
        GlobalSceneManager.Instance.LoadScene(SceneEnum.Title);
        Play("wait 0.1");
        Assert.Equal((SceneEnum.Aisle, false), (Saved<GameStatus>().playerScene, Saved<GameStatus>().playing));
    }
}
