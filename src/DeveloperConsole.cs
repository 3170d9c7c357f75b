/*
 * Runs an in-game console toggled by the backquote key and keeps one copy alive across scenes.
 * Submitted lines go through SendConsoleText, which stores them for recall with the up arrow,
 * echoes them and matches exact command strings that repair damaged car parts, add 5000 money or
 * wipe all saved preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class DeveloperConsole : MonoBehaviour
{

    public GameObject console;
    public bool isConsole;
    public Text consoleText;
    public InputField inputField;
    public int id;

    public List<string> previousInput = new List<string>();

    void Start()
    {
        // The first instance keeps its parent alive across scene loads, so a copy created when a
        // scene reloads removes itself here.
        if (FindObjectsOfType<DeveloperConsole>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            isConsole = !isConsole;
            console.SetActive(isConsole);

            if (isConsole)
            {
                inputField.Select();
            }
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) && isConsole && inputField.isFocused && previousInput.Count > 0)
        {
            // id counts steps back from the newest entry: with three entries, presses show indices
            // 2, 1 and 0, then id wraps to 0 and recall restarts at the newest.
            inputField.text = previousInput[previousInput.Count - 1 - id];
            id++;
            if (id >= previousInput.Count)
            {
                id = 0;
            }

            inputField.ActivateInputField();
        }
    }

    public void SendConsoleText(string inp)
    {
        // Resetting id makes the next up-arrow press start from this newest entry.
        id = 0;
        previousInput.Add(inp);
        consoleText.text += "\n" + inp;
        Debug.Log(inp); 

        if (inp.Equals("/danon"))
        {
            if (MissionController.Instance != null)
            {
                var setOfDamagedItem = MissionController.Instance.carPlases.GetComponentsInChildren<ItemPlace>().Where(x => x.item != null && x.item.isCorrupted).ToArray();

                foreach (var item in setOfDamagedItem)
                {
                    Debug.Log(item.item.itemName); 
                    item.item.isCorrupted = false;
                }
                consoleText.text += " [ON]"; 
            }
            else
            {           
                consoleText.text += " [WRONG SCENE]";
            }
        }

        if (inp.Equals("/givememymoney"))
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 5000);
            consoleText.text += " [ON]";

        }
        if (inp.Equals("/clearpisos"))
        {
            PlayerPrefs.DeleteAll();
            consoleText.text += " [ON]";

        }

        inputField.text = string.Empty;
        inputField.ActivateInputField();
    }

}
