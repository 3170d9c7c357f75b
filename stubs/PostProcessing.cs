// Stand-in for Unity's Post Processing Stack (v1): profiles keep their values, nothing is drawn.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    /// <summary>
    /// Here the profile is a plain Object, while the library's profile is a ScriptableObject asset.
    /// </summary>
    public class PostProcessingProfile : UnityEngine.Object
    {
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }

    [Serializable]
    public class MotionBlurModel
    {
        public bool enabled = true;
    }

    [Serializable]
    public class ChromaticAberrationModel
    {
        public bool enabled;
        public Settings settings;

        [Serializable]
        public struct Settings
        {
            public float intensity;
        }
    }
}
