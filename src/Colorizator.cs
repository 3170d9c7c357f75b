using UnityEngine;

/// <summary>
/// Отрисовывает цвет материала
/// </summary>
public class Colorizator : MonoBehaviour
{
    private Renderer rend;//Рендер
    private Color targetColor;//Требуемый цвет
    /// <summary>
    /// thisAuraIsDying marks a fading aura so lookups by its former type no longer match it.
    /// </summary>
    public enum AuraType { correctDetailPlace, detailFitsInstrument, wrongInstrument,selectedDetail,corruptedDetail,blockerDetail,detailConnected,possibleDetailPlace, dontNeedThisMaterial = 100, thisAuraIsDying = 101,tutorialFocus=200 }//Тип ауры
    //Типы аур:
    //Хороший аппарат,плохой аппарат,корруптированная деталь,блокирующая деталь,возможное место установки детали
    public AuraType auraType;//Текущая аура
    private float bornTimer;//чтобы отследить время рождения ауры
    public Item myParent;//Родитель
    public enum PaintType { constant, glowing, rising,decay,glowingOnce}//Тип затухания цвета
    //Тип затухания цвета: сразу, стоячий пинг-понг,растущий цвет,(затухающий цвет),(стоячий на 1 секунду пинг-понг)
    public PaintType paintType = PaintType.rising;
    private Color transpar;//Прозрачный цвет
    private float dt;//Временная переменная

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();//Получить рендер
        // The target is the aura material's colour assigned when the aura was created.
        targetColor = rend.material.color;//Получить целевой цвет
        bornTimer = Time.time;//Получить время рождения
        // Midpoint between transparent and target; the dimmest point of the glowing pulse.
        transpar = Color.Lerp(AllColors.Instance.transpar, targetColor, 0.5f);//Инициализация прозрачного

        if (paintType != PaintType.constant)
        {
            // Every animated type starts transparent and fades in from there.
            rend.material.color = AllColors.Instance.transpar;
        }
        // The clone's root keeps the 1.5% enlargement on its part; a child renderer takes its clone's size.
        transform.localScale = transform.parent == myParent.transform ? Vector3.one * 1.015f : Vector3.one;
    }

    /// <summary>
    /// Начать умирать
    /// </summary>
    public void StartDie()
    {
        // Repeated calls do not restart the fade or its 2 second timer.
        if(paintType != PaintType.decay)
        {
            bornTimer = Time.time;
            paintType = PaintType.decay;
            auraType = AuraType.thisAuraIsDying;
            targetColor = AllColors.Instance.transpar;
        }
    }

    /// <summary>
    /// Убить
    /// </summary>
    private void Remove()
    {
        if (myParent.myColorizators.Contains(this))
        {
            myParent.myColorizators.Remove(this);
        }
        else
        {
            Debug.Log("Something wrong!");
        }

        // The aura's clone is the object parented to myParent; a child renderer's aura takes it along.
        Transform clone = transform;
        while (clone.parent != myParent.transform) clone = clone.parent;
        Destroy(clone.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (paintType == PaintType.constant) return;

        dt = Time.time - bornTimer;

        if (paintType == PaintType.glowing)
        {
            if (dt < 0.5)
            {
                // Fades in from transparent; at dt 0.5 the colour is half way.
                rend.material.color = Color.Lerp(AllColors.Instance.transpar, targetColor, dt);
            }
            else
            {
                // PingPong runs 0..2..0 over 4 s and Lerp clamps above 1: full colour holds about
                // 2 s, then dips to the midpoint at dt 4 and climbs back.
                rend.material.color = Color.Lerp(transpar, targetColor, Mathf.PingPong(Time.time - bornTimer, 2));
            }
        }

        if (paintType == PaintType.rising)
        {
            // Moves a fraction deltaTime of the remaining gap per frame, so it approaches the
            // target without ever exactly reaching it.
            rend.material.color = Color.Lerp(rend.material.color, targetColor, Time.deltaTime);
        }

        if (paintType == PaintType.glowingOnce)
        {
            // Reaches full colour at 1 s and is removed just after.
            rend.material.color = Color.Lerp(AllColors.Instance.transpar, targetColor, Mathf.PingPong(Time.time - bornTimer, 2));
            if(Time.time-bornTimer > 1)
            {
                Remove();
            }
        }

        if (paintType == PaintType.decay)
        {
            // Removed after 2 s whatever colour has been reached.
            rend.material.color = Color.Lerp(rend.material.color, targetColor, Time.deltaTime*1.5f);
            if (Time.time - bornTimer > 2)
            {
                Remove();
            }
        }
    }
}
