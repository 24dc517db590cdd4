/*
 * Horizontal-plane helpers: distance and direction between points with y ignored.
 */
using UnityEngine;

public class VectorXZ {

    public static float Distance(Vector3 a, Vector3 b) {
        return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
    }

    public static Vector3 VectorTo(Vector3 fromVect, Vector3 toVect) {
        Vector3 temp = toVect - fromVect;
        temp.y = 0;
        return temp;
    }
}
