/*
 * Shows the condition of the part held by one ItemPlace as coloured, localized text, changing only
 * when UpdateStatus is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailInfo : MonoBehaviour
{
    public ItemPlace currentItem;
    public Text itemName;
    public Text itemStatus;

    public Color fixedColor, corruptedColor, notInstalledColor;

    public void UpdateStatus()
    {
        // Exactly one branch applies each call: damaged part, working part, or empty slot, which
        // shows the _ATTACHED key in notInstalledColor.
        if (currentItem.item != null && currentItem.item.isCorrupted)
        {
            itemStatus.color = corruptedColor;
            itemStatus.text = LocalizationManager.Instance.GetLocalText("_DAMAGED");
        }
        else if (currentItem.item != null && !currentItem.item.isCorrupted)
        {
            itemStatus.color = fixedColor;
            itemStatus.text = LocalizationManager.Instance.GetLocalText("_NORMAL");
        }
        else if (currentItem.item == null)
        {
            itemStatus.color = notInstalledColor;
            itemStatus.text = LocalizationManager.Instance.GetLocalText("_ATTACHED");
        }
    }
}
