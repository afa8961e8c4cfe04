// Stand-in for the Unity engine's UI package (UnityEngine.UI): the state of texts, images,
// sliders, buttons and canvases, which the host prints.

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        float _value;
        public float maxValue = 1;

        /// <summary>Kept between 0 and maxValue.</summary>
        public float value { get => _value; set => _value = System.Math.Clamp(value, 0, maxValue); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
