/*
 * Fills the end-of-mission summary. It counts replacement parts now inside the car, car slots that
 * are empty or hold a broken part, and occupied slots whose part is not connected. Each count
 * becomes money, and the sum is added once to the saved "money" balance. SetTexts reads
 * MissionController and ItemPlacesController, so both must be ready first, and it shows the panel
 * last.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour {

    public Text textHeader;
    public Text textPartsReplaced;
    public Text textPartsForgotten;
    public Text textPartsNotFixed;
    public Text textPartsReplacedReward;
    public Text textPartsForgottenReward;
    public Text textPartsNotFixedReward;

    int partsPlaced;        // Сколько деталей установили
    int partsForgotten;     // Сколько деталей забыли заменить
    int partsNotFixed;      // Сколько деталей не зафиксировали

    int rewardPartsPlaced;   // нужно заменить - заменено
    int finePartsForgotten;   // забытые детали
    int finePartsNotFixed;   // Размонтированные детали

    int rewardThisCar;    //это машина всего был выручен
    public Text textThisCarReward;
    public Text textTotalCash;
    bool rewardGiven; // Проверка на получение награды
    public void SetTexts(bool outOfTime)
    {
        if (outOfTime)
        {
            textHeader.text = "Out of time";
        }

        for (int i = 0; i < MissionController.Instance.goodItems.Count; i++)
        {
            // A good item counts as placed when the last place it was put is inside the car.
            if (MissionController.Instance.goodItems[i].myLastPlace.placeType == ItemPlace.PlaceType.insideCar)
                partsPlaced++;
        }
        // The shown total is the mission difficulty with a floor of 1, so difficulty 0 reads as
        // "x/1".
        textPartsReplaced.text = "Parts replaced: " + partsPlaced + "/" + Mathf.Max(MissionController.Instance.difficulty,1);
        rewardPartsPlaced = partsPlaced * 100;   //цена за установку
        MoneyTextVisualize(textPartsReplacedReward, rewardPartsPlaced);

        for (int i = 0; i < ItemPlacesController.Instance.allItemPlaces.Count; i++)
        {
            if (ItemPlacesController.Instance.allItemPlaces[i].placeType == ItemPlace.PlaceType.insideCar)
            {
                // если на этом месте нет детали или она сломана
				if (!ItemPlacesController.Instance.allItemPlaces[i].item || ItemPlacesController.Instance.allItemPlaces[i].item.isCorrupted) {
					partsForgotten++;
				} else if (!ItemPlacesController.Instance.allItemPlaces[i].item.isConnected) {
                    partsNotFixed++;
                }
            }
               
        }
        textPartsForgotten.text = "Parts forgotten: " + partsForgotten;
        finePartsForgotten = -50 * partsForgotten;    //50 долларов - штраф за забытую деталь
        MoneyTextVisualize(textPartsForgottenReward, finePartsForgotten);

        textPartsNotFixed.text = "Not fixated: " + partsNotFixed;
        finePartsNotFixed = -25 * partsNotFixed;    //25 долларов - штраф за нефиксировку детали
        MoneyTextVisualize(textPartsNotFixedReward, finePartsNotFixed);
        
        
        // For example, 3 placed, 1 forgotten and 2 not fixed give 300 - 50 - 50 = 200.
        rewardThisCar =    rewardPartsPlaced + finePartsNotFixed + finePartsForgotten;
        MoneyTextVisualize(textThisCarReward, rewardThisCar);
        
        // rewardGiven stops later calls on this panel from paying again, while the texts are still
        // recomputed.
        if (!rewardGiven) // дать деньги на руки
        {
            int totalCash = PlayerPrefs.GetInt("money"); // Был всего денег

            totalCash += rewardThisCar;  // зарабодано 
            // With the upper bound equal to the value, this only raises a negative balance to 0,
            // so 100 plus -150 saves 0.
            totalCash = Mathf.Clamp(totalCash, 0, totalCash);//если сумма отрицательная, сбросить на 0
            PlayerPrefs.SetInt("money", totalCash);
            textTotalCash.text = totalCash.ToString();
            rewardGiven = true;
        }

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Positive amounts get a plus sign, while zero and negatives print as they are, e.g. -50.
    /// </summary>
    void MoneyTextVisualize(Text txt, int amount)
    {
        if (amount > 0)
        {
            txt.text = "+" + amount;
        }
        if (amount <= 0)
        {
            txt.text = amount.ToString();
        }
    }
}
