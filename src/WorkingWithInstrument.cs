/*
 * Shows a progress bar while an instrument works on a part. StartWorking sets the icon, a
 * localized releasing or fixating text and a long sound lasting the instrument's work time. Update
 * then fills the bar until that time has passed, hides it and reports completion to
 * GameController. The instance is looked up in the scene on first access.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkingWithInstrument : MonoBehaviour
{

    private static WorkingWithInstrument _instance;
    public GameObject barGo;
    public Image progressBar;
    public Image instrumentIcon;
    public Text progressText;
    bool isWorking;
    float workTimer;
    float workTimerMax;


    public static WorkingWithInstrument Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WorkingWithInstrument>();
            }
            return _instance;
        }
    }
    public void StartWorking(Instrument instrument, bool releasing)
    {
        isWorking = true;
        workTimerMax = instrument.workTime;
        workTimer = 0;
        instrumentIcon.sprite = instrument.characteristic.icon;
        if (releasing)
            progressText.text = LocalizationManager.Instance.GetLocalText(instrument.textReleasing);
        else
            progressText.text = LocalizationManager.Instance.GetLocalText(instrument.textFixating);
        SoundsManager.Instance.PlayLongSound(instrument.soundsWork, instrument.workTime);
        barGo.SetActive(true);
    }

    void Update()
    {
        if (isWorking)
        {
            workTimer += Time.deltaTime;
            // Elapsed time over total time, so 1.5 of 3 seconds fills half the bar.
            progressBar.fillAmount = workTimer / workTimerMax;
            // Completion comes on the first frame past the limit, and clearing isWorking makes
            // sure it is reported only once.
            if (workTimer > workTimerMax)
            {
                isWorking = false;
                barGo.SetActive(false);
                GameController.Instance.CompleteWorkWithInstrument(); // когда инструмент закончил свою работу
            }
        }


    }

}
