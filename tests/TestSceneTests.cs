/*
 * Exercises the Test scene that Scenes.Test builds: an AkiKnife overlay of Root_N with a hidden
 * Aki_N, a Panel holding Button_N and Drag_N, and the AudioTest and DownloadTest objects. Host
 * follows each command with three frame steps. The timing checks read the log, the screen and the
 * widgets between short waits.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TestSceneTests : GameTest
{
    /// <summary>
    /// The path is relative to the first AkiKnifeController, so this only works while the knife
    /// still exists.
    /// </summary>
    static Transform Knife(string path) => Engine.FindAll<AkiKnifeController>()[0].transform.Find(path);

    [Fact]
    public void ContinueOpensTheTestSceneInPlaceOfTheTitle()
    {
        status.playerScene = SceneEnum.Test;
        var screen = Play("click Continue_N");
        Assert.Equal("Test", Engine.CurrentScene);
        Assert.DoesNotContain("ui Title", screen);
        // Root_N sits at local 0,0 under AkiKnife, which sits under MainCanvas at 960,540, hence
        // 960,540 here. The \r is removed because AppendLine writes the platform line ending.
        Assert.Contains("ui AkiKnife\n  Root_N: 960,540 1920x1080 alpha 1", screen.Replace("\r", ""));
        Assert.Contains("ui Panel", screen);
        Assert.Single(Engine.FindAll<AudioTest>());
        Assert.Single(Engine.FindAll<DownloadTest>());
    }

    [Fact]
    public void AkiKnifeFlashesGrowsAkiFadesRunsItsActionAndGoes()
    {
        status.playerScene = SceneEnum.Test;
        // The waits add up as follows. At 0.3 s the flash is on and Root_N is not listed. At 0.4 s
        // the flash is gone and Aki_N is shown. At 0.7 s Aki_N has grown by about 420 by 620 over
        // its 20 by 30. At 1.7 s both images are partly faded and the action has not run. By 2.0 s
        // the action is logged and the controller is gone.
        var screen = Play("click Continue_N", "wait 0.3");
        var flash = Camera.main.GetComponent<FlashEffect>();
        Assert.NotNull(flash.curShader);
        Assert.Contains("camera: FlashEffect", screen);
        Assert.DoesNotContain("Root_N", screen);
        screen = Play("wait 0.1");
        Assert.DoesNotContain("FlashEffect", screen);
        Assert.Contains("Aki_N", screen);
        Play("wait 0.3");
        var size = ((RectTransform)Knife("Root_N/Aki_N")).sizeDelta;
        Assert.InRange(size.x - 20, 400, 440);
        Assert.InRange(size.y - 30, 590, 650);
        Play("wait 1");
        foreach (var n in new[] { "Root_N", "Root_N/Aki_N" })
            Assert.InRange(Knife(n).GetComponent<UnityEngine.UI.Image>().color.a, 0.01f, 0.49f);
        Assert.DoesNotContain("AkiKnife action", log.ToString());
        screen = Play("wait 0.3");
        Assert.Contains("AkiKnife action", log.ToString());
        Assert.Empty(Engine.FindAll<AkiKnifeController>());
        Assert.DoesNotContain("AkiKnife", screen);
    }

    [Fact]
    public void TPlaysAudioTestAndPausesItWhilePlaying()
    {
        Enter(SceneEnum.Test);
        Assert.False(Playing("AUDIO_TEST"));
        Play("press T");
        Assert.True(Playing("AUDIO_TEST"));
        Play("press T");
        Assert.False(Playing("AUDIO_TEST"));
        Assert.Contains("暂停播放", log.ToString());
        Play("press T");
        Assert.True(Playing("AUDIO_TEST"));
    }

    [Fact]
    public void TDownloadsTheScriptFileLoggingPathThenText()
    {
        Enter(SceneEnum.Test);
        // IndexOf gives -1 for missing text, so the check needs the path logged first and the
        // file's full text logged after it.
        var path = Application.dataPath + "/Tests/DownloadTest.cs";
        Play("press T");
        var got = log.ToString();
        var text = File.ReadAllText(path);
        Assert.Contains("class DownloadTest", text);
        Assert.True(got.IndexOf(path) >= 0 && got.IndexOf(path) < got.IndexOf(text));
    }

    [Fact]
    public void PanelButtonLogsClickAndDragMovesDragN()
    {
        Enter(SceneEnum.Test);
        // drag points at Drag_N, presses, moves in five steps to 500,300, then releases. The space
        // after 500,300 matches the rect part that Screen prints for a plain image.
        Play("drag Drag_N 500 300");
        Assert.DoesNotContain("CLICK", log.ToString());
        var screen = Play("click Button_N");
        Assert.Contains("CLICK", log.ToString());
        Assert.Contains("Drag_N: 500,300 ", screen);
        var drag = Widget("Panel", "Drag_N").transform.position;
        Assert.Equal(new Vector3(500, 300, 0), drag);
    }
}
