/*
 * Static wrappers over Unity's unscaled time and frame delta, unaffected by Time.timeScale
 * changes.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static float time
    {
        get
        {
            return Time.unscaledTime;
        }
    }

    public static float deltaTime
    {
        get
        {
            return Time.unscaledDeltaTime;
        }
    }
}
