using UnityEngine;

/// <summary>
/// Camera moving and zooming script.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public float horizontalSpeed = 1f; // Scroll sped on horizontal
    public float zoomSpeed = 1f; // Zoom speed

    public Transform limitL; // Left object limit
    public Transform limitR; // Right object limit
    float limitXL; // Left limit value
    float limitXR; // Right limit value

    public Transform[] zoomPoints; // Zoom points array
    public int currentZoomPoint = 0;

    private float posX = 0.5f; // Horizontal value
    private float posZ = 0.5f; // Zoom value

    public bool freeMove = true;
    private Transform tr; // Camera transform
    public Transform targetTransform; // Current transform
    public bool zoomIn;
    public bool zoomOut;

    // Initial function
    void Start()
    {
        tr = transform; // Set camera transform

        // Limits are read once; moving the limit objects later has no effect.
        limitXL = limitL.position.x; // Set left limit
        limitXR = limitR.position.x; // Set right limit
    }

    // Funtion for constant checks
    void Update()
    {
        if (freeMove)
        {
            // Edge panning triggers within 5 pixels of a screen border and is frame-rate
            // independent.
            if (Input.mousePosition.y >= Screen.height - 5)//тут мы ограничиваем курсор
            {
                transform.localPosition -= transform.forward * Time.deltaTime * horizontalSpeed;
            }
            if (Input.mousePosition.y <= 5)
            {
                transform.localPosition += transform.forward * Time.deltaTime * horizontalSpeed;
            }
            if (Input.mousePosition.x >= Screen.width - 5)
            {
                transform.localPosition -= transform.right * Time.deltaTime * horizontalSpeed;
            }
            if (Input.mousePosition.x <= 5)
            {
                transform.localPosition += transform.right * Time.deltaTime * horizontalSpeed;
            }
        }
        if (zoomIn) ChangeZoom(zoomSpeed);
        if (zoomOut) ChangeZoom(-zoomSpeed);
    }

    // Horizontal move function
    public void MoveHorizontal(float speed)
    {
        // speed is in units per second, scaled by frame time and horizontalSpeed.
        speed *= Time.deltaTime * horizontalSpeed; // Set speed with time and global speed values

        posX += speed; // Increase horizontal value
        posX = Mathf.Clamp01(posX);
        tr.position = new Vector3(Mathf.Lerp(limitXL, limitXR, posX), tr.position.y, tr.position.z); // Move between the limits
    }

    // Zoom function
    public void ChangeZoom(float speed)
    {
        // posZ is the 0..1 position between zoomPoints[currentZoomPoint] and the next point, so at
        // least two points are needed.
        speed *= Time.deltaTime;

        posZ += speed; // Increase zoom value

        // Overflow carries into the next segment: 0.9 plus 0.3 gives 0.2 on the next point. The
        // last segment starts at Length - 2 and clamps at 1.
        if (posZ > 1) // If upper limit -> switch to next limit interval
        {
            if (currentZoomPoint < zoomPoints.Length - 2)
            {
                posZ -= 1;
                currentZoomPoint++;
            }
            else
            {
                posZ = 1;
            }
        }
        if (posZ < 0) // If bottom limit -> switch to pprevious limit interval
        {
            // Mirror of the above: -0.1 becomes 0.9 on the previous segment; the first segment
            // clamps at 0.
            if (currentZoomPoint > 0)
            {
                posZ += 1;
                currentZoomPoint--;
            }
            else
            {
                posZ = 0;
            }
        }
        // Stand at posZ between the current zoom point and the next, keeping x.
        Vector3 zoomPosition = Vector3.Lerp(zoomPoints[currentZoomPoint].position, zoomPoints[currentZoomPoint + 1].position, posZ);
        tr.position = new Vector3(tr.position.x, zoomPosition.y, zoomPosition.z);
    }

    /// <summary>
    /// zoomIn and zoomOut are separate flags, so both can be true at once.
    /// </summary>
    public void StartZooming(bool plus)
    {
        if(plus)
        {
            zoomIn = true;
        }
        if(!plus)
        {
            zoomOut = true;
        }
    }
    public void StopZooming(bool plus)
    {
        if(plus)
        {
            zoomIn = false;
        }
        if(!plus)
        {
            zoomOut = false;
        }
    }
}
