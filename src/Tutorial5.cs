/*
 * Sets every child tween delay from the current progress bar: 0 gives 2s, 0.5 gives 1.25s, 1 gives
 * 0.5s.
 */
using UnityEngine;

public class Tutorial5 : MonoBehaviour
{
    public void UpdateTweens()
    {
        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        foreach (UITweener tw in tweeners)
        {
            tw.delay = Mathf.Lerp(2.0f, 0.5f, UIProgressBar.current.value);
        }
    }
}
