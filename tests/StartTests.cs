/*
 * Checks the boot alone. After Host.Boot builds Main and steps five frames, the title must show
 * its four options, play DEEP_SEA and keep status.playing false.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MainSceneReachesTheTitleWithItsOptionsAndMusic()
    {
        var screen = Play("screen");
        Assert.Equal("Title", Engine.CurrentScene);
        foreach (var option in new[] { "Continue_N", "LoadMemories_N", "NewStory_N", "Settings_N" })
        {
            Assert.NotNull(Widget("Title", option));
            Assert.Contains(option, screen);
        }
        Assert.True(Playing("DEEP_SEA"));
        Assert.False(status.playing);
    }
}
