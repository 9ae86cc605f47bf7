/*
 * Stand-in for UnityEngine.UI (not the UI system): the fields of Text, Image, Toggle and ScrollRect
 * that src/ reads and writes, with nothing drawn.
 */
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform viewport;
        public RectTransform content;
        public float verticalNormalizedPosition = 1f;
    }
}
