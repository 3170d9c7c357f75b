using UnityEngine;
using UnityEngine.UI;

public class ScrollUI : MonoBehaviour {

    public float speed;
	// Use this for initialization
	void Start () {
        // Resets the main texture offset of the Image's material to zero at start.
        GetComponent<Image>().material.SetTextureOffset("_MainTex", new Vector2(0, 0));
    }
	
	// Update is called once per frame
	void Update () {
        Material mat = GetComponent<Image>().material;
        mat.SetTextureOffset("_MainTex", mat.mainTextureOffset - Vector2.right * speed * Time.deltaTime);
    }
}
