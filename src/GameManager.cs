/*
 * Drives the start menu. Play hides the start UI, shows banner ads and sets isplay. Update then
 * turns the main camera to a 23-degree pitch and, once it gets there, shows MainPanel and enables
 * Scrolling. In scene 0, Escape either dismisses a showing interstitial ad or opens the exit
 * panel; after Play it reloads scene 0 instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public bool isplay = false;
    public GameObject MainPanel;
    public GameObject startPanel;
    public GameObject ExitPanel;
    public GameObject XmlCanvas;
    public bool exited = false;
    public GameObject exitPanel;
    public GameObject playbtn, backbtn;
    public GameObject bannerAds;
    public static bool isplaybtnclicked=false;
    public static bool exitapp = false;
    public static bool backpressed = false;

    // Use this for initialization
    void Start () {
        // Static fields outlive scene loads, so they are cleared here each time this scene starts.
        isplaybtnclicked = false;
        GameManager.exitapp = false;
        GameManager.backpressed = false;
    }

    public void Play()
    {
        isplaybtnclicked = true;
        XmlCanvas.SetActive(false);
        playbtn.SetActive(false);
        backbtn.SetActive(true);
        bannerAds.SetActive(true);
        bannerAds.GetComponent<BannerAdsScript>().DisplayBannerAds();
        startPanel.SetActive(false);
        isplay = true;

    }
	
	// Update is called once per frame
	void Update () {

        // Applies only in build index 0 and before Play. An interstitial ad on screen takes the
        // Back press first; otherwise exitapp is raised and handled further down in this same
        // frame.
        if (Input.GetKeyDown(KeyCode.Escape) && isplaybtnclicked==false && Application.loadedLevel<1)
        {
            
            if (ButtonIconScript.interstitialAdsShowing == true)
            {
                GameManager.backpressed = true;
                XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
            }
            else
            {
        
                GameManager.exitapp = true;

            }
        }
        else if (isplaybtnclicked==true && Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel < 1)
        {
            SceneManager.LoadScene(0);

        }

        if (exitapp)
        {
            exitapp = false;
            backpressed = false;
            // exited stops the exit panel from being reopened until ExitNo clears it.
            if (exited == false)
            {
                exited = true;
                exitPanel.SetActive(true);
                XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
            }
        }
        if (isplay)
        {
            // The camera turns at most 25 degrees per second, so from a level start the 23-degree
            // tilt takes about 0.92 s.
            Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, Quaternion.Euler(new Vector3(23.0f, 0.0f, 0.0f)), 25f * Time.deltaTime);

            // Finishes within 0.1 degrees instead of waiting for exact equality.
            if (Quaternion.Angle(Camera.main.transform.rotation, Quaternion.Euler(new Vector3(23.0f, 0.0f, 0.0f))) <= 0.1f)
            {
                isplay = false;
                MainPanel.SetActive(true);
                Camera.main.GetComponent<Scrolling>().enabled = true;
            }
        }
    }

    public void OnBackButtonClicked()
    {
        SceneManager.LoadScene(0);
    }

    public void ExitYes()
    {
        Application.Quit();
    }

    public void ExitNo()
    {
        exited = false;
        exitPanel.SetActive(false);
    }
}
