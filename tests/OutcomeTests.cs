/*
 * Tests here play stages to their ends (win, lose, fail, endless level-up and refill) and read the
 * result from animator flags via Animated, from texts and from PlayerPrefs. To reach an ending
 * without playing every move, several tests set controller counters directly
 * (numberOfBubbleThrown, score, numberTargetsSaved) and then wait briefly so the controller can
 * react. One test also reads the prefs file on disk to check that a coin change was written out.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OutcomeTests : SceneTest
{
    [Fact]
    public void SavingOneHeroDoesNotWinAndSavingTheLastWinsTheStage()
    {
        Host.Start("main", 1, RedThenGreen);
        Host.Throw(-4f, 4.6f);
        Host.Wait(1.5f);
        // The throw at (-4, 4.6) saves one of the two heroes: the text reads 1/2, one hero tag
        // remains and the complete panel stays hidden.
        Assert.Equal("1/2", Controller.numberOfTargetsText.text);
        Assert.Single(GameObject.FindGameObjectsWithTag("hero"));
        Assert.False(Animated("completeLevelPannel", "complete"));

        // The winning throw is the last move: the stage is won, not lost.
        Controller.numberOfBubbleThrown = 9;
        // With 9 already thrown, this throw makes 10 of the stage's 10 moves.
        Host.Throw(4f, 4.6f);
        Host.Wait(3f);
        Assert.True(Animated("completeLevelPannel", "complete"));
        Assert.False(Animated("youLosePannel", "youlose"));
        // A won stage 1 unlocks stage 2 and stores a best score of 100 and 3 stars.
        Assert.Equal(2, PlayerPrefs.GetInt("unlookNextStage"));
        Assert.Equal(100, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("Stage1"));
        Assert.True(Animated("star3", "star3"));
    }

    [Fact]
    public void ReplayingAStageWithFewerStarsKeepsTheSavedStars()
    {
        // With 3 stars saved, forcing a score of 40 with both heroes saved ends the stage with one
        // star animated, yet Stage1 stays at 3 because the lower result does not overwrite it.
        PlayerPrefs.SetInt("Stage1", 3);
        Host.Start("main", 1, RedThenGreen);
        Controller.score = 40;
        Controller.numberTargetsSaved = 2;
        Host.Wait(2f);
        Assert.True(Animated("star1", "star1"));
        Assert.False(Animated("star2", "star2"));
        Assert.Equal(3, PlayerPrefs.GetInt("Stage1"));
    }

    [Fact]
    public void EndlessGoalLevelsUpOnceEvenPastTheRaisedGoal()
    {
        Host.Start("endless", 0, RedThenGreen);
        // A score of 1250 passes the 1200 goal, but the level pref advances by one only, to 2,
        // while the on-screen text still reads Level 1 and the best score becomes 1250.
        Controller.score = 1250;
        Host.Wait(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("levelNumberEndless"));
        Assert.Equal(1200, PlayerPrefs.GetInt("scoreNumberEndless"));
        Assert.Equal("Level 1", Controller.currentLevelText.text);
        Assert.Equal(1250, PlayerPrefs.GetInt("bestScoreEndless"));
    }

    [Fact]
    public void EndlessRefillMovesEveryBubbleOfTheClone()
    {
        Host.Start("endless", 0, RedThenGreen);
        // The endless field starts with 26 bubbles; after 12 s a refill has added 13 and left the
        // clone with no children.
        Assert.Equal(26, GameObject.Find("Bubbles").transform.childCount);
        Host.Wait(12f);
        Assert.Equal(26 + 13, GameObject.Find("Bubbles").transform.childCount);
        Assert.Equal(0, GameObject.Find("bubblesClone(Clone)").transform.childCount);
    }

    [Fact]
    public void OutOfMovesLosesAndAddMovesBtnBuysFiveMovesOrOpensTheShop()
    {
        Host.Start("main", 1, RedThenGreen);
        // Setting 10 thrown against the limit of 10 shows the lose panel and pauses.
        Controller.numberOfBubbleThrown = 10;
        Host.Wait(0.02f);
        Assert.True(Animated("youLosePannel", "youlose"));
        Assert.True(Controller.pause);

        // With no coins, AddMovesBtn opens the shop and leaves the lose panel up.
        Host.Click("AddMovesBtn");
        Assert.True(Animated("shopPannel", "shop"));
        Assert.True(Animated("youLosePannel", "youlose"));

        PlayerPrefs.SetInt("amountOfCoins", 60);
        // With 60 coins, the next press adds 5 moves (10 to 15), closes the lose panel, resumes
        // play and leaves 10 coins in the prefs file, so the moves cost 50.
        Host.Wait(0.02f);
        Host.Click("AddMovesBtn");
        Assert.Equal(15, Controller.numberOfBubbleForThrowing);
        Assert.False(Animated("youLosePannel", "youlose"));
        Assert.False(Controller.pause);
        Assert.Equal("10", File.ReadAllLines(PrefsFile).Single(l => l.StartsWith("amountOfCoins=")).Substring(14));

        // Using all 15 moves and closing shows the failed panel with the level text.
        Controller.numberOfBubbleThrown = 15;
        Host.Click("CLoseBtn");
        Assert.True(Animated("failedPanel", "failed"));
        Assert.Equal("Level 1", Controller.currenLevelTextFailed.text);
    }

    [Fact]
    public void EndlessOutOfMovesShowsTheFailedPanel()
    {
        Host.Start("endless", 0, RedThenGreen);
        // The endless mode fails at 30 thrown, showing the failed panel with level 1 and a score
        // of 0.
        Controller.numberOfBubbleThrown = 30;
        Host.Wait(0.02f);
        Assert.True(Animated("failedPanel", "failed"));
        Assert.NotNull(GameObject.Find("levelFailedBackground"));
        Assert.Equal("Level 1", Controller.currenLevelTextFailed.text);
        Assert.Equal("0", Controller.scoreFailedEndless.text);
    }
}
