/*
 * Runs one gameplay level. It turns on the chosen player object, and each frame it shows the
 * player's health and four progress counters on the HUD. When every counter reaches its target, or
 * health drops to zero, Update sets isGameOver once and calls LevelComplete or LevelFail two
 * seconds later. Both methods fill in a result popup and add the score to the coins saved in
 * PlayerPrefs. Unless the no-ads flag is set, they also schedule ShowAds one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InGameController : MonoBehaviour {

    public GameObject[] _player;
    public Image healthBar;

    /// <summary>
    /// Progress counters that Update compares against the matching Total targets. Start resets them
    /// to zero.
    /// </summary>
    [HideInInspector] public int CarCount;
    [HideInInspector] public int PersonCount;
    [HideInInspector] public int BusCount;
    [HideInInspector] public int PoliceCount;
    public int CarCountTotal;
    public int PersonCountTotal;
    public int BusCountTotal;
    public int PoliceCountTotal;

    public Text CarText;
    public Text PersonText;
    public Text BusText;
    public Text PoliceText;

    public bool isGameOver;

    public GameObject LC_PopUP;
    public GameObject LF_PopUp;

    public int level_Number;
    public int level_bonus;
    public int level_score;
    int totalScore;

    public Text LC_Total;
    public Text LC_Score;
    public Text LC_Bonus;

    public Text LF_Total;
    public Text LF_Score;
    public Text LF_Bonus;

    /// <summary>
    /// Awake sets this, so it points to the controller of the level scene that is loaded.
    /// </summary>
    public static InGameController instance = null;

    void Awake()
    {
        instance = this;

        // GameEnums.i_CurrentPlayerSelected must be a valid index into _player, or Awake throws.
        _player[GameEnums.i_CurrentPlayerSelected].SetActive(true);
    }

    void Start () {
        
        CarCount = 0;
        PersonCount = 0;
        BusCount = 0;
        PoliceCount = 0;

        //TO HIDE ADS BANNER WHEN GAMEPLAY STARTS
        if (GoogleMobileAdsDemoScript.instance)
        {
            GoogleMobileAdsDemoScript.instance.bannerView.Destroy();
        }

    }

    /// <summary>
    /// Each button stores its destination in GameEnums.sSceneToBeLoaded and then loads the Loading
    /// scene. An unrecognised string does nothing.
    /// </summary>
    public void OnClick(string button)
    {
        switch (button)
        {
            case "HOME":
                {
                    GameEnums.sSceneToBeLoaded = "Menu";
                    SceneManager.LoadScene("Loading");
                }
                break;

            case "NEXT":
                {
                    GameEnums.sSceneToBeLoaded = "Upgrade";
                    SceneManager.LoadScene("Loading");
                }
                break;

            case "RETRY":
                {
                    // Retry goes back to the same level using the name of the active scene.
                    GameEnums.sSceneToBeLoaded = SceneManager.GetActiveScene().name;
                    SceneManager.LoadScene("Loading");
                }
                break;
        }
    }
	
	void Update() {

        // Health runs from 0 to 100, so a health of 45 fills the bar to 0.45.
        healthBar.fillAmount = PlayerController.instance.health / 100f;
        CarText.text = CarCount + "/" + CarCountTotal;
        PersonText.text = PersonCount + "/" + PersonCountTotal;
        BusText.text = BusCount + "/" + BusCountTotal;
        PoliceText.text = PoliceCount + "/" + PoliceCountTotal;

        // Setting isGameOver right after Invoke makes this fire only once. Without it, a new call
        // would be queued every frame. A target of zero counts as already met. If both end
        // conditions hold in the same frame, completion wins because the flag blocks the fail
        // check.
        if (!isGameOver && CarCount >= CarCountTotal && PersonCount >= PersonCountTotal && BusCount >= BusCountTotal && PoliceCount >= PoliceCountTotal)
        {
            Invoke("LevelComplete", 2f);
            isGameOver = true;
        }

        if (!isGameOver && PlayerController.instance.health <= 0)
        {
            Invoke("LevelFail", 2f);
            isGameOver = true;
        }
    }

    public void Attack()
    {
        PlayerController.instance.Attack();
    }

    void ShowAds()
    {
        // Unity Ads is tried first. Otherwise the interstitial is shown and the next one is
        // requested.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if(GoogleMobileAdsDemoScript.instance)
        {
            GoogleMobileAdsDemoScript.instance.ShowInterstitial();
            GoogleMobileAdsDemoScript.instance.RequestInterstitial();
        }
    }

    public void LevelComplete()
    {
        Debug.Log("LevelComplete Here>>>>");
        totalScore = level_score + level_bonus;
        LC_Total.text = "Total Score: " + totalScore;
        LC_Score.text = "Level Score: " + level_score;
        LC_Bonus.text = "Level Bonus: " + level_bonus;
        LC_PopUP.SetActive(true);
        
        // The unlock count rises only when the furthest unlocked level is cleared. For example,
        // finishing level 3 with 3 unlocked raises it to 4, while replaying level 2 changes
        // nothing.
        if (level_Number >= PlayerPrefs.GetInt(GameEnums.sTotalUnlockedLevels))
        {
            PlayerPrefs.SetInt(GameEnums.sTotalUnlockedLevels, PlayerPrefs.GetInt(GameEnums.sTotalUnlockedLevels) + 1);
        }

        // The reward is score plus bonus, so a score of 500 and a bonus of 200 add 700 coins.
        PlayerPrefs.SetInt(GameEnums.TotalCoins, PlayerPrefs.GetInt(GameEnums.TotalCoins) + totalScore);
        GameManager.instance.totalCoins = PlayerPrefs.GetInt(GameEnums.TotalCoins);

        if(PlayerPrefs.GetInt(GameEnums.NoAdsDone) != 1)
        {
            Invoke("ShowAds",1f);
        }
    }

    public void LevelFail()
    {
        Debug.Log("LevelFail Here>>>>");
        // A failed level awards only the level score. The bonus is shown but not added.
        totalScore = level_score;
        LF_Total.text = "Total Score: " + totalScore;
        LF_Score.text = "Level Score: " + level_score;
        LF_Bonus.text = "Level Bonus: " + level_bonus;
        LF_PopUp.SetActive(true);

        PlayerPrefs.SetInt(GameEnums.TotalCoins, PlayerPrefs.GetInt(GameEnums.TotalCoins) + totalScore);
        GameManager.instance.totalCoins = PlayerPrefs.GetInt(GameEnums.TotalCoins);

        if (PlayerPrefs.GetInt(GameEnums.NoAdsDone) != 1)
        {
            Invoke("ShowAds", 1f);
        }
    }
}
