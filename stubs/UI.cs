// Stand-in for Unity's UI controls, written for the game's scripts and the host; it is not Unity's
// code and draws nothing. Each control holds the handler that the scene wires to it, as the inspector does.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        static Selectable selected;

        public bool interactable = true;
        /// <summary>The wired handler: a method of target, called by name, given the new value if it takes one.</summary>
        public MonoBehaviour target;
        public string handler;

        public bool isSelected => selected == this;
        public void Select() => selected = this;

        protected void Changed(object value)
        {
            if (target && handler != null)
                Engine.Call(target, handler, value);
        }
    }

    public class Button : Selectable
    {
        /// <summary>A click: nothing happens while the button is not interactable.</summary>
        public void Press()
        {
            if (interactable)
                Changed(null);
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool on;

        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; Changed(value); } }
        }
    }

    /// <summary>Runs from 0 to 100.</summary>
    public class Slider : Selectable
    {
        [SerializeField] float current;

        public float value
        {
            get => current;
            set { if (current != value) { current = value; Changed(value); } }
        }

        public float normalizedValue { get => value / 100; set => this.value = value * 100; }
    }

    public class Dropdown : Selectable
    {
        [SerializeField] int current;
        public List<string> options = new List<string>();

        public int value
        {
            get => current;
            set { if (current != value) { current = value; Changed(value); } }
        }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() { }
    }
}
