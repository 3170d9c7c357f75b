/*
 * Base for every grabbable part. It records the slot it belongs to, plays take and put sounds, and
 * animates back into myLastPlace after release. The return runs in two phases: a glide at the
 * current height to above the slot, then a descent into it. A part that lands in a Trash slot is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Item : MonoBehaviour
{
    public enum InstrumentType
    {
        _NONE,
        _HAMMER,
        _WRENCH,
        _DRILL,
        _HAND
    }

    public int itemId;
    public bool isCorrupted;
    public InstrumentType instrumentType;

    public string itemName = "Car part";
    public bool isConnected = true;

    public ItemPlace myLastPlace;
	// Use this for initialization
	void Start ()
	{
        // The part's slot is the one whose item field already references it; a part listed in no
        // slot gets null.
        myLastPlace = ItemPlacesController.Instance.findItemPlace(this);
    }
    public List<Colorizator> myColorizators = new List<Colorizator>();

    public bool isMovingToPlace;
    bool isMovingHorizontal;

	public AudioClip soundTake;
	public AudioClip soundPut;

    public void TakeItem()
	{
        // Stops any return animation so the drag alone moves the part.
        isMovingToPlace = false;

		SoundsManager.Instance.PlaySound (soundTake);
    }

    public void ReleaseItem()
    {
        isMovingToPlace = true;

        isMovingHorizontal = true;

        // Keeps the current height for the first phase. For example, a part at (3, 2, 0) going to
        // a slot at (0, 0, 1) first glides to (0, 2, 1).
        horizontalPosition = new Vector3(myLastPlace.transform.position.x, transform.position.y, myLastPlace.transform.position.z);
		SoundsManager.Instance.PlaySound (soundPut);

        if (myLastPlace.haveInfo)
        {
            myLastPlace.dInfo.UpdateStatus();
        }
    }

    public void Corrupt()
    {
        isCorrupted = true;

        AllColors.Instance.CreateNewAura(this, Colorizator.AuraType.corruptedDetail);
    }

	// Update is called once per frame
	void Update () {
        if (isMovingToPlace)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, myLastPlace.transform.rotation, Time.deltaTime * 10);

            if (isMovingHorizontal)
            {
                transform.position = Vector3.Lerp(transform.position, horizontalPosition, Time.deltaTime * 5);

                // A squared threshold of 0.1 means the glide ends within about 0.32 units.
                if ((transform.position - horizontalPosition).sqrMagnitude < 0.1f)
                {
                    isMovingHorizontal = false;
                }
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, myLastPlace.transform.position, Time.deltaTime * 5);

                // A squared threshold of 0.001 means a gap of about 0.03 units. The part then
                // snaps exactly onto the slot.
                if ((transform.position - myLastPlace.transform.position).sqrMagnitude < 0.001f)
                {
                    transform.position = myLastPlace.transform.position;
                    isMovingToPlace = false;

                    if (MissionController.Instance.isTutorial)
                    {
                        MissionController.Instance.CheckIfComplete();
                    }


					// The slot is cleared before the part is destroyed, so it no longer references
					// the removed part.
					if (myLastPlace.placeType == ItemPlace.PlaceType.Trash)
					{
						SoundsManager.Instance.PlayTrashed();
						myLastPlace.item = null;
						Destroy (this.gameObject);
					}
                }
            }
        }
	}
}
