// Replacement for the two NGUI widgets the game uses (NGUI is a paid Unity plug-in no registry serves):
// UISlider keeps the slider's value, UILabel its text, which is printed when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UILabel : MonoBehaviour
{
    string shown = "";
    public string text
    {
        get => shown;
        set { if (value != shown) PlayerLoop.Say($"[label] {name}: {value}"); shown = value; }
    }
}
