/*
 * Holds the garage's info console. It finds a single instance lazily and caches it, and appends
 * one localized line per part, naming the parts that occupy the places blocking it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConsoleController : MonoBehaviour
{
    static ConsoleController _instance;

    public static ConsoleController Instance
    {
        get
        {
            if (_instance == null)
            {
                // The search runs again on each access until an instance exists.
                _instance = FindObjectOfType<ConsoleController>();
            }

            return _instance;
        }
    }

    public Text consoleHoverText;
    public Text consoleText;

    /// <summary>
    /// Appends a line with the part's name and, if any blocking place is occupied, the names of
    /// the blocking parts.
    /// </summary>
    public void AddText(Item item, ItemPlace[] blockers)
    {
        string line = LocalizationManager.Instance.GetLocalText(item.itemName);

        List<string> blockerNames = new List<string>();
        for (int i = 0; i < blockers.Length; i++)
        {
            if (blockers[i].item != null)
            {
                blockerNames.Add(LocalizationManager.Instance.GetLocalText(blockers[i].item.itemName));
            }
        }

        if (blockerNames.Count > 0)
        {
            line += ": " + string.Join(", ", blockerNames);
        }

        // A newline is added before each line, so the text gains one line per call.
        consoleText.text += "\n" + line;
    }
}
