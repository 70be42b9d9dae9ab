/*
 * Keeps shared string values in static fields so other code can use a field instead of repeating
 * the text, and declares a Killable contract with one Kill method outside the allazo namespace.
 */
using UnityEngine;

namespace allazo
{
    public class StaticVariables
    {
        public static string horizontal = "Horizontal";
        public static string vertical = "Vertical";
        public static string animHorizontal = "horizontal";
        public static string animVertical = "vertical";
        public static string animRun = "run";
        public static string animArmed = "armed";
        public static string canMove = "canMove";
        public static string tagMom = "Mom";
        public static string drawGun = "DrawGun";
        public static string babyIdle = "Idle";
        public static string babyCrawling = "Crawling";
        public static string babyFrantic = "Frantic Crawling";
        /// <summary>
        /// Holds the same text as babyIdle, so a comparison against either field matches the same
        /// string.
        /// </summary>
        public static string gruntIdle = "Idle";
        public static string gruntHeadbutt = "Headbutt";
        public static string gruntWalking = "Walking";
        public static string flyDeath = "FlyDeath";
    }
}

public interface Killable
{
    void Kill();
}
