using UnityEngine;

public class EditorTransparencyCapture : MonoBehaviour
{
#if UNITY_EDITOR
    [UnityEditor.MenuItem("zzAssets/! Screenshot (Play Mode only)")]
#endif
    static void DoIt()
    {
        if (!Application.isPlaying)
        {
            Debug.Log("<color=magenta>Надо нажать Play, чтобы заработало</color>");
            return;
        }

        Instantiate(Resources.Load("TransparentCaptureHelper"));
    }
}
