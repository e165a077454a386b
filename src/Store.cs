using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {


    public AudioSource buttonClick;
    public Text currentCash;

	// Use this for initialization
	void Start () {

        // Reset in case the previous scene left the game paused.
        Time.timeScale = 1f;
        
	}
	
	// Update is called once per frame
	void Update () {

        // Refreshed every frame so the balance stays current while this screen is open.
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");
	}

    public void onClick60000()
    {

        buttonClick.Play();
        AddCoinsWhenPaid(60000);
    }

    public void onClick150000()
    {

        buttonClick.Play();
        AddCoinsWhenPaid(150000);
    }

    public void onClick350000()
    {

        buttonClick.Play();
        AddCoinsWhenPaid(350000);
    }

    /// <summary>
    /// Asks billing for the coin pack and adds its coins only when it was paid.
    /// </summary>
    void AddCoinsWhenPaid(int coins)
    {
        if (Billing.Purchase("coins" + coins))
        {
            PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + coins);
        }
    }

    /// <summary>
    /// Returns to the build index that VehicleSelection.OnClickStore stored before opening this
    /// screen.
    /// </summary>
    public void onClickBack()
    {
        buttonClick.Play();
        SceneManager.LoadScene(GameConstantLocal.storeScene);
    }


}
