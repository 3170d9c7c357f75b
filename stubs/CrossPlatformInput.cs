// Stand-in for Unity Standard Assets' CrossPlatformInputManager: axes are read straight from UnityEngine.Input.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);

        public static float GetAxisRaw(string name) => UnityEngine.Input.GetAxisRaw(name);
    }
}
