/*
 * Runs the bus picker. The children of Buses are the buses, and PlayerPrefs "BusSelected" is the
 * index of the one shown, saved as the player steps with Next and Previous. PlayerPrefs "Bus" plus
 * an index marks ownership with 1, and "CurrentCash" is the balance that purchases spend. After
 * every step, unLocker switches between buy and select controls, busPropertiesUpdate sets the
 * price and stat bars, and buttonsDeactivator hides the arrow at either end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelection : MonoBehaviour
{

    public AudioSource buttonClick;

    public GameObject prevButton;
    public GameObject nextButton;
    public GameObject Buses;
    public GameObject confirmationScreen;
    public GameObject insufficientCash;


    public GameObject loadingScreen;

    public GameObject selectButton;
    public GameObject buyButton;
    public GameObject lockImage;
    public GameObject priceDetail;

    public Text currentCash;
    public Text gunPrice;
    /// <summary>
    /// This is the price of the shown bus. busPriceUpdating sets it, and a purchase checks it
    /// against CurrentCash.
    /// </summary>
    private int busPriceInt;

    public GameObject busProperties;
    /// <summary>
    /// These are stat bar values from 0 to 1 for the shown bus, set in busPropertiesUpdate.
    /// </summary>
    private float speed;
    private float braking;
    private float acceleration;


    void Awake()
    {



    }

    void Start()
    {
        Time.timeScale = 1f;

        // The bus saved from the last visit is shown first.
        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(true);


        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");
        // Bus 0 is marked owned on every start, so a new player can select it without buying.
        PlayerPrefs.SetInt("Bus" + 0, 1);
        unLocker();
        busPropertiesUpdate();
        buttonsDeactivator();
    }




    public void gunPropertiesDisplay()
    {

        busProperties.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = speed;
        busProperties.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = braking;
        busProperties.transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = acceleration;

    }


    public void unLocker()
    {



        // A stored 0, which is also the PlayerPrefs default for a missing key, means the bus is
        // not owned, so the lock, the buy button and the price show. Otherwise only the select
        // button shows.
        if (PlayerPrefs.GetInt("Bus" + PlayerPrefs.GetInt("BusSelected")) == 0)
        {
            priceDetail.SetActive(false);
            selectButton.SetActive(false);
            lockImage.SetActive(true);

            buyButton.SetActive(true);
            priceDetail.SetActive(true);

        }
        else
        {

            buyButton.SetActive(false);
            selectButton.SetActive(true);
            lockImage.SetActive(false);
            priceDetail.SetActive(false);
        }
    }

    public void OnClickBuy()
    {
        buttonClick.Play();
        confirmationScreen.SetActive(true);
        // Buses stay hidden while a confirmation or insufficient-cash panel is open and are shown
        // again when that panel closes.
        Buses.SetActive(false);
    }

    public void OnClickBuyNo()
    {
        buttonClick.Play();
        confirmationScreen.SetActive(false);
        Buses.SetActive(true);
    }

    public void OnClickStore()
    {
        buttonClick.Play();
        // Saves this scene's build index, so the store's back button returns here.
        GameConstantLocal.storeScene = SceneManager.GetActiveScene().buildIndex;
        SimpleSceneFader.ChangeSceneWithFade("Store");
    }

    public void OnClickBuyYes()
    {
        Debug.Log("buy yes");
        buttonClick.Play();
        confirmationScreen.SetActive(false);

        // Cash equal to the price is enough. With 60000 cash and bus 1 at 50000, the bus becomes
        // owned and 10000 remains.
        if (PlayerPrefs.GetInt("CurrentCash") >= busPriceInt)
        {

            PlayerPrefs.SetInt("Bus" + PlayerPrefs.GetInt("BusSelected"), 1);

            PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") - busPriceInt);
            currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");

            unLocker();
            Buses.SetActive(true);
        }

        else
        {
            // Buses stay hidden until OnClickInsufficientOK closes this panel.
            insufficientCash.SetActive(true);
        }
    }


    public void OnClickInsufficientOK()
    {
        buttonClick.Play();
        insufficientCash.SetActive(false);
        Buses.SetActive(true);

    }

    public void OnClickBack()
    {
        buttonClick.Play();
        LoadPreviousScene();
    }

    public void OnClickSelect()
    {
        buttonClick.Play();

        Buses.SetActive(false);

        loadingScreen.SetActive(true);

        // An interstitial is shown only when the saved "Ads" value is 0.
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
        }

        LoadNextScene();
    }

    public void OnClickNext()
    {
        buttonClick.Play();
        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(false);

        // The index stays within the children of Buses because buttonsDeactivator hides Next on
        // the last bus.
        PlayerPrefs.SetInt("BusSelected", PlayerPrefs.GetInt("BusSelected") + 1);

        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(true);
        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetComponent<BusRotator>().isRotation = true;

        // Moving forward always leaves a bus behind, so Previous is shown again.
        prevButton.SetActive(true);

        unLocker();
        busPropertiesUpdate();
        buttonsDeactivator();

    }

    public void OnClickPrevious()
    {
        buttonClick.Play();
        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(false);

        PlayerPrefs.SetInt("BusSelected", PlayerPrefs.GetInt("BusSelected") - 1);

        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(true);
        Buses.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetComponent<BusRotator>().isRotation = true;
        nextButton.SetActive(true);
        unLocker();
        busPropertiesUpdate();
        buttonsDeactivator();
    }

    public void busPriceUpdating()
    {
        // Indices 0 to 5 map to prices from 0 up to 1000000. Any other index keeps the previous
        // price and text.
        switch (PlayerPrefs.GetInt("BusSelected"))
        {
            case 0:
                busPriceInt = 0;
                gunPrice.text = busPriceInt.ToString();

                break;
            case 1:

                busPriceInt = 50000;
                gunPrice.text = busPriceInt.ToString();

                break;
            case 2:

                busPriceInt = 150000;
                gunPrice.text = busPriceInt.ToString();

                break;
            case 3:

                busPriceInt = 400000;
                gunPrice.text = busPriceInt.ToString();

                break;
            case 4:

                busPriceInt = 650000;
                gunPrice.text = busPriceInt.ToString();

                break;

            case 5:

                busPriceInt = 1000000;
                gunPrice.text = busPriceInt.ToString();

                break;


        }
    }

    public void busPropertiesUpdate()
    {

        // The price is set first, then the stats, and then gunPropertiesDisplay writes the stats
        // into the three bars.
        busPriceUpdating();

        switch (PlayerPrefs.GetInt("BusSelected"))
        {
            case 0:
                speed = 0.25f;
                braking = 0.7f;
                acceleration = 0.40f;

                break;
            case 1:
                speed = 0.45f;
                braking = 0.6f;
                acceleration = 0.50f;

                break;
            case 2:

                speed = 0.6f;
                braking = 0.5f;
                acceleration = 0.60f;

                break;
            case 3:
                speed = 0.8f;
                braking = 0.4f;
                acceleration = 0.70f;

                break;
            case 4:
                speed = 0.85f;
                braking = 0.5f;
                acceleration = 0.75f;

                break;

            case 5:
                speed = 0.95f;
                braking = 0.7f;
                acceleration = 0.70f;

                break;


        }

        gunPropertiesDisplay();

    }

    public  void buttonsDeactivator()
    {
        // Hides Previous on the first bus and Next on the last one. It never shows either arrow;
        // OnClickNext and OnClickPrevious re-enable the opposite arrow instead.
        if (PlayerPrefs.GetInt("BusSelected") == 0)
        {
             prevButton.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("BusSelected") == Buses.transform.childCount - 1)
        {
            nextButton.SetActive(false);
        }
    }

    public void LoadNextScene()
    {
        // Loads the scene that follows this one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void LoadPreviousScene()
    {
        SimpleSceneFader.ChangeSceneWithFade("LevelSelection");

    }
}
