/*
 * Static float helpers that evaluate one-dimensional quadratic and cubic Bezier curves, measure
 * the angle between two 2D vectors, and wrap degrees. Vector2ToDegree builds on Vector2ToRadian,
 * which uses CrossProduct2 to sign the angle when a direction-aware result is requested.
 */
using UnityEngine;

public class UtilityMathFunction
{
    public static float QuadraticBezier(
        float i_point0,
        float i_point1,
        float i_point2,
        float i_period)
    {
        // Out-of-range periods are pinned to an endpoint, so 1.5 acts as 1 and returns i_point2.
        i_period = Mathf.Clamp(i_period, 0, 1);

        return (1 - i_period) * (1 - i_period) * i_point0 +
               2 * i_period * (1 - i_period) * i_point1 +
               i_period * i_period * i_point2;
    }

    public static float CubicBezier(
        float i_point0,
        float i_point1,
        float i_point2,
        float i_point3,
        float i_period)
    {
        i_period = Mathf.Clamp(i_period, 0, 1);

        return (1 - i_period) * (1 - i_period) * (1 - i_period) * i_point0 +
               3 * i_period * (1 - i_period) * (1 - i_period) * i_point1 +
               3 * i_period * i_period * (1 - i_period) * i_point2 +
               i_period * i_period * i_period * i_point3;
    }

    public static float Vector2ToRadian(Vector2 i_vector1, Vector2 i_vector2, bool i_calculateAround = false)
    {
        float magnitude1 = i_vector1.magnitude;
        float magnitude2 = i_vector2.magnitude;

        float cosTheta = Vector2.Dot(i_vector1, i_vector2) / (magnitude1 * magnitude2);

        // The clamp keeps float rounding from pushing the ratio just past ±1, where Acos would
        // return NaN.
        float theta = Mathf.Acos(Mathf.Clamp(cosTheta, -1.0f, 1.0f));

        // A negative cross product means the turn from vector1 to vector2 is clockwise, so the
        // angle is negated.
        if (i_calculateAround && CrossProduct2(i_vector1, i_vector2) < 0)
        {
            theta *= -1;
        }

        return theta;
    }

    public static float Vector2ToDegree(Vector2 i_vector1, Vector2 i_vector2, bool i_calculateAround = false)
    {
        float theta = Vector2ToRadian(i_vector1, i_vector2, i_calculateAround);
        float radianToDegree = theta * Mathf.Rad2Deg;
        // This shifts the signed result into 0 to 360, so -90 becomes 270.
        if (i_calculateAround && radianToDegree < 0)
        {
            radianToDegree += 360f;
        }

        return radianToDegree;
    }

    // @biref: 二次元ベクトルの外積を算出
    public static float CrossProduct2(Vector2 i_value1, Vector2 i_value2)
    {
        return i_value1.x * i_value2.y - i_value1.y * i_value2.x;
    }

    public static float DegreeAround(float i_degree)
    {
        // Only one 360 is subtracted, so 725 gives 365, and negative input is returned unchanged.
        if (i_degree >= 360) { return i_degree = i_degree - 360; }
        return i_degree;
    }
}
