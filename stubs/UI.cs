// Stand-in for the Unity engine: the UI, audio mixer and TextMeshPro types that the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// A picture, shown while enabled.
    /// </summary>
    public class Image : Behaviour { }

    /// <summary>
    /// A slider's value.
    /// </summary>
    public class Slider : Behaviour
    {
        public float value;
    }

    /// <summary>
    /// A button; the host clicks it by invoking onClick.
    /// </summary>
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The listeners called on each click.
        /// </summary>
        public class ButtonClickedEvent
        {
            private Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Named float parameters, such as group volumes.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace TMPro
{
    /// <summary>
    /// A UI text.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
