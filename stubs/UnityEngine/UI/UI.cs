// Stand-in of Unity's UI components (UnityEngine.UI), for running the scripts outside Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        const int fontSize = 14;

        // Line count times line height; lines wrap at the rect's width (about one character per fontSize).
        public float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(text)) return 0;
                float width = GetComponent<RectTransform>().rect.width;
                int perLine = width >= fontSize ? (int)(width / fontSize) : int.MaxValue;
                int lines = 0;
                foreach (string line in text.Split('\n'))
                    lines += line.Length == 0 ? 1 : (line.Length - 1) / perLine + 1;
                return lines * fontSize * 1.15f;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; } = new ScrollEvent();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Clamp(value, 0f, 1f);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        /// <summary>
        /// Starts at 0 here; Unity's LayoutElement starts at -1, meaning no preferred height is
        /// set.
        /// </summary>
        public float preferredHeight;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
