/*
 * Runs the bus's stop events when it drives into tagged trigger zones for passenger pick-up,
 * passenger drop-off or gas filling. Entering a zone shows a progress bar. Once the enter count
 * reaches 2, a self-restarting coroutine fills that bar. When the bar is full, a faded cut-scene
 * plays with camera switches, the door animation and passenger movement, and then progress is
 * reported to the objectives script. Leaving a zone stops all coroutines on this object, so the
 * fill halts where it is. Shared state lives in GameConstantLocal statics and in the GamePlay
 * object found at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using UnityEngine.UI;

public class BusColliderController : MonoBehaviour {

    /// <summary>
    /// Counts the stop triggers currently entered, kept between 0 and 2 by guarded increments and
    /// decrements. The fill starts only on the enter that brings it to 2, and each finished
    /// sequence resets it to 0.
    /// </summary>
    private int busEnter;
    public GameObject Bus;
    public Animator doorAnim;
    public Camera busDoorCam;
    public Camera busPassengersViewCam;
    public PathManager waypoint;
    private GameObject busStopBar;
    private GameObject gasFillingBar;
    private GamePlay gamePlayScript;
    private DefaultScreenFader screenFader;
    private GameObject passengerPickMain;
    /// <summary>
    /// Gate for the satisfaction penalty: cleared when a penalty is taken and set again two seconds
    /// later, so at most one 5-point loss happens per two seconds.
    /// </summary>
    public bool checker;
    private TargetObjectives targetObjectiveScript;
    public GameObject canvas;

	// Use this for initialization
	void Start () {

        // The bars and the fader come from GamePlay, so Start must run before any trigger. Both
        // bars start hidden.
        gamePlayScript = FindObjectOfType<GamePlay>();
        screenFader = gamePlayScript.screenFader;
        gasFillingBar = gamePlayScript.gasFillingBar;
        busStopBar = gamePlayScript.busStopBar;
        busStopBar.SetActive(false);
        gasFillingBar.SetActive(false);
        targetObjectiveScript = gamePlayScript.targetObjectiveScript;

        checker = true;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("PassengersPick")) 
        {
            if(busEnter<2) busEnter++;

            busStopBar.SetActive(true);
            if (busEnter==2)
            {
                // The stop root is two levels above the trigger. The sequences use its children by
                // index: child 0 holds the PassengersAi walkers, child 1 a camera used on
                // drop-off, and child 2 an object hidden on arrival.
                passengerPickMain = col.transform.parent.parent.gameObject;
                // A 0.00001 s wait still yields at least one frame, so each step adds 0.01 per
                // frame and an empty bar fills in about 100 frames.
                StartCoroutine(PassengersPickBarWaiter(0.00001f));
            }
        }
        if (col.CompareTag("PassengersDrop"))
        {
            if (busEnter < 2) busEnter++;
            busStopBar.SetActive(true);
            if (busEnter==2)
            {
                passengerPickMain = col.transform.parent.parent.gameObject;
                StartCoroutine(PassengersDropBarWaiter(0.00001f));
            }
        }

        if(col.CompareTag("FillGas"))
        {
            if (busEnter < 2) busEnter++;

            gasFillingBar.SetActive(true);
            if (busEnter==2)
            {
                passengerPickMain = col.transform.parent.parent.gameObject;
                StartCoroutine(GasFillBarWaiter(0.00001f));
            }
        }

        // Any tagged trigger counts here, the stop zones included, so driving into a stop also
        // costs satisfaction while checking is on.
        if (col.tag != "Untagged" && checker && GameConstantLocal.passengerSatisfactionCheck)
        {
            checker = false;
            if (GameConstantLocal.passengersSatisfactionInt > 0)
            {
                GameConstantLocal.passengersSatisfactionInt -= 5;

            }

            // Runs on GamePlay, so the StopAllCoroutines of a trigger exit can't leave checker false.
            gamePlayScript.StartCoroutine(checkerWaiter(2f));
        }

      
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("PassengersPick"))
        {
            if (busEnter > 0) busEnter--;
            // Leaving any stop trigger stops every coroutine on this object, which cancels the fill
            // loop; checkerWaiter runs on GamePlay and goes on.
            StopAllCoroutines();
            // Undoes the kinematic freeze in case the sequence was cut short. The bar's fill
            // amount is not reset, so re-entering resumes from the same level.
            Bus.GetComponent<Rigidbody>().isKinematic = false;
        }

        if (col.CompareTag("PassengersDrop"))
        {
            if (busEnter > 0) busEnter--;
            StopAllCoroutines();
            Bus.GetComponent<Rigidbody>().isKinematic = false;
        }

        if (col.CompareTag("FillGas"))
        {
            if (busEnter > 0) busEnter--;
            StopAllCoroutines();
            Bus.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    IEnumerator PassengersPickBarWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        // Each pass adds one step and starts a fresh copy of this coroutine instead of looping, so
        // StopAllCoroutines on exit ends the chain at whichever copy is waiting.
        if (busStopBar.GetComponent<Image>().fillAmount < 1)
        {
            busStopBar.GetComponent<Image>().fillAmount = busStopBar.GetComponent<Image>().fillAmount + 0.01f;
            StartCoroutine(PassengersPickBarWaiter(w));

        }
        else
        {
            screenFader.myScreenFadeerFunction();
            // Kinematic mode takes the bus out of physics forces for the length of the cut-scene.
            Bus.GetComponent<Rigidbody>().isKinematic = true;
            yield return new WaitForSeconds(1.2f);
            // Hides canvas children 0 to 10 inclusive, eleven HUD items, which are shown again at
            // the end.
            for(int i=0; i<=10; i++)
            {
                canvas.transform.GetChild(i).gameObject.SetActive(false);

            }
            passengerPickMain.transform.GetChild(2).gameObject.SetActive(false);
            busStopBar.SetActive(false);
            busDoorCam.enabled = true;
            yield return new WaitForSeconds(1.2f);
            doorAnim.SetBool("DoorOpen", true);
            yield return new WaitForSeconds(1.5f);
            screenFader.myScreenFadeerFunction();
            yield return new WaitForSeconds(1.2f);
            busDoorCam.enabled = false;
            // From here on, entering tagged triggers can reduce satisfaction.
            GameConstantLocal.passengerSatisfactionCheck = true;
            busPassengersViewCam.enabled = true;
            for(int i =0; i<passengerPickMain.transform.GetChild(0).childCount; i++)
            {
                // Each walker is given this controller's waypoint path before StartMove, so they
                // follow it.
                passengerPickMain.transform.GetChild(0).GetChild(i).GetComponent<splineMove>().pathContainer = waypoint;
                passengerPickMain.transform.GetChild(0).GetChild(i).GetComponent<PassengersAi>().anim.SetBool("Walk", true);
                passengerPickMain.transform.GetChild(0).GetChild(i).GetComponent<splineMove>().StartMove();

            }
            // Reset before the final wait so the next stop needs two fresh enters.
            busStopBar.GetComponent<Image>().fillAmount = 0;
            busEnter = 0;
            yield return new WaitForSeconds(3f);
            screenFader.myScreenFadeerFunction();
            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i <= 10; i++)
            {
                canvas.transform.GetChild(i).gameObject.SetActive(true);

            }
            busPassengersViewCam.enabled = false;
            targetObjectiveScript.updateCount();
            doorAnim.SetBool("DoorOpen", false);
            Bus.GetComponent<Rigidbody>().isKinematic = false;
            passengerPickMain.transform.GetChild(0).gameObject.SetActive(false);


        }

    }


    IEnumerator PassengersDropBarWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        if (busStopBar.GetComponent<Image>().fillAmount < 1)
        {
            busStopBar.GetComponent<Image>().fillAmount = busStopBar.GetComponent<Image>().fillAmount + 0.01f;
            StartCoroutine(PassengersDropBarWaiter(w));

        }
        else
        {
            screenFader.myScreenFadeerFunction();
            Bus.GetComponent<Rigidbody>().isKinematic = true;
            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i <= 10; i++)
            {
                canvas.transform.GetChild(i).gameObject.SetActive(false);

            }
            passengerPickMain.transform.GetChild(2).gameObject.SetActive(false);
            busStopBar.SetActive(false);
            busDoorCam.enabled = true;
            yield return new WaitForSeconds(1.2f);
            doorAnim.SetBool("DoorOpen", true);
            yield return new WaitForSeconds(1.5f);

            screenFader.myScreenFadeerFunction();
            yield return new WaitForSeconds(1.2f);
     
            // Drop-off reactivates the stop's walker group and each walker, then moves them along
            // the path they already hold, whereas pick-up assigns the waypoint path.
            passengerPickMain.transform.GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < passengerPickMain.transform.GetChild(0).childCount; i++)
            {
                passengerPickMain.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
                passengerPickMain.transform.GetChild(0).GetChild(i).GetComponent<PassengersAi>().anim.SetTrigger("Walk");
                passengerPickMain.transform.GetChild(0).GetChild(i).GetComponent<splineMove>().StartMove();
            }

            yield return new WaitForSeconds(0.1f);
            busDoorCam.enabled = false;
            // The view after drop-off comes from the stop's own camera at child 1, not from the
            // bus passenger camera.
            passengerPickMain.transform.GetChild(1).GetComponent<Camera>().enabled = true;

            busStopBar.GetComponent<Image>().fillAmount = 0;
            busEnter = 0;
            yield return new WaitForSeconds(3f);
            screenFader.myScreenFadeerFunction();
            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i <= 10; i++)
            {
                canvas.transform.GetChild(i).gameObject.SetActive(true);

            }
            passengerPickMain.transform.GetChild(1).GetComponent<Camera>().enabled = false;
            targetObjectiveScript.updateCount();
            Bus.GetComponent<Rigidbody>().isKinematic = false;
            doorAnim.SetBool("DoorOpen", false);


            passengerPickMain.transform.GetChild(0).gameObject.SetActive(false);

        }

    }

    IEnumerator GasFillBarWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        if (gasFillingBar.GetComponent<Image>().fillAmount < 1)
        {
            gasFillingBar.GetComponent<Image>().fillAmount = gasFillingBar.GetComponent<Image>().fillAmount + 0.01f;
            StartCoroutine(GasFillBarWaiter(w));

        }
        else
        {
            screenFader.myScreenFadeerFunction();
            Bus.GetComponent<Rigidbody>().isKinematic = true;
            yield return new WaitForSeconds(1.2f);

            gasFillingBar.SetActive(false);
            gasFillingBar.GetComponent<Image>().fillAmount = 0;

            busEnter = 0;
            targetObjectiveScript.updateCount();
            Bus.GetComponent<Rigidbody>().isKinematic = false;
            // Deactivates the whole gas stop, so its trigger cannot start another fill.
            passengerPickMain.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-arms the satisfaction penalty after w seconds.
    /// </summary>
    IEnumerator checkerWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        checker = true;
    }
}
