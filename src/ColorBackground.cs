using UnityEngine;

/// <summary>
/// Editor mark that tints a field's background in the inspector; DebugOnly marks fields shown for
/// debugging.
/// </summary>
public class ColorBackground : PropertyAttribute
{
    public enum ColorType
    {
        DebugOnly
    }

    public ColorType colorType;

    public ColorBackground(ColorType colorType)
    {
        this.colorType = colorType;
    }
}
