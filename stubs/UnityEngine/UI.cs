// Stand-in of the Unity engine API (UnityEngine): uGUI (Canvas, RectTransform, Text, Image, Button, Toggle), UnityEvent and the event system manager. Not Unity's code; written from how the game's scripts call it.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    // A UI object's transform: AddComponent<RectTransform>() takes the place of its Transform.
    public class RectTransform : Transform { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    // The last manager to wake or be enabled becomes the current one, and keeps the selected UI object.
    public class EventSystemManager : UIBehaviour
    {
        public static EventSystemManager currentSystem { get; private set; }
        public GameObject currentSelectedObject { get; private set; }

        void Awake() { currentSystem = this; }
        void OnEnable() { currentSystem = this; }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, null); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            currentSelectedObject = selected;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        // The Image on the same object is the one the button tints.
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A submit (Enter or a click) on the selected button runs its listeners.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
