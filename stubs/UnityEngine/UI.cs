// A plain stand-in for Unity's UI, events, event system and TextMesh Pro, written for this
// project's scripts and host: not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity events, UI controls and TextMesh Pro widgets as plain fields, with Click,
    /// Append and the layout group's Update as the points the host drives.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>A copy for a cloned object: listeners on objects of the original point at their copies.</summary>
        internal UnityEventBase Clone(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in calls)
            {
                var target = call.Target is Object ? remap(call.Target) : call.Target;
                copy.calls.Add(target == call.Target ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
            }
            return copy;
        }

        protected void Call(params object[] args)
        {
            foreach (var call in calls.ToList())
            {
                try
                {
                    call.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Engine.Error(e.InnerException);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => Call();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;

        void Awake() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click by the host's pointer: only an active, interactable button takes it.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !interactable) return false;
            if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject;
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    /// <summary>Sets its active children's anchoredPosition in order, spacing apart.</summary>
    public class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        void Update()
        {
            var children = transform.children.Where(c => c.gameObject.activeSelf).OfType<RectTransform>().ToList();
            for (int i = 0; i < children.Count; i++)
                children[i].anchoredPosition = this is VerticalLayoutGroup ? new Vector2(0, -i * spacing) : new Vector2(i * spacing, 0);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public int value;
        public List<OptionData> options = new List<OptionData>();
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable
    {
        public string text = "";
        public int caretPosition;
        public TMP_InputValidator inputValidator;

        /// <summary>A typed character: the validator edits the text itself; without one it is appended.</summary>
        public void Append(char input)
        {
            if (inputValidator == null)
            {
                // Without a validator the character always goes at the end and the caret follows
                // it; TextMesh Pro inserts at the caret.
                text += input;
                caretPosition = text.Length;
                return;
            }
            var (t, pos) = (text, caretPosition);
            inputValidator.Validate(ref t, ref pos, input);
            (text, caretPosition) = (t, pos);
        }
    }
}
