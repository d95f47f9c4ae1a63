// Stand-in for TextMeshPro.
using UnityEngine;

namespace TMPro;

public class TMP_Text : Component { public string text = ""; }
/// <summary>
/// Here a TMP_Text subclass; TextMeshPro's input field is a Selectable with a separate text
/// component.
/// </summary>
public class TMP_InputField : TMP_Text { }
