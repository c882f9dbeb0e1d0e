/*
 * Gives platform_base a range of Radius along x only, 2 unless set otherwise.
 */
using UnityEngine;

public class platform_horizontal : platform_base {
    public float Radius = 2;

    protected override Vector2 Range() {
        return Vector2.right * Radius;
    }
}
