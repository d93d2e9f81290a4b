/*
 * A mutable x/y pair; the point property builds a new Vector2 on read and copies x and y on write.
 */
using UnityEngine;

/// <summary>
/// 屏幕坐标点
/// </summary>
public class Point
{
    public float x;
    public float y;

    public Point(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Point(Vector2 v)
    {
        x = v.x;
        y = v.y;
    }

    public Vector2 point
    {
        get { return new Vector2(x, y); }
        set { x = value.x; y = value.y; }
    }
}
