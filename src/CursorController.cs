/*
 * Sets the hardware cursor from a texture array indexed by CursorType's integer value, through a
 * lazily found and cached instance.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    static CursorController _instance;

    public static CursorController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CursorController>();
            }

            return _instance;
        }
    }

    public enum CursorType { Default, Click, Drag, View }

    // Indexed by CursorType.
    public Texture2D[] cursors;

    public void ChangeCursor(CursorType type)
    {
        Cursor.SetCursor(cursors[(int)type], Vector2.zero, CursorMode.Auto);
    }
}
