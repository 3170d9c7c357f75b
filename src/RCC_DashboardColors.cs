/*
 * Sets three RGB sliders from a starting color, then each frame rebuilds that color from the
 * sliders and paints every listed HUD image with it.
 */
using UnityEngine;
using UnityEngine.UI;



[AddComponentMenu("ValvoLor Games/Realistic Car Controller/UI/RCC UI Dashboard Colors")]
public class RCC_DashboardColors : MonoBehaviour {

    public Image[] huds;
    public Slider hudColor_R;
    public Slider hudColor_G;
    public Slider hudColor_B;
    public Color hudColor = Color.white;

    private void Start() {
        hudColor_R.value = hudColor.r;
        hudColor_G.value = hudColor.g;
        hudColor_B.value = hudColor.b;
    }

    private void Update() {
        // Alpha has no slider, so the current alpha is carried over unchanged.
        hudColor = new Color(hudColor_R.value, hudColor_G.value, hudColor_B.value, hudColor.a);
        foreach (Image image in huds)
            image.color = hudColor;
    }

}
