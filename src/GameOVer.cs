/*
 * Drives the end-of-level screen. Start shows either the times-up panel or the level-cleared
 * panel. On a clear, it sets the coach factor, computes and banks the reward, and advances the
 * rate-us counter. Update hides the remove-ads buttons once the Ads preference is 1 and forwards
 * rewarded-video results from AdsManagerKG. The remaining public methods are button handlers that
 * play a click, show ads when Ads is 0, and change scene or open external pages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOVer : MonoBehaviour {
    public GameObject timesUp;
    public GameObject levelCleared;
    public AudioSource buttonClick;
    public GameObject loadingScreen;
    public GameObject AllLevelsCleared;
    public GameObject rateUsScreen;
    public GameObject missionScreen;
    public Text missionColpletion;
    public Text passengerSatisfaction;
    public Text coachBonus;
    public Text timeBonus;
    public Text total;
    public Text currentCash;
    private int missionConpleteInt;
    private int  coachBonusInt;
    private int timeBonusint;
    private int passengerSatisfactionBonusInt;
    private int totalInt;
    private float coachBonusFloat;

    public GameObject faces;

    private GameObject menuSound;
    public GameObject removeAds;
    public GameObject removeAds_summary;

    public GameObject rewardedVideoButton;
    public GameObject rewardedVideoButtonShadow;
    public GameObject reward;

	// Use this for initialization
	void Awake () {
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
        }
	}
    void Start ()
    {
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowBanner();
        }
        menuSound = GameObject.Find("MenuSound");
        if (menuSound)
        {
            menuSound.GetComponent<AudioSource>().Play();
        }
        if (GameConstantLocal.timesup)
        {
            timesUp.SetActive(true);
        }
        else if (GameConstantLocal.LevelCleared)
        {
            // LevelId 15 shows the all-levels panel in place of the normal one.
            if(GameConstantLocal.LevelId==15)
                AllLevelsCleared.SetActive(true);
            else
                levelCleared.SetActive(true);
            // CoachBonus must run first, since updateScores reads coachBonusFloat.
            CoachBonus();
            updateScores();

            rateUsPopUp();
        }
        // Runs on either outcome, showing the saved cash after any reward was added.
        currentCash.text = "x "+PlayerPrefs.GetInt("CurrentCash").ToString();
	}
    void Update ()
    {
        if (PlayerPrefs.GetInt("Ads")==1)
        {
            if(removeAds.activeSelf){
                removeAds.SetActive(false);
                removeAds_summary.SetActive(false);
            }
        }

        // The callback flag is not cleared here, so this runs every frame while it stays set.
        // Clearing the completed flag after forwarding means one completed video pays out once,
        // and later frames pass false, which does nothing.
        if (AdsManagerKG.rewardedVideoCallBackReturned == true)
        {
            RewardedVideoStatus(AdsManagerKG.rewardedVideoCompleted);
            AdsManagerKG.rewardedVideoCompleted = false;
        }
    }
    public void updateScores()
    {
        // The base reward grows by 2100 per level: level 3 gives 3000 + 2 × 2100 = 7200.
        missionConpleteInt = 3000 + (GameConstantLocal.LevelId-1) * 2100;
        missionColpletion.text = missionConpleteInt.ToString();
        // Satisfaction bands: over 80 adds 40% of the base (2880 at 7200), over 40 adds nothing,
        // over 0 subtracts 20% (1440), and below 1 subtracts 40%. Each band activates one face
        // child, from index 3 down to 0. Because the value is a float, 0.5 falls in the 20% band.
        if (GameConstantLocal.passengersSatisfactionInt > 80)
        {
            passengerSatisfactionBonusInt = Mathf.FloorToInt(missionConpleteInt * 0.4f);
            faces.transform.GetChild(3).gameObject.SetActive(true);
            passengerSatisfaction.text = passengerSatisfactionBonusInt.ToString();
            passengerSatisfaction.color = Color.green;
        }
        else if (GameConstantLocal.passengersSatisfactionInt < 81 && GameConstantLocal.passengersSatisfactionInt >40)
        {
            passengerSatisfactionBonusInt = 0;
            faces.transform.GetChild(2).gameObject.SetActive(true);
            passengerSatisfaction.text = passengerSatisfactionBonusInt.ToString();
            passengerSatisfaction.color = Color.white;
        }
        else if (GameConstantLocal.passengersSatisfactionInt < 41 && GameConstantLocal.passengersSatisfactionInt >0)
        {
            passengerSatisfactionBonusInt = -Mathf.FloorToInt(missionConpleteInt * 0.2f);
            faces.transform.GetChild(1).gameObject.SetActive(true);
            passengerSatisfaction.text = passengerSatisfactionBonusInt.ToString();
            passengerSatisfaction.color = Color.red;
        }

        else if (GameConstantLocal.passengersSatisfactionInt < 1)
        {
            passengerSatisfactionBonusInt = -Mathf.FloorToInt(missionConpleteInt * 0.4f);
            faces.transform.GetChild(0).gameObject.SetActive(true);
            passengerSatisfaction.text = passengerSatisfactionBonusInt.ToString();
            passengerSatisfaction.color = Color.red;
        }

        coachBonusInt = Mathf.FloorToInt(missionConpleteInt * coachBonusFloat);
        coachBonus.text = coachBonusInt.ToString();
        // Only whole seconds of the timer count: 45.7 gives 450.
        timeBonusint = Mathf.FloorToInt(GameConstantLocal.timer) * 10;
        timeBonus.text = timeBonusint.ToString();
        // Example: 7200 + 2880 + 3600 (bus 2) + 450 = 14130. This total is added to saved cash on
        // every call.
        totalInt = missionConpleteInt + passengerSatisfactionBonusInt + coachBonusInt + timeBonusint;
        total.text = totalInt.ToString();
        PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + totalInt);
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");
        missionScreen.SetActive(true);
        

    }
    public void CoachBonus()
    {
        // Maps BusSelected 0 to 5 to a fraction of the base reward. Any other value leaves
        // coachBonusFloat as it was, which is zero on a new screen.
        if(PlayerPrefs.GetInt("BusSelected") == 0)
        {
            coachBonusFloat = 0;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 1)
        {
            coachBonusFloat = 0.3f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 2)
        {
            coachBonusFloat = 0.5f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 3)
        {
            coachBonusFloat = 0.6f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 4)
        {
            coachBonusFloat = 0.8f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 5)
        {
            coachBonusFloat = 0.9f;
        }
    }

    public void rateUsPopUp()
    {
        // RateUs counter: 0 becomes 1 without a popup, 1 shows the popup, 2 and 3 count down by
        // one, and 4 or more stops prompting.
        if (PlayerPrefs.GetInt("RateUs") < 4)
        {
            if(PlayerPrefs.GetInt("RateUs")==0)
            {
                PlayerPrefs.SetInt("RateUs",PlayerPrefs.GetInt("RateUs")+1);
            }
            else if (PlayerPrefs.GetInt("RateUs") == 1)
            {
                rateUsScreen.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("RateUs", PlayerPrefs.GetInt("RateUs")-1);
            }
        }
    }

    // load next scene
    public void LoadNextScene()
    {
        SimpleSceneFader.ChangeSceneWithFade("Store");
    }

    // load previous scene
    public void LoadPreviousScene()
    {
        // Both Next and Restart load the scene one below this one in build order. They differ only
        // in Next raising LevelId first.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    // Next Level
    public void OnClickNext()
    {
        buttonClick.Play();
        GameConstantLocal.LevelId=GameConstantLocal.LevelId+1;

        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
            AdsManagerKG.HideBanner();
        }

        loadingScreen.SetActive(true);
        LoadPreviousScene();
    }

    // Retart
    public void OnClickRestart()
    {
        buttonClick.Play();

        buttonClick.Play();

        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
            AdsManagerKG.HideBanner();
        }

        loadingScreen.SetActive(true);
        LoadPreviousScene();
    }

    public void OnClickRateUS()
    {
        buttonClick.Play();
        // Setting 4 ends the rate-us prompts in rateUsPopUp.
        PlayerPrefs.SetInt("RateUs", 4);
        Application.OpenURL("market://details?id=com.example.city.coach.bus.simulator.android");
    }
    public void onClickRateUsYes()
    {
        buttonClick.Play();
        rateUsScreen.SetActive(false);
        PlayerPrefs.SetInt("RateUs", 4);
        Application.OpenURL("market://details?id=com.example.city.coach.bus.simulator.android");
    }
    public void onClickRateUsLater()
    {
        buttonClick.Play();
        // With 3, the next two clears count down to 1 (3→2, 2→1), and the popup shows again on the
        // third.
        PlayerPrefs.SetInt("RateUs", 3);
        rateUsScreen.SetActive(false);
    }
    public void onClickMissionCross()
    {
        buttonClick.Play();
        missionScreen.SetActive(false);
    }
    public void OnClickMoreGames()
    {
        buttonClick.Play();
        Application.OpenURL("market://search?q=pub:Example+Studio");
    }

    public void OnClickSelectBus()
    {
        buttonClick.Play();

        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();
            AdsManagerKG.ShowBanner();
        }

        SimpleSceneFader.ChangeSceneWithFade("VehicleSelection");
    }


    public void OnClickMainMenu()
    {
        buttonClick.Play();

        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();
            AdsManagerKG.ShowBanner();
        }

        SimpleSceneFader.ChangeSceneWithFade("MainMenu");

    }

    public void OnFaceBook()
    {
        buttonClick.Play();
        string link = "https://web.facebook.com/Example-Bus-Game-Page/";
        Application.OpenURL(link);
    }
    public void OnTweeter()
    {
        buttonClick.Play();
        string link = "https://twitter.com/ExampleStudio";
        Application.OpenURL(link);
    }


    public void onClickRewardedVideo()
    {
        // Availability is refreshed before rewardedVideoAvailability is read. If no video is
        // available, the reward panel is reused to show a no-offers message.
        AdsManagerKG.CheckRewardedVideoInterstitialAvailablity();
        Time.timeScale = 1;
        if (AdsManagerKG.rewardedVideoAvailability)
        {
            AdsManagerKG.ShowRewardedVideoInterstitial();
        }
        else
        {
            reward.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Oopsss!";
            reward.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "No Offers Currently Available";
            reward.SetActive(true);
        }
    }

    public void CloseReward()
    {
        reward.SetActive(false);
        // Hiding the video button and its shadow removes the way to request another video from
        // this screen.
        rewardedVideoButton.SetActive(false);
        rewardedVideoButtonShadow.SetActive(false);
    }

   
    private void RewardedVideoStatus(bool completed)
    {
        if (completed)
        {
            // The reward is a fixed 6200, written straight to saved cash, and the message text
            // states the same number.
            PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + 6200);

            reward.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Congrats!";
            reward.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "You Have Successfully Earned 6200 Coins";
            reward.SetActive(true);
        }
        else
        {
        }
    }

}
