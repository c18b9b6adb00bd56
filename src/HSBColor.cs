/*
 * Holds a colour as hue, saturation and brightness and converts it to an opaque Unity Color with
 * the six-sector HSV formula.
 */
using UnityEngine;

//色相、饱和度、亮度，取值0~1
public struct HSBColor
{
    private float h, s, b;

    public HSBColor(float h, float s, float b)
    {
        this.h = h;
        this.s = s;
        this.b = b;
    }

    public Color ToColor()
    {
        // The hue wraps into [0,1) and spreads over six sectors. For example, h 0.5 gives hh 3, i
        // 3 and f 0. With s 1 and b 1 that is (p,q,b) = (0,1,1), cyan.
        float hh = (h - Mathf.Floor(h)) * 6f;
        int i = (int)hh;
        float f = hh - i;
        float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
        switch (i)
        {
            case 0: return new Color(b, t, p, 1f);
            case 1: return new Color(q, b, p, 1f);
            case 2: return new Color(p, b, t, 1f);
            case 3: return new Color(p, q, b, 1f);
            case 4: return new Color(t, p, b, 1f);
            default: return new Color(b, p, q, 1f);
        }
    }
}
