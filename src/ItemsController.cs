using UnityEngine;

public class ItemsController : MonoBehaviour
{
    static ItemsController _instance;

    public static ItemsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsController>();
            }

            return _instance;
        }
    }

    public Item[] items;

    // Start is called before the first frame update
    void Start()
    {
        // Snapshot of every active Item at start. Places, tools and the hood are included, since
        // they derive from Item.
        items = FindObjectsOfType<Item>();
    }

    public void ClearItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i]) Destroy(items[i].gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
