using UnityEngine;

public partial class Item
{
    // Point above the slot at the current height; the first phase of the return.
    Vector3 horizontalPosition;
}
