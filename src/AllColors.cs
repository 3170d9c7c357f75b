using UnityEngine;

/// <summary>
/// Этот класс отвечает за отрисовку цвета детали в зависимости от состояния, в котором она находится
/// </summary>
public class AllColors : MonoBehaviour
{
    private static AllColors _instance;//Неубиваемый экземпляр класса
    public Color transpar;//Цвет прозрачности

    public Aura[] auras;//Краски


    /// <summary>
    /// Инициализация инстанса
    /// </summary>
    public static AllColors Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up once and cached; stays null while no AllColors exists in the scene.
                _instance = FindObjectOfType<AllColors>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Создать новую ауру
    /// </summary>
    /// <param name="item">Деталь, на которой создается ауры</param>
    /// <param name="auraType">Тип ауры</param>
    public GameObject CreateNewAura(Item item, Colorizator.AuraType auraType)
    {
        return CreateNewAura(item, item, auraType);
    }

    /// <summary>
    /// Создать новую ауру
    /// </summary>
    /// <param name="item">Деталь, к которой прикрепится аура</param>
    /// <param name="auraPosition">Деталь(может содержать несколько деталей, но отвечает за одно состояние аур)</param>
    /// <param name="auraType">Тип ауры</param>
    public GameObject CreateNewAura(Item item, Item auraPosition, Colorizator.AuraType auraType)
    {
        // At most one live aura per type on auraPosition; a duplicate request or a null item
        // returns null.
        if (item && !thisAuraAlreadyExists(auraPosition, auraType))
        {
            bool wasChecked = false;
            for (int i = 0; i < auras.Length; i++)
            {
                if (!wasChecked && auras[i].auraType == auraType)
                {
                    // Clones the whole item, children included, placed and rotated like
                    // auraPosition.
                    GameObject go = Instantiate(item.gameObject,auraPosition.transform.position, auraPosition.transform.rotation);
                    // 1.5% larger so the overlay sits just outside the part's own surface.
                    go.transform.localScale *= 1.015f;

                    //Уничтожить дочернии ауры
                    KillChildrensAuras(go.transform);

                    //Переместить в слой неосвещаемых объектов
                    go.layer = 0;

                    // A root renderer gets the material; otherwise every child renderer gets it
                    // and its own Colorizator.
                    Renderer rend=go.GetComponent<Renderer>();
                    if (rend != null)
                    {
                        wasChecked = true;
                        rend.material = auras[i].material;
                        Colorizator paint = rend.gameObject.AddComponent<Colorizator>();
                        paint.auraType = auraType;
                        paint.paintType = auras[i].paintType;
                        paint.myParent = auraPosition;
                        // Parented so the aura follows the part it highlights.
                        go.transform.SetParent(auraPosition.transform);

                        // Registering here is what lets thisAuraAlreadyExists and RemoveAura find
                        // it; Colorizator.Remove unregisters it.
                        auraPosition.myColorizators.Add(paint);
                        go.layer = 11;
                    }
                    else
                    {
                        // With no renderers anywhere, the clone is returned unparented and
                        // unregistered.
                        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                        for (int j = 0; j < renderers.Length; j++)
                        {
                            wasChecked = true;
                            renderers[j].material = auras[i].material;
                            Colorizator paint = renderers[j].gameObject.AddComponent<Colorizator>();
                            paint.auraType = auraType;
                            paint.paintType = auras[i].paintType;
                            paint.myParent = auraPosition;
                            go.transform.SetParent(auraPosition.transform);

                            auraPosition.myColorizators.Add(paint);
                            go.layer = 11;
                        }
                    }
                    // Only the first Aura entry matching auraType is used; with no match the
                    // result is null.
                    return go;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Убить свойственные дочерним объекам раскраски
    /// </summary>
    /// <param name="daddy"></param>
    private void KillChildrensAuras(Transform daddy)
    {
        // Removes Colorizators copied from the original item so the clone does not carry old
        // auras.
        Colorizator[] childAuras = daddy.GetComponentsInChildren<Colorizator>();
        for (int i = 0; i < childAuras.Length; i++)
        {
            Destroy(childAuras[i].gameObject);
        }
    }

    /// <summary>
    /// Удалить данную ауру
    /// </summary>
    /// <param name="item">Деталь</param>
    /// <param name="auraType">Тип ауры</param>
    public void RemoveAura(Item item, Colorizator.AuraType auraType)
    {
        if (item)
        {
            // Indexing is stable because StartDie does not remove from the list; Remove does,
            // later.
            for (int i = 0; i < item.myColorizators.Count; i++)
            {
                if (item.myColorizators[i].auraType == auraType)
                {
                    // StartDie renames the type to thisAuraIsDying, so a new aura of this type can
                    // be created while the old one fades.
                    item.myColorizators[i].StartDie();
                }
            }
        }
    }

    /// <summary>
    /// Существует ли данная ауза на детали
    /// </summary>
    /// <param name="item">Деталь</param>
    /// <param name="auraType">Тип ауры</param>
    private bool thisAuraAlreadyExists(Item item, Colorizator.AuraType auraType)
    {
        for (int i = 0; i < item.myColorizators.Count; i++)
        {
            if (item.myColorizators[i].auraType == auraType) return true;
        }
        return false;
    }

    /// <summary>
    /// Структура, отвечающая за расскраску деталей в зависимости от состояния детали
    /// </summary>
    [System.Serializable]
    public class Aura
    {
        /// <summary>
        /// One entry per aura type; only the first entry for a type is ever used.
        /// </summary>
        public Colorizator.AuraType auraType;
        public Material material;
        public Colorizator.PaintType paintType;
    }
}
