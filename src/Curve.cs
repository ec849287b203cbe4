/*
 * Fits a parabola y = A·x² + B·x + C through the points XY1, XY2 and XY3 with GetABC, then
 * InX_OutY evaluates it at X and stores the result in Y. GetABC must run first, because InX_OutY
 * reads only A, B and C.
 */
using UnityEngine;

public class Curve : MonoBehaviour
{
    public Vector2 XY1;
    public Vector2 XY2;
    public Vector2 XY3;
    public float A;
    public float B;
    public float C;
    public float X;
    public float Y;

    public Curve()
    {
    }

    public void GetABC()
    {
        float x1 = XY1.x;
        float y1 = XY1.y;
        float x2 = XY2.x;
        float y2 = XY2.y;
        float x3 = XY3.x;
        float y3 = XY3.y;
        // If two of the points share an x value, this denominator is zero, and the float division
        // gives infinity or NaN rather than throwing.
        A = ((y2 - y1) * (x3 - x1) - (y3 - y1) * (x2 - x1)) / ((x3 - x1) * (x2 * x2 - x1 * x1) - (x2 - x1) * (x3 * x3 - x1 * x1));
        B = (y2 - y1 - A * (x2 * x2 - x1 * x1)) / (x2 - x1);
        C = y1 - A * x1 * x1 - B * x1;
    }

    public void InX_OutY()
    {
        // Example: with A = 1, B = 0, C = 2 and X = 3, Y becomes 11.
        Y = A * X * X + B * X + C;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
