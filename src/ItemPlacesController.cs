/*
 * Singleton registry of all slots. Awake collects every slot and builds the reverse blocker links.
 * When a part is picked up, SetGoodPlaces fills currentItemPlaces with the slots allowed for it
 * and highlights them. During the drag, FindClosestPlaceToReleaseItem picks the nearest of these
 * as whereItemWillBeDropped, which GameController uses on release. ClearAllPlacesAuras then fades
 * the highlights.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPlacesController : MonoBehaviour {
    static ItemPlacesController _instance;

    public static ItemPlacesController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemPlacesController>();
            }

            return _instance;
        }
    }

    public List<ItemPlace> allItemPlaces;
    public List<ItemPlace> currentItemPlaces;

    public ItemPlace whereItemWillBeDropped;
    ItemPlace whereItemWillBeDroppedTemp;

    bool foundClosePlace;

    public float minDistanceToPlace = 2.5f;

    public GameObject pointingArrow;

    public List<Pointer> pointers = new List<Pointer>();

    private void Awake()
    {
        allItemPlaces = new List<ItemPlace>();
        // Runs in Awake so the list exists before any part's Start calls findItemPlace.
        allItemPlaces.AddRange(FindObjectsOfType<ItemPlace>());

        int a = 0;
        for(int i = 0; i < allItemPlaces.Count;i++)
        {
            // Builds blockThose as the reverse of blockedBy. Running this twice would add
            // duplicate entries.
            for(a = 0; a < allItemPlaces[i].blockedBy.Length;a++)
            {
                allItemPlaces[i].blockedBy[a].blockThose.Add(allItemPlaces[i]);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Returns the first slot whose item is the given part, or null.
    /// </summary>
    public ItemPlace findItemPlace(Item item)
    {
        for (int i = 0; i < allItemPlaces.Count; i++)
        {
            if (allItemPlaces[i].item == item)
            {
                return allItemPlaces[i];
            }
        }

        return null;
    }

    /// <summary>
    /// True only when every slot this one blocks holds a connected part; an empty blockThose gives
    /// true. Each loose part found there gets an aura.
    /// </summary>
    public bool whatIBlockIsPlaced(Item item, ItemPlace itemPlace)
    {
        bool placed = true;
        for(int b = 0;b < itemPlace.blockThose.Count;b++)
        {
            if(itemPlace.blockThose[b].item == null)
            {
                placed = false;
            }
            else if (!itemPlace.blockThose[b].item.isConnected)
            {
                placed = false;
                AllColors.Instance.CreateNewAura(itemPlace.blockThose[b].item, Colorizator.AuraType.detailConnected);
            }
        }
        return placed;
    }

    /// <summary>
    /// A slot qualifies when its itemId matches the part and it is empty or already holds this
    /// part. It must also pass whatIBlockIsPlaced. Trash slots qualify for corrupted parts
    /// regardless of id.
    /// </summary>
    public void SetGoodPlaces(Item item)
    {
        currentItemPlaces = new List<ItemPlace>();

        for(int i = 0;i < allItemPlaces.Count;i++)
        {
            if (item.itemId == allItemPlaces[i].itemId)
            {
                if(allItemPlaces[i].item != null)
                {
                    if(allItemPlaces[i].item == item)
                    {
                        if(whatIBlockIsPlaced(item, allItemPlaces[i]))
                        {
                            CreateGoodPlace(item, allItemPlaces[i]);
                        }
                    }
                }
                else
                {
                    if (whatIBlockIsPlaced(item, allItemPlaces[i]))
                    {
                        CreateGoodPlace(item, allItemPlaces[i]);
                    }
                }
            }



            if(allItemPlaces[i].placeType == ItemPlace.PlaceType.Trash)
            {
                if(item.isCorrupted)
                CreateGoodPlace(item, allItemPlaces[i]);
            }
        }

        // Cleared so the first drag frame always counts as a change and shows the drop aura.
        whereItemWillBeDropped = null;
    }

    void CreateGoodPlace(Item item, ItemPlace itemPlace)
    {
        currentItemPlaces.Add(itemPlace);

        Transform beTarget = AllColors.Instance.CreateNewAura(item, itemPlace, Colorizator.AuraType.possibleDetailPlace).transform;

        bool isTargetNew = true;

        // An arrow is created only for an aura that no existing pointer already targets.
        for (int i = 0; i < pointers.Count; i++)
        {
            if (pointers[i].target == beTarget)
            {
                isTargetNew = false;
            }
        }

        if (isTargetNew)
        {
            GameObject go = Instantiate(pointingArrow);
            Pointer pointer = go.GetComponent<Pointer>();

            pointer.target = beTarget;
            pointer.parent = item.transform;
        }
    }
    public void FindClosestPlaceToReleaseItem(Item item)
    {
        foundClosePlace = false;

        // Sorts by distance from the part and takes the nearest. currentItemPlaces must not be
        // empty, since index 0 is read.
        currentItemPlaces.Sort(delegate (ItemPlace a, ItemPlace b)
        {
            return Vector3.Distance(item.transform.position, a.transform.position).CompareTo(Vector3.Distance(item.transform.position, b.transform.position));
        });

        whereItemWillBeDroppedTemp = currentItemPlaces[0];
        foundClosePlace = true;

        if (!foundClosePlace)
        {
            whereItemWillBeDroppedTemp = item.myLastPlace;
        }

        // Moves the drop aura only when the chosen slot changes.
        if(whereItemWillBeDroppedTemp != whereItemWillBeDropped)
        {
            AllColors.Instance.RemoveAura(whereItemWillBeDropped, Colorizator.AuraType.correctDetailPlace);
            whereItemWillBeDropped = whereItemWillBeDroppedTemp;
            AllColors.Instance.CreateNewAura(item, whereItemWillBeDropped, Colorizator.AuraType.correctDetailPlace);
        }
    }

    /// <summary>
    /// Starts fading every colorizer on the slots offered for the last pick-up.
    /// </summary>
    public void ClearAllPlacesAuras()
    {
        for (int i = 0; i < currentItemPlaces.Count; i++)
        {
            for (int b = 0; b < currentItemPlaces[i].myColorizators.Count; b++)
            {
                currentItemPlaces[i].myColorizators[b].StartDie();
            }
        }
    }
}
