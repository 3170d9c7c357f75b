/*
 * Counts down a time limit chosen by difficulty and shows it as minutes and seconds. At zero it
 * ends the game through GameController.Win(true) and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerManager : MonoBehaviour
{
    private static TimerManager _instance;
    public GameObject timerGo;
    public Text timerText;
    public float timer;
    private int timerInt;
    private int timerIntTemp;
    /// <summary>
    /// Seconds per difficulty index, so difficulty must be 0 to 3. Index 0 means no limit:
    /// SetTimer(0) hides the timer and disables Update.
    /// </summary>
    public float[] timers = { 0, 180, 240, 300 };

    public static TimerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TimerManager>();
            }
            return _instance;
        }
    }
    public void SetTimer(int difficulty)
    {
        timerGo.SetActive(difficulty > 0);
        timer = timers[difficulty];
        enabled = difficulty > 0;
    }
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            GameController.Instance.Win(true);
            enabled = false;
        }

        timerIntTemp = (int)timer;
        // Text is rebuilt only when the truncated whole second changes, so 125.7 and 125.2 both
        // show 02:05.
        if (timerInt != timerIntTemp)
        {
            timerInt = timerIntTemp;
            timerText.text = string.Format("{0:00}:{1:00}", (timerInt / 60) % 60, timerInt % 60);
            
        }

    }

}
