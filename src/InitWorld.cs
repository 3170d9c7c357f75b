using UnityEngine;

public class InitWorld : MonoBehaviour
{
	public GameObject world;
	// Use this for initialization
	void Start ()
	{
		// Spawns the world prefab once, when this object starts.
		Instantiate (world);
	}
}
