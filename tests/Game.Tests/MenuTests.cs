/*
 * Checks the main menu: car placement and closed panels at start, how often the rate-us prompt
 * opens, the features link fallback and the remove-ads video reward. The constructor re-enables
 * ads and installs new project data before each test.
 */
using Host;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
    public MenuTests()
    {
        AdManager.disabledAds = false;
        AppConst.projectData = new ProjectData();
    }

    [Fact]
    public void MenuStartsClosedWithTheCarOnTheGroundAtTheSpawnPointAndOpensOptions()
    {
        var h = HostConsole.Open("MenuScene");
        var spawn = GameObject.Find("CarSpawnPoint").transform.position;
        var car = Object.FindObjectOfType<Car>().transform.position;
        // The car stands at the spawn point's x and z, but on the ground at y 0.
        Assert.Equal(new Vector3(spawn.x, 0, spawn.z), car);
        // h.started holds what appeared when the scene opened, and none of these may be in it.
        Assert.DoesNotContain("panel OptionsPanel", h.started);
        Assert.DoesNotContain("panel RateUsModal", h.started);
        Assert.DoesNotContain("UpdateVersionButton", h.started);

        Assert.Contains("+ panel OptionsPanel", h.Execute("click OptionsButton"));
        Assert.Contains("- panel OptionsPanel", h.Execute("click OptionsCloseButton"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RateUsOpensOnEveryFifthStart()
    {
        var h = HostConsole.Open("MenuScene");
        // The Open above is start 1, so loads 2 to 10 are the later starts, and the modal must be
        // open only on starts 5 and 10.
        for (int start = 2; start <= 10; start++)
        {
            SceneManager.LoadScene("MenuScene");
            Engine.Frame();
            bool open = HostConsole.FindObject("RateUsModal").activeInHierarchy;
            Assert.Equal(start % 5 == 0, open);
        }
    }

    [Fact]
    public void FeaturesOpensTheDeepLinkElseThePlainLinkElseNothing()
    {
        var h = HostConsole.Open("MenuScene");
        // With a deep link set, the deep link opens. With it empty, the plain link opens. With
        // both empty, nothing opens, so exactly two URLs are recorded.
        AppConst.projectData.features_youtube_deep_link = "vnd.youtube://features";
        h.Execute("click FeaturesButton");
        AppConst.projectData.features_youtube_deep_link = "";
        h.Execute("click FeaturesButton");
        AppConst.projectData.features_youtube_link = "";
        h.Execute("click FeaturesButton");
        Assert.Equal(new[] { "vnd.youtube://features", "https://example.com/car-chase/features" }, Engine.openedUrls);
    }

    [Fact]
    public void AdsAreDisabledOnlyWhenTheRemoveAdsVideoSucceeds()
    {
        var h = HostConsole.Open("MenuScene");
        // Calling the reward handler directly with a null argument and true must not disable ads.
        Object.FindObjectOfType<Menu>().OnRemoveAdsRewardedVideoButtonEvent(null, true);
        Assert.False(AdManager.disabledAds);
        // The skipped video leaves ads on, and the next click's video disables them, so the
        // skipped result applies to one show only.
        Advertisement.nextShowResult = ShowResult.Skipped;
        h.Execute("click RemoveAdsButton");
        h.Execute("wait 1");
        Assert.False(AdManager.disabledAds);
        h.Execute("click RemoveAdsButton");
        // Ads stay on right after the click and go off only once the video's result arrives a
        // second later.
        Assert.False(AdManager.disabledAds);
        h.Execute("wait 1");
        Assert.True(AdManager.disabledAds);
    }
}
