/*
 * Gives platform_base a fixed range of one unit on both x and y.
 */
using UnityEngine;

public class platform_zigzag : platform_base {
    protected override Vector2 Range() {
        return new Vector2(1, 1);
    }
}
