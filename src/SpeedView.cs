/*
 * Each frame after updates, compares the car's speed with its top speed minus 60, then widens the
 * camera view and sets chromatic aberration intensity from that ratio.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class SpeedView : MonoBehaviour {

    public RCC_CarControllerV3 rcc;
    public Camera cam;
    public PostProcessingProfile profile;
    ChromaticAberrationModel.Settings settings;
    public float statusSpeed;
    public float speed;
    public float maxSpeed;

    // Use this for initialization
    void Start () {
        settings = profile.chromaticAberration.settings;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        speed = rcc.speed;
        maxSpeed = rcc.maxspeed - 60;
        statusSpeed = speed / maxSpeed;
        // With maxspeed 260 the divisor is 200, so speed 100 gives 0.5 and a view of 90. At a
        // ratio of 1 or more, the view stays at 120.
        cam.fieldOfView = Mathf.Clamp(60 + statusSpeed * 60, 60, 120);
        settings.intensity = statusSpeed;
        profile.chromaticAberration.settings = settings;
    }
}
