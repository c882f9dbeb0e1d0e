using UnityEngine;

public class ContinuePage : BasePage {
    /// <summary>
    /// Set once the player chose to continue; the next modern map starts at the check point.
    /// </summary>
    public static bool Watched;
}
