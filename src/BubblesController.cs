/*
 * Runs one round of the bubble shooter, in stage mode when the scene is "main" and in endless mode
 * otherwise, and keeps all round state on a static singleton. Start records the mode in the
 * "isGameModeEndless" preference. For stages it also builds the board from a LevelData asset.
 * After that, FixedUpdate polls on every physics step: it scrolls the stage, refreshes coins and
 * the progress bar, deals the next throw bubble, pops matched groups, and checks for a win or a
 * loss. Matching works on names: tagged bubbles whose names contain "target" are counted, groups
 * of three or more are destroyed, and smaller groups are renamed back to currentBubble. Win
 * screens, star reveals and saved progress are held to one run each by flags, because their
 * conditions stay true on every later step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BubblesController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the component that woke last, so if a scene held two controllers, the later
    /// one would own this reference.
    /// </summary>
    public static BubblesController instance { get; set; }

    [Header("Stage data")]
    public LevelData stageData;

    [Header("Game properties")]
    public int currentLevel;
    /// <summary>
    /// Coins that AddMovesBtn takes for five extra throws.
    /// </summary>
    public int priceForPlus5Moves;
    public float speedThrow;
    /// <summary>
    /// In stage mode, CreateLevel overwrites this and the next field once for each hero entry, so a
    /// stage with no heroes keeps the inspector values. The round is won when numberTargetsSaved
    /// reaches this.
    /// </summary>
    public int numberTargets;
    /// <summary>
    /// Throw limit. Once numberOfBubbleThrown reaches it, the loss check can fire, and AddMovesBtn
    /// raises it by 5.
    /// </summary>
    public int numberOfBubbleForThrowing;
    /// <summary>
    /// Points per popped bubble. For example, 4 popped bubbles at 10 points each add 40.
    /// </summary>
    public int scoreForOneDestroyedBubble;

    [Header("Sounds")]
    public AudioClip click;
    public AudioClip bubbleDestroy;
    public AudioClip bubbleTouch;
    public AudioClip throwBubble;

    [Header("Game objects")]
    public Image contentProgressBar;
    public Text levelNumberEndlessText;
    public Text scoreText;
    public Text scoreFailedEndless;
    public Text numberOfTargetsText;
    public Text numberOfBubblesText;
    public Text scoreTextCompleteLevel;
    public Text highScoreText;
    public Text currentLevelText;
    public Text currenLevelTextFailed;
    public LayerMask maskBubble;
    public GameObject pauseBackground;
    public Animator pausePannel;
    public GameObject completeLevelBackground;
    public Animator completeLevelPannel;
    public GameObject levelFailedBackground;
    public GameObject youLosePannel;
    public Animator failedPanel;
    public Animator shopPannel;
    public GameObject backShop;
    public Animator star1;
    public Animator star2;
    public Animator star3;
    public GameObject topBorder;
    public Text amountOfCoinsText;
    public Button rewardedVideoAdsBtn;
    /// <summary>
    /// Prefab added in endless mode whenever the top of the board drops too low. Its children are
    /// moved under "Bubbles" and the empty shell is left behind.
    /// </summary>
    public GameObject bubblesClone;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public int numberTargetsSaved;
    [HideInInspector]
    public int numberOfBubbleThrown;
    [HideInInspector]
    public string currentBubble;
    [HideInInspector]
    public string nextBubble;
    [HideInInspector]
    public bool checkNextBubble;
    [HideInInspector]
    public bool throwNewBubble;
    [HideInInspector]
    public bool generateNewBubble;
    [HideInInspector]
    public bool isFirstThrow;
    [HideInInspector]
    public bool checkBubble;
    [HideInInspector]
    public int nAchievedStars;
    [HideInInspector]
    public int star1Score;
    [HideInInspector]
    public int star2Score;
    [HideInInspector]
    public int star3Score;
    [HideInInspector]
    public int nMatchedBubble;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public bool pause;
    [HideInInspector]
    public Vector3 iVectorStage;
    [HideInInspector]
    public Vector3 tVectorStage;
    [HideInInspector]
    public bool endlessGameOver;

    GameObject[] colliders;
    /// <summary>
    /// The bubble ready to throw. nBubble is the next-bubble preview, and both spawn at
    /// currentNewBallPos.
    /// </summary>
    GameObject cBubble;
    GameObject nBubble;
    GameObject[] bubbles;

    /// <summary>
    /// Times after which the stars may appear: 0.4, 0.8 and 1.2 seconds after the first winning
    /// step.
    /// </summary>
    float timeStars;
    float timeStar1;
    float timeStar2;
    float timeStar3;

    /// <summary>
    /// Marks that the first winning step has run. It also keeps the loss panel from opening after a
    /// win.
    /// </summary>
    bool lComplete = false;
    bool isNextStageUnlocked = false;
    bool isAdsShowed = false;
    bool isEndlessLevelSaved = false;

    int amountOfCoins;
    int levelNumberEndless;
    int scoreEndlessForNextLevel;

    LayerMask layer;
    AudioSource sounds;

    /// <summary>
    /// World position where the throw bubble and the next bubble are spawned.
    /// </summary>
    Vector2 currentNewBallPos = new Vector2(-3.787f, -11.905f);
    /// <summary>
    /// Lerp factor applied on each physics step. At 0.1, each step closes 10% of the remaining gap.
    /// It is static, so it outlives a scene load, and Start sets it again for each mode.
    /// </summary>
    static float smoothTime = 0.1f;

    private void Awake()
    {
        instance = this;
        // Every object tagged "BubbleCollider" that is in the scene at load is destroyed before
        // play.
        colliders = GameObject.FindGameObjectsWithTag("BubbleCollider");
        isFirstThrow = true;
        if (colliders != null)
        {
            foreach (GameObject g in colliders)
            {
                Destroy(g);
            }
        }
        topBorder.SetActive(true);
    }

    void Start()
    {
        // Each ad service is initialized only when the services singleton exists.
        if (ServicesManager.instance != null)
            ServicesManager.instance.InitializeUnityAds();
        if (ServicesManager.instance != null)
            ServicesManager.instance.InitializeAdmob();

        sounds = GetComponent<AudioSource>();
        // The scene name alone picks the mode. The flag saved here is read back by every other
        // mode check in this class.
        if (SceneManager.GetActiveScene().name == "main")
        {
            PlayerPrefs.SetInt("isGameModeEndless", 0);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("isGameModeEndless", 1);
            PlayerPrefs.Save();
        }
        if (PlayerPrefs.GetInt("isGameModeEndless") == 1)
        {
            // Endless scroll target, 100 units below where "Bubbles" starts.
            tVectorStage = new Vector3(0, GameObject.Find("Bubbles").transform.localPosition.y - 100f, 0f);
            // A very small factor: each step moves the stage 0.0025% of the remaining distance, so
            // the board creeps downward.
            smoothTime = 0.000025f;
            levelNumberEndless = PlayerPrefs.GetInt("levelNumberEndless");
            scoreEndlessForNextLevel = PlayerPrefs.GetInt("scoreNumberEndless");
            // A stored zero means no saved endless progress, so play starts at level 1 with a
            // first goal of 1000 points.
            if (levelNumberEndless == 0)
                levelNumberEndless = 1;
            if (scoreEndlessForNextLevel == 0)
                scoreEndlessForNextLevel = 1000;
            levelNumberEndlessText.text = "Level " + levelNumberEndless;
        }
        else
        {
            smoothTime = 0.1f;
            // The stage is loaded from Resources by number. For example, a "currentStage" of 4
            // loads "Stages/Stage4".
            stageData = Resources.Load<LevelData>("Stages/Stage" + PlayerPrefs.GetInt("currentStage"));
            CreateLevel();
            // A tall stage pushes "top_border" to 1.75 units above the highest bubble. For
            // example, a top bubble at y 9 puts the border at 10.75.
            if (FindTheHighestBubble() > 7.5f)
            {
                GameObject.Find("top_border").transform.position = new Vector3(GameObject.Find("top_border").transform.position.x, FindTheHighestBubble() + 1.75f, 0f);
            }
        }

        // With no "target" bubble on the board, the first FixedUpdate step goes straight to the
        // dealing branch.
        throwNewBubble = true;
        generateNewBubble = true;
        numberOfTargetsText.text = numberTargetsSaved + "/" + numberTargets;
        scoreText.text = "" + score;
        score += nMatchedBubble * scoreForOneDestroyedBubble;
        numberOfBubblesText.text = numberOfBubbleThrown + "/" + numberOfBubbleForThrowing;
        amountOfCoinsText.text = "" + amountOfCoins;

        // A sound preference of 0 means sound is on. Any other value mutes both this source and
        // "BackgroundMusic".
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            sounds.mute = false;
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = false;
        }
        else
        {
            sounds.mute = true;
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().mute = true;
        }
    }

    private void FixedUpdate()
    {
        // Coins are reread on every step, so purchases saved to preferences show up without a
        // direct call.
        amountOfCoins = PlayerPrefs.GetInt("amountOfCoins");
        amountOfCoinsText.text = "" + amountOfCoins;

        //Makes a transition so the stage is moving up down the endless stages
        if (PlayerPrefs.GetInt("isGameModeEndless") == 1 && !endlessGameOver)
        {
            star1Score = 0;
            star2Score = 0;
            star3Score = 0;
            MoveAllBubblesUpOrDown(tVectorStage);
            // When the highest remaining bubble falls below 9.573, another copy of bubblesClone is
            // added and "border_top" is raised 2.7 units. This repeats on every step while the
            // condition holds.
            if (FindTheHighestBubble() < 9.573f)
            {
                GameObject.Find("border_top").transform.position = new Vector3(GameObject.Find("border_top").transform.position.x, GameObject.Find("border_top").transform.position.y + 2.7f, GameObject.Find("border_top").transform.position.z);
                GameObject clone = Instantiate(bubblesClone);
                // Reparenting removes the child from the clone, so the children are taken from the
                // last down and every one of them moves.
                for (int i = clone.transform.childCount - 1; i >= 0; i--)
                    clone.transform.GetChild(i).SetParent(GameObject.Find("Bubbles").transform);
            }

        }
        // In stage mode the stage only eases toward tVectorStage, with no refill.
        if (PlayerPrefs.GetInt("isGameModeEndless") == 0)
        {
            MoveAllBubblesUpOrDown(tVectorStage);
        }

        if (PlayerPrefs.GetInt("isGameModeEndless") == 0)
        {
            // The bar fills against the three-star score. For example, 600 of 1200 fills it
            // halfway, and Image keeps fillAmount within 0 to 1.
            contentProgressBar.fillAmount = (float)score / star3Score;
        }
        else
        {
            // The endless bar fills against the current level goal. For example, 500 of 1000 fills
            // it halfway.
            contentProgressBar.fillAmount = (float)score / scoreEndlessForNextLevel;
        }

        // When no name contains "target" and the delay has passed, the next bubble is dealt.
        if (generateNewBubble && CheckIfMatchedBubbleWasDestroyed() && timer < Time.time)
        {
            GenerateNewThrowBubble();
            nMatchedBubble = 0;
            generateNewBubble = false;

        }
        // When "target" bubbles remain, the group is resolved instead, and the next step then
        // deals.
        if (generateNewBubble == true && CheckIfMatchedBubbleWasDestroyed() == false && timer < Time.time)
        {
            bubbles = GameObject.FindGameObjectsWithTag("bubble");
            foreach (GameObject b in bubbles)
            {
                // Every tagged bubble with a circle collider gets radius 0.82 before the group is
                // judged.
                if (b.GetComponent<CircleCollider2D>() != null)
                    b.GetComponent<CircleCollider2D>().radius = 0.82f;
            }

            foreach (GameObject b in bubbles)
            {
                if (b.name.Contains("target"))
                {
                    nMatchedBubble++;
                }
            }

            // Three or more counted bubbles pop. For example, 4 at 10 points each add 40 to score.
            if (nMatchedBubble > 2)
            {
                foreach (GameObject b in bubbles)
                {
                    if (b.name.Contains("target"))
                    {
                        // Removing the body, the script and the collider stops the bubble moving
                        // and matching while its destroy animation plays. The "dead_bubble" name
                        // keeps it out of the target count and holds the loss check back until it
                        // is destroyed 0.5 seconds later.
                        Destroy(b.GetComponent<Rigidbody2D>());
                        Destroy(b.GetComponent<Bubble>());
                        Destroy(b.GetComponent<CircleCollider2D>());
                        PlaySound(bubbleDestroy);
                        b.name = "dead_bubble";
                        b.GetComponent<Animator>().SetBool("destroy", true);
                        Destroy(b, 0.5f);
                    }
                }
                score += nMatchedBubble * scoreForOneDestroyedBubble;
                nMatchedBubble = 0;
                scoreText.text = "" + score;
            }
            else
            {
                // One or two bubbles do not pop. They get the current bubble's name back and are
                // marked unchecked so they can join a later match.
                foreach (GameObject b in bubbles)
                {
                    if (b.name.Contains("target"))
                    {
                        b.name = currentBubble;
                        b.GetComponent<Bubble>().isBubbleChecked = false;
                    }
                }
            }
        }
        // This branch runs on every step after the win, so each one-shot effect inside it is held
        // back by its own flag; isEndlessLevelSaved holds back the endless level-up.
        if (numberTargetsSaved >= numberTargets || (score >= scoreEndlessForNextLevel && PlayerPrefs.GetInt("isGameModeEndless") == 1))
        {
            // At most one interstitial is shown per controller, since isAdsShowed is never
            // cleared.
            if (!isAdsShowed)
            {
                ServicesManager.instance.ShowInterstitialAdmob();
                isAdsShowed = true;
            }
            // Also set in stage mode, where it has no effect on scrolling.
            endlessGameOver = true;
            completeLevelBackground.SetActive(true);
            completeLevelPannel.SetBool("complete", true);
            GameObject.Find("Character").GetComponent<Animator>().SetBool("happy", true);
            scoreTextCompleteLevel.text = "" + score;
            if (PlayerPrefs.GetInt("isGameModeEndless") == 0)
            {
                currentLevelText.text = "Level " + currentLevel;
            }
            else if (!isEndlessLevelSaved)
            {
                currentLevelText.text = "Level " + levelNumberEndless;
                // Each endless level raises the goal by 20%, so 1000 becomes 1200 and then 1440.
                // The level text shows the number from before the increment.
                scoreEndlessForNextLevel += (int)(scoreEndlessForNextLevel * 0.2f);
                levelNumberEndless++;
                PlayerPrefs.SetInt("levelNumberEndless", levelNumberEndless);
                PlayerPrefs.SetInt("scoreNumberEndless", scoreEndlessForNextLevel);
                PlayerPrefs.Save();
                isEndlessLevelSaved = true;
            }

            // The unlocked stage only moves forward. For example, winning stage 3 saves 4 unless 5
            // or more is already stored.
            if (isNextStageUnlocked == false && PlayerPrefs.GetInt("isGameModeEndless") == 0)
            {
                int nextStage = currentLevel + 1;
                if (nextStage > PlayerPrefs.GetInt("unlookNextStage"))
                {
                    PlayerPrefs.SetInt("unlookNextStage", nextStage);
                    PlayerPrefs.Save();
                }
                isNextStageUnlocked = true;
            }

            if (lComplete == false)
            {
                // Star times are fixed on the first winning step only, so later steps do not push
                // them back.
                timeStars = Time.time + 0.4f;
                timeStar2 = Time.time + 0.8f;
                timeStar3 = Time.time + 1.2f;
                lComplete = true;
            }
            // The stage best score is kept when it is higher. Otherwise this score is shown and
            // saved, ties included.
            if (PlayerPrefs.GetInt("bestScore") > score && PlayerPrefs.GetInt("isGameModeEndless") == 0)
            {
                highScoreText.text = "" + PlayerPrefs.GetInt("bestScore");
            }
            else if (PlayerPrefs.GetInt("isGameModeEndless") == 0)
            {
                highScoreText.text = "" + score;
                PlayerPrefs.SetInt("bestScore", score);
                PlayerPrefs.Save();
            }
            // Same rule for endless mode, using its own "bestScoreEndless" key.
            if (PlayerPrefs.GetInt("bestScoreEndless") > score && PlayerPrefs.GetInt("isGameModeEndless") == 1)
            {
                highScoreText.text = "" + PlayerPrefs.GetInt("bestScoreEndless");
            }
            else if (PlayerPrefs.GetInt("isGameModeEndless") == 1)
            {
                if (!isAdsShowed)
                {
                    ServicesManager.instance.ShowInterstitialUnityAds();
                    ServicesManager.instance.ShowInterstitialAdmob();
                    isAdsShowed = true;
                }
                highScoreText.text = "" + score;
                PlayerPrefs.SetInt("bestScoreEndless", score);
                PlayerPrefs.Save();
            }
            // Pause is set again on every step while the round stays won.
            pause = true;
        }

        // Running out of moves in stage mode shows the lose panel once the last thrown bubble has
        // landed and the bubbles it cleared are gone, unless that won; the rewarded ad button is
        // enabled only when the network is reachable.
        bool isGameLost = numberOfBubbleThrown >= numberOfBubbleForThrowing && throwNewBubble && !generateNewBubble && GameObject.Find("dead_bubble") == null && !lComplete;
        // The stage-mode lose panel opens with the character set to sad.
        if (isGameLost && PlayerPrefs.GetInt("isGameModeEndless") == 0)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                rewardedVideoAdsBtn.interactable = false;
            else
                rewardedVideoAdsBtn.interactable = true;
            pause = true;
            youLosePannel.GetComponent<Animator>().SetBool("youlose", true);
            levelFailedBackground.SetActive(true);
            GameObject.Find("Character").GetComponent<Animator>().SetBool("sad", true);
            // The bottom border is hidden while the panel is up, and AddMovesBtn shows it again.
            if (GameObject.Find("bottom_border") != null)
                GameObject.Find("bottom_border").SetActive(false);
        }
        // Endless loss shows the failed panel with the current level and score, after the ad if
        // none has been shown yet.
        if (isGameLost && PlayerPrefs.GetInt("isGameModeEndless") == 1)
        {
            if (!isAdsShowed)
            {
                ServicesManager.instance.ShowInterstitialUnityAds();
                ServicesManager.instance.ShowInterstitialAdmob();
                isAdsShowed = true;
            }
            pause = true;
            currenLevelTextFailed.text = "Level " + levelNumberEndless;
            scoreFailedEndless.text = "" + score;
            failedPanel.SetBool("failed", true);
            levelFailedBackground.SetActive(true);
        }

        // In endless mode the star thresholds are zero, so the first star appears at 0.4 seconds
        // and the other two follow on time alone.
        if (lComplete == true && timeStars < Time.time && PlayerPrefs.GetInt("isGameModeEndless") == 1)
        {
            if (star1Score <= score)
            {
                star1.SetBool("star1", true);
            }
            if (timeStar2 < Time.time)
            {
                star2.SetBool("star2", true);
            }
            if (timeStar3 < Time.time)
            {
                star3.SetBool("star3", true);
            }
        }

        // The stage star count is written with ascending checks and never below the count already
        // saved, so replaying a stage keeps its best stars.
        if (lComplete == true && timeStars < Time.time && PlayerPrefs.GetInt("isGameModeEndless") == 0)
        {
            if (star1Score <= score)
            {
                star1.SetBool("star1", true);
                PlayerPrefs.SetInt(stageData.stageName, Mathf.Max(PlayerPrefs.GetInt(stageData.stageName), 1));
            }
            // For example, a score of 900 with thresholds 500, 800 and 1200 saves two stars once
            // 0.8 seconds have passed.
            if (timeStar2 < Time.time && star2Score <= score)
            {
                star2.SetBool("star2", true);
                PlayerPrefs.SetInt(stageData.stageName, Mathf.Max(PlayerPrefs.GetInt(stageData.stageName), 2));
            }
            if (timeStar3 < Time.time && star3Score <= score)
            {
                star3.SetBool("star3", true);
                PlayerPrefs.SetInt(stageData.stageName, Mathf.Max(PlayerPrefs.GetInt(stageData.stageName), 3));
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The first call spawns two random bubbles. Each later call promotes the preview to current
    /// and spawns a fresh preview at the same spot. Both bubbles are weightless, have their
    /// colliders disabled and are flagged as throw bubbles, so the highest and lowest searches skip
    /// them.
    /// </summary>
    private void GenerateNewThrowBubble()
    {
        if (isFirstThrow == true)
        {
            cBubble = Instantiate(BubbleControllerBase.instance.bubbles[UnityEngine.Random.Range(0, BubbleControllerBase.instance.bubbles.Length)], currentNewBallPos, Quaternion.identity);

            currentBubble = cBubble.name;
            cBubble.GetComponent<Rigidbody2D>().gravityScale = 0;
            cBubble.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            cBubble.GetComponent<Rigidbody2D>().freezeRotation = true;

            nBubble = Instantiate(BubbleControllerBase.instance.bubbles[UnityEngine.Random.Range(0, BubbleControllerBase.instance.bubbles.Length)], currentNewBallPos, Quaternion.identity);
            nextBubble = nBubble.name;
            nBubble.GetComponent<Rigidbody2D>().gravityScale = 0;
            nBubble.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            nBubble.GetComponent<Rigidbody2D>().freezeRotation = true;
            isFirstThrow = false;
        }
        else
        {
            currentBubble = nextBubble;
            // The preview's plain name is restored before the "_throw" suffix is added below. For
            // example, "X(Clone)_nextbubble" becomes "X(Clone)_throw".
            nBubble.name = currentBubble;
            cBubble = nBubble;
            nBubble = Instantiate(BubbleControllerBase.instance.bubbles[UnityEngine.Random.Range(0, BubbleControllerBase.instance.bubbles.Length)], currentNewBallPos, Quaternion.identity);
            nextBubble = nBubble.name;
            nBubble.GetComponent<Rigidbody2D>().gravityScale = 0;
            nBubble.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            nBubble.GetComponent<Rigidbody2D>().freezeRotation = true;
        }
        cBubble.GetComponent<Bubble>().isBubbleForThrown = true;
        nBubble.GetComponent<Bubble>().isBubbleForThrown = true;
        cBubble.name = cBubble.name + "_throw";
        cBubble.layer = layer;
        nBubble.name = nBubble.name + "_nextbubble";
        cBubble.GetComponent<CircleCollider2D>().enabled = false;
        nBubble.GetComponent<CircleCollider2D>().enabled = false;
    }

    /// <summary>
    /// Returns true when no tagged bubble's name contains "target", which includes an empty board.
    /// It also refreshes the shared bubbles array.
    /// </summary>
    bool CheckIfMatchedBubbleWasDestroyed()
    {
        bubbles = GameObject.FindGameObjectsWithTag("bubble");
        foreach (GameObject b in bubbles)
        {
            if (b.name.Contains("target"))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Swaps only the names and references of the current and next bubbles, keeping each suffix
    /// with its role. It needs a deal to have run first, so that both objects exist.
    /// </summary>
    public void ChangeBubbleWithPlace()
    {
        string interchange = currentBubble;
        currentBubble = nextBubble;
        nextBubble = interchange;
        cBubble.name = nextBubble + "_nextbubble";
        nBubble.name = currentBubble + "_throw";
        GameObject interchangeBubble = cBubble;
        cBubble = nBubble;
        nBubble = interchangeBubble;

    }

    /// <summary>
    /// In endless mode, pausing also stops the scroll.
    /// </summary>
    public void PauseMenu()
    {
        pause = true;
        pauseBackground.SetActive(true);
        pausePannel.SetBool("pause", true);
        if (PlayerPrefs.GetInt("isGameModeEndless") == 1)
            endlessGameOver = true;
    }

    public void Continue()
    {
        pause = false;
        pauseBackground.SetActive(false);
        pausePannel.SetBool("pause", false);
        if (PlayerPrefs.GetInt("isGameModeEndless") == 1)
            endlessGameOver = false;
    }

    /// <summary>
    /// Reloads the scene that matches the saved mode.
    /// </summary>
    public void Replay()
    {
        if (PlayerPrefs.GetInt("isGameModeEndless") == 1)
        {
            SceneManager.LoadScene("endless");
        }
        else
            SceneManager.LoadScene("main");


    }

    /// <summary>
    /// Starts from a limit of 100, so with no board bubbles the result is 100. Throw bubbles are
    /// ignored.
    /// </summary>
    public float FindTheLowestBubble()
    {
        float lowestBubble = 100f;
        GameObject[] allBubbles = GameObject.FindGameObjectsWithTag("bubble");
        foreach (GameObject obj in allBubbles)
        {
            lowestBubble = CompareLowestBubble(lowestBubble, obj);
        }


        return lowestBubble;
    }

    /// <summary>
    /// A candidate replaces the current minimum only when it is lower and is not flagged as a throw
    /// bubble. Every tagged object checked must carry a Bubble component.
    /// </summary>
    private static float CompareLowestBubble(float lowestBubble, GameObject obj)
    {
        if (obj.transform.position.y < lowestBubble)
        {
            if (!obj.GetComponent<Bubble>().isBubbleForThrown)
                lowestBubble = obj.transform.position.y;
        }

        return lowestBubble;
    }

    /// <summary>
    /// Starts from -100, so an empty endless board reads below 9.573 and triggers a refill.
    /// </summary>
    public float FindTheHighestBubble()
    {
        float highestBubble = -100f;
        GameObject[] allBubbles = GameObject.FindGameObjectsWithTag("bubble");
        foreach (GameObject obj in allBubbles)
        {
            highestBubble = CompareHighestBubble(highestBubble, obj);
        }


        return highestBubble;
    }

    private static float CompareHighestBubble(float highestBubble, GameObject obj)
    {
        if (obj.transform.position.y > highestBubble)
        {
            if (!obj.GetComponent<Bubble>().isBubbleForThrown)
                highestBubble = obj.transform.position.y;
        }

        return highestBubble;
    }

    /// <summary>
    /// Makes one Lerp per call, closing a smoothTime fraction of the gap. For example, at 0.1 with
    /// y moving from 0 toward -10, the stage goes to -1, then -1.9, and never quite arrives.
    /// </summary>
    public void MoveAllBubblesUpOrDown(Vector3 tVector)
    {
        GameObject.Find("Stage").transform.localPosition = Vector3.Lerp(GameObject.Find("Stage").transform.localPosition, tVector, smoothTime);
    }

    /// <summary>
    /// Closes the lose panel and opens the failed panel showing the stage level, after showing an
    /// ad if none has been shown yet.
    /// </summary>
    public void CLoseBtn()
    {
        if (!isAdsShowed)
        {
            ServicesManager.instance.ShowInterstitialUnityAds();
            ServicesManager.instance.ShowInterstitialAdmob();
            isAdsShowed = true;
        }
        youLosePannel.SetActive(false);

        currenLevelTextFailed.text = "Level " + currentLevel;
        failedPanel.SetBool("failed", true);
    }
    /// <summary>
    /// Clears the board, then spawns each bubble and hero from the stage asset under "Bubbles" and
    /// "Heroes". A gravity scale of -0.25 with a mass of 0.1 makes them drift upward.
    /// </summary>
    void CreateLevel()
    {
        int bubbleIndex = 0;
        int heroIndex = 0;
        ResetBubbles();
        foreach (BubbleInfo item in stageData.bubblesInfo)
        {
            switch (item.bubbleType)
            {
                case LevelData.typeBubble.green:
                    // Colour entries map to slots in the "LEVEL EDITOR" bubble array, and any
                    // unlisted type falls back to slot 0.
                    bubbleIndex = 3;
                    break;
                case LevelData.typeBubble.blue:
                    bubbleIndex = 2;
                    break;
                case LevelData.typeBubble.red:
                    bubbleIndex = 0;
                    break;
                case LevelData.typeBubble.pink:
                    bubbleIndex = 1;
                    break;
                case LevelData.typeBubble.rose:
                    bubbleIndex = 5;
                    break;
                case LevelData.typeBubble.yellow:
                    bubbleIndex = 4;
                    break;
                default:
                    bubbleIndex = 0;
                    break;
            }
            GameObject bubbleObj = Instantiate(GameObject.Find("LEVEL EDITOR").GetComponent<BubbleControllerBase>().bubbles[bubbleIndex]);
            bubbleObj.transform.position = item.position;
            bubbleObj.transform.SetParent(GameObject.Find("Bubbles").transform);
            bubbleObj.GetComponent<Rigidbody2D>().mass = 0.1f;
            bubbleObj.GetComponent<Rigidbody2D>().gravityScale = -0.25f;
        }
        foreach (HeroInfo item in stageData.heroesInfo)
        {
            switch (item.heroType)
            {
                case LevelData.typeHero.banana:
                    heroIndex = 0;
                    break;
                case LevelData.typeHero.carrot:
                    heroIndex = 1;
                    break;
                case LevelData.typeHero.pear:
                    heroIndex = 2;
                    break;
                case LevelData.typeHero.plum:
                    heroIndex = 3;
                    break;
                default:
                    heroIndex = 0;
                    break;
            }
            GameObject heroObj = Instantiate(GameObject.Find("LEVEL EDITOR").GetComponent<BubbleControllerBase>().heroes[heroIndex]);
            heroObj.transform.position = item.position;
            heroObj.transform.SetParent(GameObject.Find("Heroes").transform);
            heroObj.GetComponent<Rigidbody2D>().mass = 0.1f;
            heroObj.GetComponent<Rigidbody2D>().gravityScale = -0.25f;
            numberOfBubbleForThrowing = stageData.limitMoves;
            numberTargets = stageData.targetsNumber;
            star1Score = stageData.Star1;
            star2Score = stageData.Star2;
            star3Score = stageData.Star3;
            currentLevel = stageData.stageNumber;
        }



    }

    /// <summary>
    /// Destroys every object tagged as a bubble or a hero. Unity completes Destroy at the end of
    /// the frame.
    /// </summary>
    void ResetBubbles()
    {
        GameObject[] bubbles = GameObject.FindGameObjectsWithTag("bubble");
        foreach (GameObject item in bubbles)
        {
            Destroy(item);
        }

        GameObject[] heroesObject = GameObject.FindGameObjectsWithTag("hero");
        foreach (GameObject item in heroesObject)
        {
            Destroy(item);
        }
    }

    public void Shop()
    {
        backShop.SetActive(true);
        shopPannel.SetBool("shop", true);

    }

    public void CloseShop()
    {
        backShop.SetActive(false);
        shopPannel.SetBool("shop", false);
    }

    /// <summary>
    /// With too few coins the shop opens. Otherwise five throws are added, the lose screen is
    /// undone and the coins are saved. For example, 120 coins at a price of 100 leaves 20.
    /// </summary>
    public void AddMovesBtn()
    {
        if (amountOfCoins < priceForPlus5Moves)
        {
            Shop();
        }
        else
        {
            numberOfBubbleForThrowing += 5;
            pause = false;
            youLosePannel.GetComponent<Animator>().SetBool("youlose", false);
            levelFailedBackground.SetActive(false);
            GameObject.Find("Character").GetComponent<Animator>().SetBool("sad", false);
            if (GameObject.Find("bottom_border") != null)
                GameObject.Find("bottom_border").SetActive(true);
            amountOfCoins -= priceForPlus5Moves;
            amountOfCoinsText.text = "" + amountOfCoins;
            PlayerPrefs.SetInt("amountOfCoins", amountOfCoins);
            PlayerPrefs.Save();
        }

    }

    /// <summary>
    /// Starts the camera fade, waits for the duration it returns, then loads the scene. Callers run
    /// it through StartCoroutine.
    /// </summary>
    public IEnumerator ChangeLevel(string levelName)
    {
        float fadeTime = GameObject.Find("Main Camera").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        SceneManager.LoadScene(levelName);

    }


    public void NextLevel()
    {

        StartCoroutine(ChangeLevel("map"));


    }

    public void NextLevelEndless()
    {

        StartCoroutine(ChangeLevel("endless"));


    }

    public void MenuBtn()
    {
        StartCoroutine(ChangeLevel("menu"));
    }

    /// <summary>
    /// All effects share one AudioSource, so a new clip cuts off the one playing.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        sounds.clip = clip;
        sounds.Play();
    }

    public void ClickBtn()
    {
        PlaySound(click);
    }

    /// <summary>
    /// Asks both ad services for a rewarded video and disables the button.
    /// </summary>
    public void RewardedVideoBtnAds()
    {
        ServicesManager.instance.ShowRewardedVideoUnityAds();
        ServicesManager.instance.ShowRewardedVideoAdAdmob();
        rewardedVideoAdsBtn.interactable = false;
    }

    /// <summary>
    /// Each pack button passes its coin count to BuyCoins.
    /// </summary>
    public void BuyX10coins()
    {
        BuyCoins(10);
    }

    public void BuyX30coins()
    {
        BuyCoins(30);
    }

    public void BuyX100coins()
    {
        BuyCoins(100);
    }

    public void BuyX150coins()
    {
        BuyCoins(150);
    }

    /// <summary>
    /// A paid pack adds its coins to the saved amount, which FixedUpdate shows on the next step.
    /// </summary>
    void BuyCoins(int coins)
    {
        // The product id is built from the count. For example, 30 gives "x30coins", and coins are
        // added only when Buy returns true.
        if (Billing.Buy("x" + coins + "coins"))
        {
            PlayerPrefs.SetInt("amountOfCoins", PlayerPrefs.GetInt("amountOfCoins") + coins);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Forwards to the sharing singleton.
    /// </summary>
    public void FacebookShare()
    {
        FacebookScript.instance.FacebookShare();
    }

    public void FacebookInvite()
    {
        FacebookScript.instance.FacebookGameRequest();
    }

}
