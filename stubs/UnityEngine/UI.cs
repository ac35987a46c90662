// Stands in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): the values the scripts
// set and read; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the image to its sprite; there are no pixels here, so nothing changes.</summary>
        public void SetNativeSize() { }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";

        /// <summary>Invoked when an edit ends (the host does this for the name field).</summary>
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }
}
