/*
 * When UpdateColor is called, copies the current UIColorPicker's value onto this object's
 * UIWidget, doing nothing if no picker is current.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class SetColorPickerColor : MonoBehaviour
{
    [System.NonSerialized] private UIWidget mWidget;

    /// Clone the color picker's color.

    public void UpdateColor()
    {
        if (mWidget == null) mWidget = GetComponent<UIWidget>();
        if (UIColorPicker.current != null) mWidget.color = UIColorPicker.current.value;
    }
}
