/*
 * Wraps an InfinityGrid behind a private constructor. Create2 logs an error and returns null for a
 * null owner, and CanScroll reports whether the owner's last item lies outside the view.
 */
using ScrollGrid;
using UnityEngine;

public class GridScrollFactory
{
    private InfinityGrid mOwner = null;

    private GridScrollFactory( InfinityGrid owner)
    {
        mOwner = owner;
    }

    public static GridScrollFactory Create2( InfinityGrid owner)
    {
        if( owner == null)
        {
            Debug.LogError( "ERROR, ScrollGrid.Interface.cs, Create(), owner is Null");
            return null;
        }
        return new GridScrollFactory( owner);
    }

    public bool CanScroll()
    {
        return mOwner.RollingPanel.IsLastItemOutOfView();
    }
}
