/*
 * StartTests check what a stage or an endless run looks like once it is built; ThrowTests check
 * throwing and the swap of the current and next bubble. Throws go to a world point through
 * Host.Throw. Field skips names with an underscore, so the bubble waiting to be thrown and the
 * next one are not counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void MainBuildsTheStoredStageFromItsData()
    {
        Host.Start("main", 1, RedThenGreen);
        // Stage 1 builds 12 field bubbles and 2 heroes, allows 10 moves and keeps the top border
        // at 8.
        Assert.Equal(12, Field().Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("hero").Length);
        Assert.Equal("0/10", Controller.numberOfBubblesText.text);
        Assert.Equal("0/2", Controller.numberOfTargetsText.text);
        Assert.Equal(1, Controller.currentLevel);
        Assert.Equal(8f, GameObject.Find("top_border").transform.position.y);

        // Stage2's highest bubble sits at 9, so the top border rises to 1.75 above it.
        Host.Start("main", 2, RedThenGreen);
        Assert.Equal(9, Field().Length);
        Assert.Equal("0/15", Controller.numberOfBubblesText.text);
        Assert.Equal(2, Controller.currentLevel);
        // 9 plus 1.75 is compared to three decimals to allow for float error.
        Assert.Equal(10.75f, GameObject.Find("top_border").transform.position.y, 3);
    }

    [Fact]
    public void EndlessShowsTheSavedLevelAndCreepsDown()
    {
        Host.Start("endless", 0, RedThenGreen);
        Assert.Equal("Level 1", Controller.levelNumberEndlessText.text);
        // At 500 points the bar is half full, and after a second the stage has crept below -0.1.
        Controller.score = 500;
        Host.Wait(1f);
        Assert.Equal(0.5f, Controller.contentProgressBar.fillAmount);
        Assert.True(GameObject.Find("Stage").transform.position.y < -0.1f);

        // The level text follows the saved levelNumberEndless when the scene is restarted.
        PlayerPrefs.SetInt("levelNumberEndless", 3);
        Host.Start("endless", 0, RedThenGreen);
        Assert.Equal("Level 3", Controller.levelNumberEndlessText.text);
    }
}

public class ThrowTests : SceneTest
{
    [Fact]
    public void ThrowIntoItsColourClearsTheGroupAndScores()
    {
        Host.Start("main", 1, RedThenGreen);
        // The red throw at (-4, 4.6) counts as a move at once; after 1.5 s no red bubble remains,
        // the score is 50 and the bar is half full.
        Host.Throw(-4f, 4.6f);
        Assert.Equal("1/10", Controller.numberOfBubblesText.text);
        Host.Wait(1.5f);
        Assert.DoesNotContain(Field(), b => b.name == "red(Clone)");
        Assert.Equal("50", Controller.scoreText.text);
        Assert.Equal(0.5f, Controller.contentProgressBar.fillAmount);
    }

    [Fact]
    public void ThrowMakingFewerThanThreeLeavesThemAndTheNextBubbleComes()
    {
        Host.Start("main", 1, RedThenGreen);
        // The throw at (0, 3.2) joins fewer than three bubbles, so the field grows from 12 to 13;
        // the thrown red one is the only bubble below 3, stays unchecked, scores nothing, and
        // green becomes the bubble to throw.
        Host.Throw(0f, 3.2f);
        Host.Wait(1.5f);
        Assert.Equal(13, Field().Length);
        GameObject thrown = Field().Single(b => b.transform.position.y < 3f);
        Assert.Equal("red(Clone)", thrown.name);
        Assert.False(thrown.GetComponent<Bubble>().isBubbleChecked);
        Assert.Equal(0, Controller.score);
        Assert.NotNull(GameObject.Find("green(Clone)_throw"));
    }

    [Fact]
    public void ChangeBubbleWithPlaceSwapsCurrentAndNext()
    {
        Host.Start("main", 1, RedThenGreen);
        // After the swap the objects are renamed with the _throw and _nextbubble suffixes to match
        // their new roles.
        Host.Click("ChangeBubbleWithPlace");
        Assert.Equal("green(Clone)", Controller.currentBubble);
        Assert.Equal("red(Clone)", Controller.nextBubble);
        Assert.NotNull(GameObject.Find("green(Clone)_throw"));
        Assert.NotNull(GameObject.Find("red(Clone)_nextbubble"));
    }
}
