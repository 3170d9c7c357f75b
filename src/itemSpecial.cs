/*
 * The car hood, a part that is never carried. Tap toggles isOpen and points myLastPlace at the
 * open or closed pose slot. Update turns the hood toward that pose each frame. Once the hood comes
 * within the threshold while closing, it notifies GameController, once per close.
 */
using UnityEngine;

public class itemSpecial : Item
{
    public Transform positionA;
    public Transform positionB;

    public bool isOpen;
    bool isPlaced;

    public ItemPlace hoodOpen;
    public ItemPlace hoodClose;

    public GameObject dust;
    public void Tap()
    {
        isOpen = !isOpen;

        if(isOpen)
        {
            myLastPlace = hoodOpen;
        }
        else
        {
            myLastPlace = hoodClose;
        }

        isPlaced = false;
    }

    void Update()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, myLastPlace.transform.rotation, Time.deltaTime * 2);

        // Quaternion.Dot above 0.99 means the hood is within about 16 degrees of the target pose.
        if(!isPlaced && Quaternion.Dot(transform.rotation, myLastPlace.transform.rotation) > 0.99f)
        {
            isPlaced = true;
            if(!isOpen)
            {
                GameController.Instance.HoodClosing();
            }
        }
    }

    void Start()
    {
        // Copies that carry a Colorizator stay still.
        if (GetComponent<Colorizator>())
        {
            this.enabled = false;
            return;
        }

        transform.rotation = hoodClose.transform.rotation;
        isPlaced = true;
    }
}
