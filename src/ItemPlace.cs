/*
 * A slot where a part can rest. It derives from Item, so it has the itemId and itemName that
 * ItemPlacesController matches against parts. item is the part currently recorded in the slot.
 * blockedBy lists the slots whose parts must be removed first, and blockThose holds the reverse
 * links built at runtime. Corrup attaches an info panel that Update keeps refreshing, and the
 * gizmo methods draw blocker links in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPlace : Item {
    public enum PlaceType
    {
        insideCar,
        OnTable,
        Trash,
    }

    public Item item;
    /// <summary>
    /// Every slot needs a non-null array here; ItemPlacesController.Awake reads its Length.
    /// </summary>
    public ItemPlace[] blockedBy;
    /// <summary>
    /// Filled by ItemPlacesController.Awake: if slot A lists B in blockedBy, then A is added to B's
    /// list.
    /// </summary>
    public List<ItemPlace> blockThose = new List<ItemPlace>();
    public PlaceType placeType;

    public bool haveInfo;
    public DetailInfo dInfo;

    /// <summary>
    /// Copies the name of the initially placed part so hover and info text show it.
    /// </summary>
    private void Awake()
    {
        if (item != null)
        {
            itemName = item.itemName;
        }
    }

    public void Corrup()
    {
        // Creates a panel under the mission's info parent and binds it to this slot.
        GameObject go = Instantiate(MissionController.Instance.detailInfoPrefab, MissionController.Instance.detailsInfoParent);
        go.transform.localScale = Vector3.one;
        dInfo = go.GetComponent<DetailInfo>();

        dInfo.itemName.text = LocalizationManager.Instance.GetLocalText(itemName);
        dInfo.currentItem = this;
        dInfo.UpdateStatus();
        // From now on, Update and Item.ReleaseItem refresh this panel.
        haveInfo = true;
    }

    private void Update()
    {
        if(haveInfo)
        {
            dInfo.UpdateStatus();
        }
    }

    // Use this for initialization
    void Start () {
        if (item != null)
        {
            itemName = item.itemName;
        }
    }

    static void drawString(string text, Vector3 worldPos, Color? colour = null)
    {
    }

    void OnDrawGizmos()
    {
        if (item != null)
        {
            // Tags a slot whose part has no tool type.
            string errorMark = item.instrumentType == InstrumentType._NONE ? " ERROR" : string.Empty;
            drawString(item.itemId.ToString() + errorMark, transform.position, Color.white);
        }
    }

    void OnDrawGizmosSelected()
    {
        if (blockedBy != null)
        {
            if (blockedBy.Length >= 1)
            {
                for (int i = 0; i < blockedBy.Length; i++)
                {
                    // Draws a magenta line to each blocker and a ghost of its mesh.
                    Gizmos.color = new Color(1, 0, 1, 0.5f);
                    Gizmos.DrawLine(transform.position, blockedBy[i].transform.position);

                    if (blockedBy[i].GetComponent<MeshFilter>() != null)
                    {
                        if (blockedBy[i].GetComponent<MeshFilter>().sharedMesh != null)
                        {
                            Gizmos.DrawMesh(blockedBy[i].GetComponent<MeshFilter>().sharedMesh, blockedBy[i].transform.position, blockedBy[i].transform.rotation, blockedBy[i].transform.lossyScale);
                            Gizmos.color = new Color(1, 1, 1, 0.25f);
                            Gizmos.DrawWireMesh(blockedBy[i].GetComponent<MeshFilter>().sharedMesh, blockedBy[i].transform.position, blockedBy[i].transform.rotation, blockedBy[i].transform.lossyScale);
                        }
                    }
                }
            }
        }
    }
}
