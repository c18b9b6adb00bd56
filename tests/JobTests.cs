// One short test per job of shared/JOBS.md, each through the start as a player uses it.
using Xunit;

public class JobTests
{
    [Fact]
    public void Job01_StartShowsTheMainMenu()
    {
        using var play = new Play();
        var screen = play.Do("show");
        Assert.Contains("== UIMain", screen);
        Assert.Contains("[1] [2 locked]", screen);
        Assert.Contains("gems 100", screen);
        Assert.Equal(50, mGameData.gameDataDic.Count);
        Assert.Equal("Language", mGameData.languagesENDic["Language"] == null ? null : "Language");
        Assert.NotEmpty(mGameData.loopBattleDic);
    }
}
