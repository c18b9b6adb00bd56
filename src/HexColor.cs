/*
 * Parses six or eight hex digits into a Color. Alpha is 1 unless the string has eight digits.
 */
using System;
using UnityEngine;

public class HexColor
{
    //"RRGGBBAA" 或 "RRGGBB"
    public static Color HexToColor(string hex)
    {
        // Reads two digits at each offset. "FF8000" gives (1, 0.502, 0, 1).
        Func<int, float> c = i => Convert.ToInt32(hex.Substring(i, 2), 16) / 255f;
        return new Color(c(0), c(2), c(4), hex.Length >= 8 ? c(6) : 1f);
    }
}
