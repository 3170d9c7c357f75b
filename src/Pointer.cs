using UnityEngine;

/// <summary>
/// Arrow that stays on the held part and points at a possible place.
/// </summary>
public class Pointer : MonoBehaviour
{
    public Transform target;
    public Transform parent;

    void Awake()
    {
        ItemPlacesController.Instance.pointers.Add(this);
    }

    void Update()
    {
        // The target aura is gone, so the arrow goes too.
        if (!target)
        {
            ItemPlacesController.Instance.pointers.Remove(this);
            Destroy(gameObject);
        }
        else
        {
            transform.position = parent.position;
            transform.LookAt(target);
        }
    }
}
