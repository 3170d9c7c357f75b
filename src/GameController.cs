/*
 * Runs the mouse interaction for picking up, dragging and dropping car parts and tools, plus
 * pause, restart and quit. Each frame Update refreshes the hover text and cursor, then on a press
 * runs FindGrabbed to choose the target and PickUpItem to take it. While the button is held,
 * ManageItemInHands moves the part after the pointer and asks ItemPlacesController for the nearest
 * drop slot. On release, ReleaseItemInHands either starts a tool job or drops the part into that
 * slot. closestItem, itemInHands, hoodTapped and instrumentInHands carry state between these
 * steps, and mouse handling stays off until CompleteWorkWithInstrument ends a tool job.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled the first time Instance is read.
    /// </summary>
    static GameController _instance;

    Camera cam;
    GameObject grabbedDetail;
    /// <summary>
    /// Squared camera distance of the best candidate in FindGrabbed; reset to a large value on each
    /// call so the first candidate always wins.
    /// </summary>
    float dist;
    public LayerMask detailsOnly;
    public LayerMask raycastPlaneOnly;

    /// <summary>
    /// Target chosen by the last FindGrabbed, or null when nothing eligible was hit.
    /// ReleaseItemInHands and CompleteWorkWithInstrument act on it after the drag.
    /// </summary>
    public Item closestItem;
    Item closestItemTemp;

    public Transform planeForItemsInHands;
    /// <summary>
    /// Non-null only while a part or tool is held. A tool stays here during a tool job until
    /// CompleteWorkWithInstrument releases it.
    /// </summary>
    Item itemInHands;
    /// <summary>
    /// True only when the held object's exact runtime type is Instrument, because PickUpItem
    /// compares with GetType rather than a type test.
    /// </summary>
    bool instrumentInHands;
    bool hoodTapped;
    /// <summary>
    /// Part currently tinted under a held tool, kept so its aura can be removed once the pointer
    /// leaves it.
    /// </summary>
    Item itemUnderInstrument;
    float adsCooldown = 150;

    /// <summary>
    /// While true, Update skips all mouse input and only bobs the held tool.
    /// </summary>
    bool isWorkingWithInstrument;

    public itemSpecial hood;

    public GameObject wrongInstrumentWarning;
    public GameObject pointer;


    [Header("Panels")]
    public WinPanel winPanel;

    public GameObject areYouSureFinishPanel;

    public LayerMask ignoring;


    public GameObject pauseWindow;
    public GameObject gameWindow;
    public bool isPaused;

    /// <summary>
    /// One object per car model; Awake shows the one indexed by the saved "CarId". An index outside
    /// the array throws.
    /// </summary>
    public GameObject[] carsObj;

    private void Awake()
    {
        carsObj[PlayerPrefs.GetInt("CarId", 0)].SetActive(true);
    }

    /// <summary>
    /// Searches the scene once and reuses the result. It stays null if no GameController exists.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
            }

            return _instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Seeds the drag target with the hand-plane position. The camera is cached here for all
        // later ray casts.
        targetPosition = planeForItemsInHands.position;
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape toggles between the pause and game windows.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                BTN_Resume();
            }
            else
            {
                BTN_Pause();
            }
        }

        CheckHover();

        if (!isWorkingWithInstrument)
        {
            // Clicks over UI elements are ignored so pressing a button never grabs a part.
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                // FindGrabbed must come first because it sets closestItem and hoodTapped for
                // PickUpItem.
                FindGrabbed();

                PickUpItem();
            }
            // Runs every frame the button stays down, so the held part keeps following the
            // pointer.
            if (Input.GetMouseButton(0) && itemInHands)
            {
                ManageItemInHands();
            }


            if (Input.GetMouseButtonUp(0) && itemInHands)
            {
                ReleaseItemInHands();
            }
        }
        else if (isWorkingWithInstrument)
        {
            // Adds a vertical speed of 0.2 × sin(5t) each frame. The part bobs by about ±0.04
            // units (0.2 / 5) while the tool job runs.
            itemInHands.transform.position += Vector3.up * Mathf.Sin(Time.time * 5) * Time.deltaTime * 0.2f;
        }
    }

    /// <summary>
    /// Casts only against detail layers. It shows the localized name of the hit part, or "none"
    /// when nothing is hit, and switches the cursor to match.
    /// </summary>
    void CheckHover()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        Item item = null;


        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1000, detailsOnly))
        {
            item = hit.transform.GetComponent<Item>();
            if (item != null)
            {
                ConsoleController.Instance.consoleHoverText.text = LocalizationManager.Instance.GetLocalText("_HOVER") + ": " + LocalizationManager.Instance.GetLocalText(item.itemName) + ";";
            }
            else
            {
                if(hit.transform.GetComponent<Instrument>() != null)
                {
                    ConsoleController.Instance.consoleHoverText.text = LocalizationManager.Instance.GetLocalText("_HOVER") + ": " + LocalizationManager.Instance.GetLocalText(hit.transform.GetComponent<Instrument>().instrumentType.ToString());
                }
                else
                {
                    ConsoleController.Instance.consoleHoverText.text = LocalizationManager.Instance.GetLocalText("_HOVER") + ":" + LocalizationManager.Instance.GetLocalText("_NONE");
                }
            }

            // The click cursor appears for any detail-layer hit, even one with no part component.
            CursorController.Instance.ChangeCursor(CursorController.CursorType.Click);
        }
        else
        {
            CursorController.Instance.ChangeCursor(CursorController.CursorType.Default);
            ConsoleController.Instance.consoleHoverText.text = LocalizationManager.Instance.GetLocalText("_HOVER") + ":" + LocalizationManager.Instance.GetLocalText("_NONE");
        }
    }

    /// <summary>
    /// The first hit on a detail or plane layer becomes closestItem. When that hit is the held part
    /// itself, the method looks through all hits for the nearest other part. It then blocks parts
    /// inside the car while the hood is closed.
    /// </summary>
    void FindGrabbed()
    {
        dist = 999999;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        closestItem = null;

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1000, detailsOnly | raycastPlaneOnly))
        {
            closestItem = hit.transform.GetComponent<Item>();

            // The held part hangs under the pointer and would block the ray, so the method looks
            // past it.
            if (closestItem == itemInHands)
            {
                RaycastHit[] hits = Physics.RaycastAll(ray, 10000, detailsOnly | raycastPlaneOnly);

                float distTemp = 0f;
                for (int i = 0; i < hits.Length; i++)
                {
                    // Distance is measured to each hit object's origin, not to the hit point.
                    // Squared length is enough to compare distances.
                    distTemp = (cam.transform.position - hits[i].transform.position).sqrMagnitude;

                    if (distTemp < dist)
                    {
                        closestItemTemp = hits[i].transform.GetComponent<Item>();
                        if (closestItemTemp && closestItemTemp != itemInHands)
                        {
                            dist = distTemp;
                            closestItem = closestItemTemp;
                        }
                    }
                }
            }

            // hoodTapped decides in PickUpItem and ReleaseItemInHands whether the click toggles
            // the hood.
            hoodTapped = closestItem == hood;

            // With the hood closed, a part whose slot is insideCar can't be reached. For example,
            // clicking such a part leaves closestItem null, so PickUpItem does nothing.
            if (!hood.isOpen)
            {
                if (!hoodTapped)
                {
                    if (closestItem != null && closestItem.myLastPlace != null)
                    {
                        if (closestItem.myLastPlace.placeType == ItemPlace.PlaceType.insideCar)
                        {
                            closestItem = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true if any blocking place currently holds an item, and highlights each such
    /// blocker. A part with no slot has no blockers.
    /// </summary>
    bool HighLightBlockers(Item item)
    {
        bool b = false;
        if (item.myLastPlace == null) return b;
        // The console lists every blocker of the slot, filled or empty.
        ConsoleController.Instance.AddText(item, item.myLastPlace.blockedBy);
        for (int i = 0; i < item.myLastPlace.blockedBy.Length; i++)
        {
            // Only a blocker slot that holds a part counts. Each filled blocker gets an aura, not
            // just the first one found.
            if (item.myLastPlace.blockedBy[i].item != null)
            {
                b = true;
                AllColors.Instance.CreateNewAura(item.myLastPlace.blockedBy[i].item, Colorizator.AuraType.blockerDetail);
            }
        }

        return b;
    }

    /// <summary>
    /// A hood click toggles the hood. A blocked or still-connected part only gets highlighted. Only
    /// a loose, unblocked part is taken into the hands.
    /// </summary>
    void PickUpItem()
    {
        if (closestItem != null)
        {
            instrumentInHands = closestItem.GetType() == typeof(Instrument);
            // The hood is never held; Tap swaps its target pose.
            if (hoodTapped)
            {
                ((itemSpecial)closestItem).Tap();
            }
            else
            {
                if (!HighLightBlockers(closestItem))
                {
                    // A connected part stays put. It becomes loose only when a tool job ends and
                    // CompleteWorkWithInstrument flips isConnected.
                    if (closestItem.isConnected)
                    {
                        AllColors.Instance.CreateNewAura(closestItem, Colorizator.AuraType.detailConnected);
                    }
                    else
                    {
                        itemInHands = closestItem;
                        // TakeItem stops the part's return animation so the drag controls its
                        // position.
                        itemInHands.TakeItem();
                        // Builds currentItemPlaces, which ManageItemInHands needs every frame when
                        // it picks a drop slot.
                        ItemPlacesController.Instance.SetGoodPlaces(itemInHands);
                    }
                }
                else
                {
                    AllColors.Instance.CreateNewAura(closestItem, Colorizator.AuraType.detailConnected);
                }
            }
        }
    }

    void ManageItemInHands()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        if (instrumentInHands)
        {
            // Re-runs target finding each frame while a tool is held, so closestItem at release is
            // the part under the tool.
            FindGrabbed();
            if (closestItem)
            {
                // Auras change only when the target changes, so they are not recreated every
                // frame.
                if (itemUnderInstrument != closestItem)
                {
                    AllColors.Instance.RemoveAura(itemUnderInstrument, Colorizator.AuraType.detailFitsInstrument);
                    AllColors.Instance.RemoveAura(itemUnderInstrument, Colorizator.AuraType.wrongInstrument);
                    itemUnderInstrument = closestItem;

                    // A part whose instrumentType matches the tool's gets the fits aura; any other
                    // part gets the wrong-tool aura.
                    if (closestItem.instrumentType == itemInHands.instrumentType)
                    {
                        AllColors.Instance.CreateNewAura(itemUnderInstrument, Colorizator.AuraType.detailFitsInstrument);
                    }
                    else
                    {
                        AllColors.Instance.CreateNewAura(itemUnderInstrument, Colorizator.AuraType.wrongInstrument);
                    }
                }
            }
            else
            {
                AllColors.Instance.RemoveAura(itemUnderInstrument, Colorizator.AuraType.detailFitsInstrument);
                AllColors.Instance.RemoveAura(itemUnderInstrument, Colorizator.AuraType.wrongInstrument);

                itemUnderInstrument = null;
            }
        }

        RaycastHit hit;
        Physics.Raycast(ray, out hit, 100, ignoring);

        // Puts the part above and beside the hit point. For example, a hit at (1, 0, 2) gives a
        // target of (1.125, 0.25, 2.125).
        targetPosition = new Vector3(hit.point.x + 0.125f, hit.point.y + 0.25f, hit.point.z + 0.125f);
        // Covers a share of the gap equal to deltaTime × 5 each frame, about 8% at 60 fps, which
        // eases the part toward the target.
        itemInHands.transform.position = Vector3.Lerp(itemInHands.transform.position, targetPosition, Time.deltaTime * 5);

        // Updates whereItemWillBeDropped, which ReleaseItemInHands reads on release.
        ItemPlacesController.Instance.FindClosestPlaceToReleaseItem(itemInHands);

        CursorController.Instance.ChangeCursor(CursorController.CursorType.Drag);
    }

    void ReleaseItemInHands()
    {
        // Fades all slot highlights before deciding what to do with the held part.
        ItemPlacesController.Instance.ClearAllPlacesAuras();
        AllColors.Instance.RemoveAura(closestItem, Colorizator.AuraType.detailFitsInstrument);

        // A tool job starts only when a tool is held over a part in an insideCar slot, the hood
        // isn't the target, the tool type matches and no filled blocker remains. In that case the
        // tool stays in hands.
        if (instrumentInHands && closestItem && !hoodTapped && closestItem.myLastPlace && closestItem.myLastPlace.placeType == ItemPlace.PlaceType.insideCar && closestItem.instrumentType == itemInHands.instrumentType && !HighLightBlockers(closestItem))
        {
            isWorkingWithInstrument = true;
            WorkingWithInstrument.Instance.StartWorking((Instrument)itemInHands, closestItem.isConnected);
        }
        else
        {
            // The same case with a mismatched tool shows the warning. The tool is then dropped
            // like any other part.
            if(instrumentInHands && closestItem && !hoodTapped && closestItem.myLastPlace && closestItem.myLastPlace.placeType == ItemPlace.PlaceType.insideCar && closestItem.instrumentType != itemInHands.instrumentType)
            {
                wrongInstrumentWarning.SetActive(true);
            }

            // The old slot is cleared before the new one is assigned, so a part is never recorded
            // in two slots. A part with no slot has none to clear.
            if (itemInHands.myLastPlace) itemInHands.myLastPlace.item = null;
            // The new slot is the one chosen while dragging.
            itemInHands.myLastPlace = ItemPlacesController.Instance.whereItemWillBeDropped;
            if(ItemPlacesController.Instance.whereItemWillBeDropped.placeType == ItemPlace.PlaceType.OnTable)
            {
                // A drop onto a table slot sets a flag on SteamworksClient.
                SteamworksClient.everDetail = true;
            }
            // The slot records its new part. ReleaseItem then animates the part toward
            // myLastPlace.
            itemInHands.myLastPlace.item = itemInHands;

            itemInHands.ReleaseItem();
            itemInHands = null;
        }
    }

    /// <summary>
    /// Called when a tool job ends. Clearing instrumentInHands first makes ReleaseItemInHands skip
    /// the job branch and drop the tool into the current drop slot.
    /// </summary>
    public void CompleteWorkWithInstrument()
    {
        instrumentInHands = false;
        isWorkingWithInstrument = false;
        // The job toggles the target part. A bolted part becomes loose and can then be picked up,
        // and a loose part becomes connected.
        closestItem.isConnected = !closestItem.isConnected;
        ReleaseItemInHands();
    }

    public void Win(bool outOfTime = false)
    {
        winPanel.SetTexts(outOfTime);
    }

    /// <summary>
    /// Called by the hood once it settles closed, to ask whether to finish.
    /// </summary>
    public void HoodClosing()
    {
        areYouSureFinishPanel.SetActive(true);
    }

    /// <summary>
    /// A time scale of 0 makes Time.deltaTime zero, which freezes all the Lerp/Slerp motion. Update
    /// still runs, so Escape can resume.
    /// </summary>
    public void BTN_Pause()
    {
        isPaused = true;
        pauseWindow.SetActive(true);
        gameWindow.SetActive(false);
        SetTimeScale(0);
    }

    public void BTN_BackToMenu()
    {
        // Time.timeScale is global, so it is reset before leaving.
        SetTimeScale(1);
        Application.Quit();
    }

    public void BTN_Resume()
    {
        isPaused = false;
        pauseWindow.SetActive(false);
        gameWindow.SetActive(true);
        SetTimeScale(1);
    }

    /// <summary>
    /// Reloads scene 0. The time scale is reset first because it persists across scene loads.
    /// </summary>
    public void BTN_Restart()
    {
        SetTimeScale(1);
        SceneManager.LoadScene(0);
    }

    public void SetTimeScale(float amount)
    {
        Time.timeScale = amount;
    }

}
