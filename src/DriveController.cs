using UnityEngine;
using RVP;
using FIMSpace.Basics;
using UnityEngine.SceneManagement;

public class DriveController : MonoBehaviour
{

    public GameObject[] cars;
    public bool isPause;
    public GameObject pauseWindow;


    void Awake()
    {
        // CarId must index into cars. An unset key gives 0, the first car.
        cars[PlayerPrefs.GetInt("CarId")].SetActive(true);
        SteamworksClient.everDrive = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    public void TogglePause()
    {
        isPause = !isPause;
        pauseWindow.SetActive(isPause);
        // Update still runs at timeScale 0, so Escape can unpause.
        Time.timeScale = isPause ? 0 : 1;
    }

    public void Menu()
    {
        // Time.timeScale survives scene loads; the menu button sits in the pause window.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
