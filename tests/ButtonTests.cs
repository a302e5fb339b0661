/*
 * Each test starts a scene through Host.Start with a scene name, a stage number and the
 * RedThenGreen seed, presses buttons by object name with Host.Click, and advances simulated time
 * with Host.Wait. It then checks the outcome on the current BubblesController, on scene objects,
 * in PlayerPrefs or in captured console output. Static settings the tests change, the paid flag
 * and the console writer, are reset in finally blocks so they cannot leak into the next test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ButtonTests : SceneTest
{
    [Fact]
    public void PauseStopsTheEndlessStageAndContinueRestartsIt()
    {
        Host.Start("endless", 0, RedThenGreen);
        Host.Click("PauseMenu");
        Assert.NotNull(GameObject.Find("pauseBackground"));
        // While paused, the stage's height is recorded and must be unchanged after a simulated
        // second, so the endless creep is stopped.
        float y = GameObject.Find("Stage").transform.position.y;
        Host.Wait(1f);
        Assert.Equal(y, GameObject.Find("Stage").transform.position.y);

        Host.Click("Continue");
        Assert.Null(GameObject.Find("pauseBackground"));
        Assert.False(Controller.pause);
        // Right after Continue the stage must already sit lower than when it was paused, which
        // shows the creep has resumed.
        Assert.True(GameObject.Find("Stage").transform.position.y < y);
    }

    [Fact]
    public void ReplayReloadsTheSceneWithAFreshController()
    {
        Host.Start("main", 1, RedThenGreen);
        // The first controller is kept so the assertions can show that Replay builds a new
        // instance and that its move count is back to 0/10 despite the throw.
        BubblesController first = Controller;
        Host.Throw(-4f, 4.6f);
        Host.Click("Replay");
        Assert.NotSame(first, Controller);
        Assert.Equal("0/10", Controller.numberOfBubblesText.text);
    }

    [Fact]
    public void NextLevelLoadsTheMapOnlyAfterTheFade()
    {
        Host.Start("main", 1, RedThenGreen);
        Host.Click("NextLevel");
        // At 0.7 s after the click the main scene is still active and at 0.9 s the map is, so the
        // load falls inside that window.
        Host.Wait(0.7f);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        Host.Wait(0.2f);
        Assert.Equal("map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSoundSettingMutesTheControllerAndTheMusic()
    {
        // A sound setting of 1 mutes both the controller's sounds and the background music;
        // setting 0 and restarting unmutes the controller.
        PlayerPrefs.SetInt("sound", 1);
        Host.Start("main", 1, RedThenGreen);
        Host.Click("ClickBtn");
        AudioSource sounds = Controller.GetComponent<AudioSource>();
        Assert.Equal("click", sounds.clip.name);
        Assert.True(sounds.mute);
        Assert.True(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute);

        PlayerPrefs.SetInt("sound", 0);
        Host.Start("main", 1, RedThenGreen);
        Assert.False(Controller.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void BuyingAddsCoinsOnlyWhenPaid()
    {
        Host.Start("main", 1, RedThenGreen);
        Host.Click("BuyX10coins");
        // Without payment the purchase adds no coins.
        Assert.Equal(0, PlayerPrefs.GetInt("amountOfCoins"));
        // Payment is switched on only around the second purchase, and the finally switches it off
        // even if the click throws.
        try
        {
            Billing.PayForTest(true);
            Host.Click("BuyX150coins");
        }
        finally
        {
            Billing.PayForTest(false);
        }
        Host.Wait(0.02f);
        // A short wait lets the coin text refresh; it reads 150 rather than 160 because the unpaid
        // x10 purchase added nothing.
        Assert.Equal("150", Controller.amountOfCoinsText.text);
    }

    [Fact]
    public void AdAndFacebookButtonsReachTheirStandIns()
    {
        Host.Start("main", 1, RedThenGreen);
        // The ad and Facebook calls write their names to the console, so output is captured here
        // and the real writer is put back in the finally.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Host.Click("RewardedVideoBtnAds");
            Host.Click("FacebookShare");
            Host.Click("FacebookInvite");
        }
        finally
        {
            Console.SetOut(console);
        }
        // After one press the rewarded video button is disabled.
        Assert.False(Controller.rewardedVideoAdsBtn.interactable);
        Assert.Contains("ShowRewardedVideoUnityAds", log.ToString());
        Assert.Contains("ShowRewardedVideoAdAdmob", log.ToString());
        Assert.Contains("FacebookShare", log.ToString());
        Assert.Contains("FacebookGameRequest", log.ToString());
    }
}
