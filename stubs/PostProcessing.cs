// Stand-in for Unity's post-processing stack v1: the behaviour that holds a profile, the profile's motion
// blur, chromatic aberration and bloom models with their settings structs (copied by value, as in Unity),
// and GraphicsUtils.Destroy. Nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    // An asset in Unity (a ScriptableObject), so clones of a behaviour share it.
    public class PostProcessingProfile : Object
    {
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public BloomModel bloom = new BloomModel();
    }

    public abstract class PostProcessingModel
    {
        public bool enabled { get; set; }
    }

    public class MotionBlurModel : PostProcessingModel
    {
        public struct Settings
        {
            public float frameBlending;
        }

        public Settings settings { get; set; }
    }

    public class ChromaticAberrationModel : PostProcessingModel
    {
        public struct Settings
        {
            public float intensity;
        }

        public Settings settings { get; set; }
    }

    public class BloomModel : PostProcessingModel
    {
        public struct BloomSettings
        {
            public float intensity;
        }

        public struct Settings
        {
            public BloomSettings bloom;
        }

        public Settings settings { get; set; }
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
    }
}
