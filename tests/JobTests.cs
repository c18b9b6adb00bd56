// Job 1 of shared/JOBS.md through the start; the other jobs have their tests beside it, by area.
using Xunit;

public class JobTests
{
    [Fact]
    public void Job01_StartShowsTheMainMenuWithItsDataLoaded()
    {
        using var play = new Play();
        var screen = play.Do("show");
        Assert.Contains("== UIMain", screen);
        Assert.Contains("[1] [2 locked]", screen);
        Assert.Contains("[" + mGameData.languagesENDic["Infinity"] + "] BottonPlane/BG/LOOP", screen);
        Assert.Contains("score 0, stars 0, gems 100", screen);
        Assert.Equal(50, mGameData.DBJdata.Count);
        Assert.Equal(5, mGameData.rewardDic.Count);
        Assert.NotEmpty(mGameData.loopBattleDic);
        Assert.True(mGameData.loopDurabilityDic.ContainsKey("高耐久"));
    }
}
