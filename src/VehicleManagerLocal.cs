/*
 * Drives the player's bus from on-screen controls and ends the level. The GameObject's children
 * are the buses; the one at index PlayerPrefs "BusSelected" is activated, handed to the camera and
 * used for every input call, light lookup and engine sound. Static GameConstantLocal fields carry
 * the shared state: Race marks forward (1) or reverse (-1), and LevelCleared or timesup lead
 * Update to set isEnd. It then loads the "Game Over" scene after 2 s, first raising the saved
 * level progress on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleManagerLocal : MonoBehaviour {


    public GameObject startEngineAnim;
    public AudioSource engineStartSound;
    public GameObject gear;
    public GameObject EngineImage;
    /// <summary>
    /// This stays false until the engine button is pressed. While it is false, pressing throttle
    /// only shows the start-engine prompt.
    /// </summary>
    private bool engineStart;

    public GameObject eddyCam;

    private GameObject headLights;
    private bool headLightsStatus;

    private GameObject brakeLights;
    private GameObject reverseLights;

    public GameObject turnLeftIndicatorLights;
    private bool turnLeftIndicatorLightsStatus;
    private Coroutine turnLeftIndicatorBlink;

    public GameObject turnRightIndicatorLights;
    private bool turnRightIndicatorLightsStatus;
    private Coroutine turnRightIndicatorBlink;

    public AudioSource indicator;

    private int totalPositions;
    private int[] positionsRandomIndex;


    void Awake()
    {



    }

    // Use this for initialization
    void Start ()
    {

        // These static flags are reset on every level start so that values left by the previous
        // level do not carry over. For example, an isEnd left true would keep the timer frozen.
        GameConstantLocal.raceDown = false;
        GameConstantLocal.timesup = false;
        GameConstantLocal.LevelCleared = false;
        GameConstantLocal.isEnd = false;
        engineStart = false;

        // The start-engine prompt appears at once only on level 1. On later levels it appears when
        // throttle is pressed with the engine off.
        if (GameConstantLocal.LevelId == 1)
        {
            startEngineAnim.SetActive(true);
        }


        GameConstantLocal.Race = 1;


        // Each bus holds its lights at fixed child positions: 6 is the headlights, 7 the brake
        // lights, 8 the reverse lights, and 9 a holder whose children 0 and 1 are the left and
        // right indicators.
        headLights = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetChild(6).gameObject;

        brakeLights = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetChild(7).gameObject;
        reverseLights = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetChild(8).gameObject;

        turnLeftIndicatorLights = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetChild(9).GetChild(0).gameObject;
        turnRightIndicatorLights = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).GetChild(9).GetChild(1).gameObject;


        gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected")).gameObject.SetActive(true);

        // The follow camera is pointed at the selected bus, so one scene serves every bus.
        eddyCam.GetComponent<EVP.VehicleCameraController>().target = gameObject.transform.GetChild(PlayerPrefs.GetInt("BusSelected"));
        
        
    }

    /// <summary>
    /// Ends the level once, 2 s after it is cleared or its time is up; isEnd freezes the timer.
    /// </summary>
    void Update()
    {
        if (!GameConstantLocal.isEnd && (GameConstantLocal.LevelCleared || GameConstantLocal.timesup))
        {
            GameConstantLocal.isEnd = true;
            // If both flags become set on the same frame, LevelCleared wins and the success path
            // runs.
            StartCoroutine(GameConstantLocal.LevelCleared ? successful(2f) : failed(2f));
        }
    }

    public void onBrakeUp()
    {
        brakeLights.SetActive(false);
        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onBrakeUp();

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleController>().maxBrakeForce = 800;
    }

    /// <summary>
    /// Holding the brake shows the brake lights and raises maxBrakeForce to 300000. onBrakeUp hides
    /// the lights and restores the force to 800.
    /// </summary>
    public void onBrakeDown()
    {

        brakeLights.SetActive(true);
        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleController>().maxBrakeForce = 300000;
        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onBrakeDown();
    }


    public void onRaceDown()
    {
        // Throttle acts only while the engine runs; otherwise it just shows the prompt to start
        // it.
        if (engineStart)
        {

            GameConstantLocal.raceDown = true;
            if (GameConstantLocal.Race == 1)
            {

                // Brake input is released before driving. Race then decides whether forward or
                // reverse input is pressed.
                transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onBrakeUp();
                ForwardDown();
            }
            else if (GameConstantLocal.Race == -1)
            {

                transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onBrakeUp();
                onReversDown();
            }
        }
        else
        {
            startEngineAnim.SetActive(true);
        }
    }

    public void onRaceUp()
    {

        // Releasing throttle presses the brake input and releases both directions, whichever gear
        // was active, so the bus brakes on release.
        GameConstantLocal.raceDown = false;

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onBrakeDown();

        onReverseup();
        ForwardUp();

    }


    /// <summary>
    /// Toggles the gear. Going from forward (1) to reverse (-1) shows the reverse lights and gear
    /// icon child 1; going back shows icon child 0 and sets the animator's GearUp to true. Only
    /// Race changes here, so any drive input already held keeps its direction until throttle is
    /// pressed again.
    /// </summary>
    public void Motion()
    {
        if (GameConstantLocal.Race == 1)
        {
            GameConstantLocal.Race = -1;

            reverseLights.SetActive(true);

            gear.transform.GetChild(1).gameObject.SetActive(true);
            gear.transform.GetChild(0).gameObject.SetActive(false);
            gear.GetComponent<Animator>().SetBool("GearUp", false);

        }
        else
        {
            GameConstantLocal.Race = 1;

            reverseLights.SetActive(false);

            gear.transform.GetChild(0).gameObject.SetActive(true);
            gear.transform.GetChild(1).gameObject.SetActive(false);
            gear.GetComponent<Animator>().SetBool("GearUp", true);

        }
    }


    /// <summary>
    /// These start the matching coroutine with no wait; the vehicle input call happens inside the
    /// coroutine.
    /// </summary>
    public void ForwardUp()
    {
        StartCoroutine(FwdUp(0f));
    }
    public void ForwardDown()
    {
        StartCoroutine(FwdDown(0f));
    }

    public void onReversDown()
    {
        StartCoroutine(RvrseDown(0f));
    }
    public void onReverseup()
    {
        StartCoroutine(RvrsUup(0f));
    }

    IEnumerator RvrseDown(float wait)
    {
        yield return new WaitForSeconds(wait);

        

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onReverseDown();
    }
    IEnumerator FwdUp(float wait)
    {
        yield return new WaitForSeconds(wait);
        

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onForwardUp();
    }
    IEnumerator FwdDown (float wait)
    {
        yield return new WaitForSeconds(wait);
        

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onForwardDown();
    }
    IEnumerator RvrsUup(float wait)
    {
        yield return new WaitForSeconds(wait);

        

        transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleStandardInput>().onReverseup();
    }


    public void SelectLevel()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// This is used after both success and failure, and it loads the "Game Over" scene through the
    /// fader.
    /// </summary>
    public void LoadNextScene()
    {
        

        SimpleSceneFader.ChangeSceneWithFade("Game Over");
    }

    public void LoadCurrentScene()
    {
        // Restarts the level by reloading the active scene by its build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }



    IEnumerator failed(float w)
    {
        yield return new WaitForSeconds(w);
        

        if (PlayerPrefs.GetInt("Ads") == 0)
        {

        }

        LoadNextScene();
    }

    IEnumerator successful(float w)
    {
        yield return new WaitForSeconds(w);

        if (GameConstantLocal.gameMode == "NormalMode")
        {

            // Progress rises only when the finished level is the highest unlocked one. With
            // NormalLevel 4, clearing LevelId 5 stores 5, while replaying LevelId 3 changes
            // nothing.
            if (PlayerPrefs.GetInt("NormalLevel") == GameConstantLocal.LevelId - 1)
            {

                PlayerPrefs.SetInt("NormalLevel", PlayerPrefs.GetInt("NormalLevel") + 1);
            }
        }

        else if (GameConstantLocal.gameMode == "AdventureMode")
        {
            // AdventureLevel is compared against LevelId - 25. With AdventureLevel 2, clearing
            // LevelId 27 stores 3.
            if (PlayerPrefs.GetInt("AdventureLevel") == GameConstantLocal.LevelId - 25)
            {

                PlayerPrefs.SetInt("AdventureLevel", PlayerPrefs.GetInt("AdventureLevel") + 1);
            }
        }

        if (PlayerPrefs.GetInt("Ads") == 0)
        {

        }

        LoadNextScene();
    }

    /// <summary>
    /// The headlights are flipped using their own flag, which starts false because nothing else
    /// sets it.
    /// </summary>
    public void onClickHeadLights()
    {
        if(!headLightsStatus)
        {
            headLights.SetActive(true);
            headLightsStatus = true;
        }
        else
        {
            headLights.SetActive(false);
            headLightsStatus = false;
        }

    }

    public void onClickTurnLeftIndicator()
    {
        indicator.Play();
        // Switching on one indicator turns the other one off. Clearing the other side's flag ends
        // its blink chain at that chain's next tick.
        turnRightIndicatorLights.SetActive(false);
        turnRightIndicatorLightsStatus = false;
        if (!turnLeftIndicatorLightsStatus)
        {
            
            turnLeftIndicatorLights.SetActive(true);
            turnLeftIndicatorLightsStatus = true;
            
            // First blink toggle after 1 s, then every 0.8 s; a chain still pending from an earlier
            // press is stopped, so only one blinks.
            if (turnLeftIndicatorBlink != null) StopCoroutine(turnLeftIndicatorBlink);
            turnLeftIndicatorBlink = StartCoroutine(TurnLeftIndicator(1f));

        }
        else
        {
            // A second press turns the indicator off. The pending blink step then sees the cleared
            // flag and ends without touching the light.
            turnLeftIndicatorLights.SetActive(false);
            turnLeftIndicatorLightsStatus = false;
            
        }

    }

    public void onClickTurnRightIndicator()
    {
        indicator.Play();
        turnLeftIndicatorLights.SetActive(false);
        turnLeftIndicatorLightsStatus = false;
        if (!turnRightIndicatorLightsStatus)
        {
            
            turnRightIndicatorLights.SetActive(true);
            turnRightIndicatorLightsStatus = true;
           
            if (turnRightIndicatorBlink != null) StopCoroutine(turnRightIndicatorBlink);
            turnRightIndicatorBlink = StartCoroutine(TurnRightIndicator(1f));

        }
        else
        {
            turnRightIndicatorLights.SetActive(false);
            turnRightIndicatorLightsStatus = false;
            
        }

    }

    IEnumerator TurnLeftIndicator(float w)
    {
        yield return new WaitForSeconds(w);

        // The blink chain stops at its next tick once the status flag is cleared.
        if (turnLeftIndicatorLightsStatus)
        {
            indicator.Play();
            if (turnLeftIndicatorLights.gameObject.activeSelf)
            {
                turnLeftIndicatorLights.SetActive(false);
                // Each step starts the next one and stores its handle, so the StopCoroutine in the
                // click handler always reaches the step that is currently waiting.
                turnLeftIndicatorBlink = StartCoroutine(TurnLeftIndicator(0.8f));

            }
            else
            {
                turnLeftIndicatorLights.SetActive(true);
                turnLeftIndicatorBlink = StartCoroutine(TurnLeftIndicator(0.8f));

            }
        }

    }

    IEnumerator TurnRightIndicator(float w)
    {
        yield return new WaitForSeconds(w);

        // This works like the left side. A cleared flag ends the chain; otherwise the light
        // toggles with a click sound and the next toggle is scheduled 0.8 s later.
        if (turnRightIndicatorLightsStatus)
        {
            indicator.Play();
            if (turnRightIndicatorLights.activeSelf)
            {
                turnRightIndicatorLights.SetActive(false);
                turnRightIndicatorBlink = StartCoroutine(TurnRightIndicator(0.8f));

            }
            else
            {
                turnRightIndicatorLights.SetActive(true);
                turnRightIndicatorBlink = StartCoroutine(TurnRightIndicator(0.8f));

            }
        }

    }

    /// <summary>
    /// Toggles the engine. Starting it hides the prompt, plays the start sound, shows the engine
    /// icon and enables the bus's VehicleAudio with its engine sound; stopping it undoes these. The
    /// engineStart value set here is what onRaceDown checks.
    /// </summary>
    public void onClickEngineStartStop()
    {

        if(engineStart)
        {
            engineStart = false;
            EngineImage.SetActive(false);
            engineStartSound.Stop();

            transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleAudio>().enabled = false;
            transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleAudio>().StopEngineSound();
        }
        else
        {
            engineStart = true;
            startEngineAnim.SetActive(false);
            engineStartSound.Play();
            EngineImage.SetActive(true);

            transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleAudio>().enabled = true;
            transform.GetChild(PlayerPrefs.GetInt("BusSelected")).transform.GetComponent<EVP.VehicleAudio>().PlayEngineSound();
        }


    }
}
