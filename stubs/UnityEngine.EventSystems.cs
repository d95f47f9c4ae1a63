// Stand-in for UnityEngine.EventSystems.
namespace UnityEngine.EventSystems;

public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
/// <summary>
/// Built with no EventSystem here; Unity's PointerEventData constructor requires one.
/// </summary>
public class PointerEventData { }
