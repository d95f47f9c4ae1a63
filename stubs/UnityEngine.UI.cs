// Stand-in for Unity UI.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Button : Component, IPointerClickHandler
{
    public bool interactable = true;
    public ButtonClickedEvent onClick = new();
    public void OnPointerClick(PointerEventData eventData)
    {
        // Only interactable is checked; Unity also requires a left click and an active button.
        if (interactable) onClick.Invoke();
    }
    public class ButtonClickedEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

public class Image : Component { public Sprite sprite; }
