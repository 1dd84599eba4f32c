// Stand-in for Unity's UI (UnityEngine.UI): only the members that src/ calls. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public int resizeTextMaxSize;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public enum HorizontalWrapMode { Wrap, Overflow }
}
