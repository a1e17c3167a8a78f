/*
 * Holds a colour as hue in whole degrees plus saturation, lightness and alpha in 0..1, and
 * converts to and from Unity's RGB Color. Property setters clamp their inputs, while the
 * constructors store values as given.
 */
using UnityEngine;

public class ColorHsl
{
    int _h;
    float _s, _l, _a;

    public ColorHsl()
    {
        this._h = 0;
        this._s = this._l = 0f;
        this._a = 1f;
    }

    public ColorHsl(int _h, float _s, float _l)
    {
        this._h = _h;
        this._s = _s;
        this._l = _l;
        this._a = 1f;
    }

    public ColorHsl(int _h, float _s, float _l, float _a) : this(_h, _s, _l)
    {
        this._a = _a;
    }

    public ColorHsl(ColorHsl c)
    {
        this._h = c._h;
        this._s = c._s;
        this._l = c._l;
        this._a = c._a;
    }

    /// <summary>
    /// Only the max and min of this array are used, so the channel order does not matter. Example:
    /// pure red gives max 1, min 0, l 0.5, hue 0 and s 1.
    /// </summary>
    public ColorHsl(Color c)
    {
        this._a = c.a;

        // Source: http://www.rapidtables.com/convert/color/rgb-to-hsl.htm
        float[] colors = new float[]{ c.r, c.b, c.g };
        float max = Mathf.Max(colors), min = Mathf.Min(colors);
        float delta = max - min;
        this._l = (max + min) / 2f;

        float tmp_h = 0f;
        if (delta == 0f)
        {
            tmp_h = 0f;
        }
        else if (max == c.r)
        {
            tmp_h = (c.g - c.b) / delta % 6f;
        }
        else if (max == c.g)
        {
            tmp_h = ((c.b - c.r) / delta) + 2f;
        }
        else if (max == c.b)
        {
            tmp_h = ((c.r - c.g) / delta) + 4f;
        }
        // C# % keeps the sign of the dividend, so a sector of -0.5 becomes 5.5, which gives a hue
        // of 330.
        if (tmp_h < 0f)
            tmp_h += 6f;
        // Truncates to whole degrees.
        this._h = (int)(60 * tmp_h);

        // A grey has saturation 0, and this branch also avoids dividing by zero when l is 0 or 1.
        if (delta == 0f)
            this._s = 0f;
        else
            this._s = delta / (1f - Mathf.Abs((2f*this._l) - 1f));
    }

    public int h
    {
        get {
            return this._h;
        }
        // Clamps instead of wrapping; 360 still converts like 0 because getRGBColor takes the hue
        // modulo 360.
        set {
            if (value > 360)
                value = 360;
            if (value < 0)
                value = 0;
            this._h = value;
        }
    }

    public float s
    {
        get
        {
            return this._s;
        }
        set
        {
            if (value > 1f)
                value = 1f;
            if (value < 0f)
                value = 0f;
            this._s = value;
        }
    }

    public float l
    {
        get
        {
            return this._l;
        }
        set
        {
            if (value > 1f)
                value = 1f;
            if (value < 0f)
                value = 0f;
            this._l = value;
        }
    }

    public float a
    {
        get
        {
            return this._a;
        }
        set
        {
            if (value > 1f)
                value = 1f;
            if (value < 0f)
                value = 0f;
            this._a = value;
        }
    }

    /// <summary>
    /// Chroma is the span from the smallest to the largest channel, tmp_h selects one of six
    /// 60-degree sectors, and x is the middle channel. m shifts all three channels so that the mean
    /// of max and min equals l. Example: h=120, s=1, l=0.5 gives chroma 1, tmp_h 2 and x 0, so the
    /// result is (0,1,0).
    /// </summary>
    public Color getRGBColor()
    {
        Color color = new Color();
        // Source: http://www.rapidtables.com/convert/color/hsl-to-rgb.htm
        float chroma = this._s * (1f - Mathf.Abs((2 * this._l) - 1f));
        float tmp_h = (this._h % 360) / 60f;
        float x = chroma * (1f - Mathf.Abs(tmp_h % 2 - 1f));
        float r1 = 0f, g1 = 0f, b1 = 0f;
        if (tmp_h < 1)
        {
            r1 = chroma;
            g1 = x;
        }
        else if (tmp_h < 2)
        {
            r1 = x;
            g1 = chroma;
        }   
        else if (tmp_h < 3)
        {
            g1 = chroma;
            b1 = x;
        }
        else if (tmp_h < 4)
        {
            g1 = x;
            b1 = chroma;
        }
        else if (tmp_h < 5)
        {
            r1 = x;
            b1 = chroma;
        }    
        else if (tmp_h < 6)
        {
            r1 = chroma;
            b1 = x;
        }
                
        float m = this._l - (0.5f * chroma);
        float r = r1 + m;
        float g = g1 + m;
        float b = b1 + m;
        color = new Color(r, g, b, this._a);
        return color;
    }

    /// <summary>
    /// The hue is an int, so F3 prints it with three zero decimals.
    /// </summary>
    public override string ToString()
    {
        return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", this._h, this._s, this._l, this._a);
    }
}
