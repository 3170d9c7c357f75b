using UnityEngine;

public partial class GameController
{
    // Where the item in hand is eased toward while dragging.
    Vector3 targetPosition;
}
