// Stand-in for Realistic Car Controller's RCC_CarControllerV3: no physics, speed just follows the throttle axis.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
    public float maxspeed = 240;

    // Speed change per second, up or down.
    private const float Acceleration = 60;

    void Update()
    {
        speed = Mathf.MoveTowards(speed, Input.GetAxis("Vertical") * maxspeed, Acceleration * Time.deltaTime);
    }
}
