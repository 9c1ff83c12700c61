// A plain stand-in for the Unity engine's UI components and their events: there is no renderer,
// so they only hold what a player would see, and the host clicks, slides and types for the player.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

    public class UnityEvent {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) {
            calls.Add(call);
        }

        public void Invoke() {
            calls.ForEach(call => call());
        }
    }

    public class UnityEvent<T0> {
        readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) {
            calls.Add(call);
        }

        public void Invoke(T0 arg0) {
            calls.ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        // A new value raises the change event.
        public float value {
            get { return current; }
            set {
                if (value != current) {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
