// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button and Toggle as plain holders of their text,
// sprite, fill, colour, interactable and isOn; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class AnimationTriggers
    {
        public string normalTrigger = "Normal";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public AnimationTriggers animationTriggers = new AnimationTriggers();
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }
}
