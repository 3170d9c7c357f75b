using UnityEngine;
using System.Collections.Generic;

public class MissionController : MonoBehaviour
{
    static MissionController _instance;

    public static MissionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionController>();
            }

            return _instance;
        }
    }

    public bool isTutorial;
    public int difficulty; // 0 to 3, the number of parts to replace
    public List<Item> goodItems = new List<Item>(); // Replacement parts

    public GameObject detailInfoPrefab;
    public Transform detailsInfoParent;
    public GameObject carPlases; // Holds the car's ItemPlaces

    void Start()
    {
        TimerManager.Instance.SetTimer(difficulty);

        if (!isTutorial)
        {
            // Occupied car places; each chosen one is removed so it breaks at most once.
            List<ItemPlace> places = new List<ItemPlace>();
            ItemPlace[] carItemPlaces = carPlases.GetComponentsInChildren<ItemPlace>();
            for (int i = 0; i < carItemPlaces.Length; i++)
            {
                if (carItemPlaces[i].item != null)
                {
                    places.Add(carItemPlaces[i]);
                }
            }

            for (int i = 0; i < difficulty && places.Count > 0; i++)
            {
                int id = Random.Range(0, places.Count);
                ItemPlace place = places[id];
                places.RemoveAt(id);

                // A free table place for the same kind of part.
                ItemPlace freePlace = null;
                for (int a = 0; a < ItemPlacesController.Instance.allItemPlaces.Count; a++)
                {
                    ItemPlace p = ItemPlacesController.Instance.allItemPlaces[a];
                    if (p.placeType == ItemPlace.PlaceType.OnTable && p.item == null && p.itemId == place.itemId)
                    {
                        freePlace = p;
                        break;
                    }
                }

                // Copied before Corrupt, so the replacement carries neither the damage nor its aura.
                if (freePlace != null)
                {
                    Item copy = Instantiate(place.item, freePlace.transform.position, freePlace.transform.rotation);
                    copy.isConnected = false;
                    copy.isCorrupted = false;
                    freePlace.item = copy;
                    copy.myLastPlace = freePlace;
                    goodItems.Add(copy);
                }

                place.item.Corrupt();
                place.Corrup();
            }
        }
    }

    /// <summary>
    /// Called when a part lands during the tutorial.
    /// </summary>
    public void CheckIfComplete()
    {
        FindObjectOfType<TutorialManager>().CheckIfStepCompleted();
    }
}
