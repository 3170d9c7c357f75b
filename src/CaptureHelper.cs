/*
 * On start, runs a coroutine that saves one screenshot to capture.png and then destroys this
 * object.
 */
using UnityEngine;
using System.Collections;

public class CaptureHelper : MonoBehaviour
{
    public Texture2D capturedImage;

    public IEnumerator capture()
    {
        // Waits until the frame has finished rendering before capturing it.
        yield return new WaitForEndOfFrame();
        zzTransparencyCapture.captureScreenshot("capture.png");
        Debug.Log("Screenshot captured to capture.png");
        Destroy(this.gameObject);
    }

    private void Start()
    {

        StartCoroutine(capture());
    }
}
