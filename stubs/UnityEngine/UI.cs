// Stand-in for Unity UI (UnityEngine.UI): the widgets hold the values the scripts set; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;
        /// <summary>Kept within 0..1.</summary>
        public float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}
