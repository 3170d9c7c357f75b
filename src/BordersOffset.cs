/*
 * Each frame lowers the material's horizontal texture offset by elapsed seconds, so the texture
 * scrolls steadily.
 */
using UnityEngine;

// двигает рамку вправо
public class BordersOffset : MonoBehaviour
{
    public Material mat;
    void Update()
    {
        this.mat.mainTextureOffset = this.mat.mainTextureOffset - Vector2.right * Time.deltaTime;
    }
}
