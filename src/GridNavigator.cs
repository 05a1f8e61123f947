/*
 * Moves an NGUI scroll panel so that a given grid item index comes into view, either animated by a
 * SpringPanel or set at once. Both entry points find the UIPanel above the grid and get a target
 * panel position from CalculatePosition. CalculatePosition turns the index into a line and offsets
 * it to centre the line or align it to the top or left edge. It then adds the panel's current
 * position plus its clip offset and, unless told to skip, clamps the result with ClampPosition.
 * JumpToIndex writes that position straight into the panel and updates the SpringPanel target on
 * the scroll axis.
 */
using ScrollGrid;
using UnityEngine;

public class GridNavigator 
{
    public GridNavigator() { }
    
    /// <summary>
    /// Does nothing when the grid has no UIPanel ancestor. Otherwise it starts a spring toward the
    /// computed position with strength 13 and gives onFinished to the spring, so the callback runs
    /// when the spring ends, not during this call.
    /// </summary>
    public static void SpringScrollTo( InfinityGrid grid, int index, bool centered, bool skipClamp = false, SpringPanel.OnFinished onFinished = null)
    {
        UIPanel panel = grid.GetComponentInParent<UIPanel> ();
        
        if (panel == null) 
        {
            return;
        }
        
        Vector3 localPos = CalculatePosition( grid, panel, index, centered, skipClamp);
        var spring = SpringPanel.Begin( panel.gameObject, localPos, 13f);
        spring.onFinished = onFinished;
    }

    /// <summary>
    /// Limits the position along the arrangement axis. Vertically y stays between -contentsPos.y
    /// and the content height minus the content offset minus the view height. Example: 25 items, 4
    /// per line, cellHeight 100, contentsPos.y 0 and view height 300 give 7 lines and bottom = 700
    /// - 0 - 300 = 400, so y ends up in [0, 400]. Horizontally x stays between the negated bound
    /// `right` and -contentsPos.x.
    /// </summary>
    public static Vector3 ClampPosition( Axis arrangement, InfinityGrid grid, Vector3 position)
    {
        Vector3 panelPos = GetPanelPosition( grid);
        // Content position measured from the panel position, which GetPanelPosition gives as local
        // position plus clip offset.
        Vector3 contentsPos = grid.ItemController.GetContentPosition () - panelPos;
        Vector2 panelClipSize = grid.GetComponentInParent<UIPanel>().GetViewSize();
        Vector3 result = new Vector3( position.x, position.y, position.z);
        
        // The line count is rounded up, so a partly filled last line still counts as a full line
        // of content.
        int totalLines = (int)Mathf.Ceil( (float)grid.DataSource._TotalDataCount / (float)grid.LayoutSettings.maxPerLine);
        if (arrangement == Axis.Vertical)
        {
            float bottom = grid.LayoutSettings.cellHeight * totalLines - contentsPos.y - panelClipSize.y;

            if( result.y <= -contentsPos.y)
            {
                result.y = -contentsPos.y;
            }
            else if( bottom < result.y)
            {
                result.y = bottom;
            }
        }
        else if (arrangement == Axis.Horizontal)
        {
            float right = -( grid.LayoutSettings.cellWidth * totalLines + contentsPos.x - panelClipSize.x);
            
            if (-contentsPos.x <= result.x)
            {
                result.x = -contentsPos.x;
            }
            else if( result.x < right)
            {
                result.x = right;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns the panel's local position plus its clip offset; the Vector2 offset becomes a
    /// Vector3 with z 0.
    /// </summary>
    private static Vector3 GetPanelPosition( InfinityGrid grid)
    {
        UIPanel panel = grid.GetComponentInParent<UIPanel>();
        
        Vector3 clipOffset =panel.clipOffset;
        return panel.transform.localPosition + clipOffset;
    }

    /// <summary>
    /// Uses the same target position as SpringScrollTo but applies it in this call, and calls
    /// onFinished synchronously before returning.
    /// </summary>
    public static void JumpToIndex( InfinityGrid grid, int index, bool centered, bool skipClamp = false, SpringPanel.OnFinished onFinished = null)
    {
        UIPanel panel = grid.GetComponentInParent<UIPanel> ();
        
        if (panel == null) 
        {
            return;
        }
        
        Vector3 localPos = CalculatePosition( grid, panel, index, centered, skipClamp);
        
        // immediate
        panel.clipOffset = Vector3.zero;
        // The clip offset is cleared first, then the transform is moved, then the offset is set to
        // the negated position, so the clip area shifts opposite to the transform.
        panel.transform.localPosition = localPos;
        panel.clipOffset = new Vector2( localPos.x, localPos.y) * -1;
        
        // A SpringPanel is fetched or added here so that its target can be kept in line with the
        // position just set.
        SpringPanel sp = panel.GetComponent<SpringPanel>();
        if (sp == null) 
        {
            sp = panel.gameObject.AddComponent<SpringPanel>();
        }
        
        // NGUI側で強制リセットがかかってしまうので、回避
        if (grid.LayoutSettings.arrangement == Axis.Vertical) 
        {
            // Only the scroll-axis component of the target changes; the other components keep
            // their previous values.
            sp.target.y = localPos.y;
        }
        else if (grid.LayoutSettings.arrangement == Axis.Horizontal)
        {
            sp.target.x = localPos.x;
        }

        // 移動完了したら　コールバックを呼ぶ
        if( onFinished != null)
        {
            onFinished();
        }
    }
    
    private static Vector3 CalculatePosition( InfinityGrid grid, UIPanel panel, int index, bool centered, bool skipClamp = false)
    {
        Vector3 localPos = Vector3.zero;
        Vector3 panelPos = grid.ItemController.GetContentPosition ();
        int line = (int)Mathf.Ceil( (float)(index / grid.LayoutSettings.maxPerLine));
        
        if (grid.LayoutSettings.arrangement == Axis.Vertical) 
        {
            //上から下へ並んでいる場合の算出
            float verOffset = -(panel.GetViewSize().y / 2) + grid.LayoutSettings.cellHeight / 2;
            if (centered == false) 
            {
                verOffset = -(panel.clipSoftness.y + grid.LayoutSettings.cellHeight) * 0.5f;
            }
            localPos = new Vector3( 0f, line * grid.LayoutSettings.cellHeight + verOffset - panelPos.y, 0f);
        }
        else if (grid.LayoutSettings.arrangement == Axis.Horizontal) 
        {
            //左から右へ並んでいる場合の算出
            float horOffset = panel.GetViewSize().x / 2 - grid.LayoutSettings.cellWidth / 2;
            if (centered == false)
            {
                horOffset = -(panel.clipSoftness.x + grid.LayoutSettings.cellWidth) * 0.5f;
            }
            localPos = new Vector3(-( line * grid.LayoutSettings.cellWidth) + horOffset - panelPos.x, 0f, 0f);
        }
        
        //naviの中でセットされているクリッピング領域分を加算する
        localPos += GetPanelPosition( grid);
        
        if (skipClamp == false)
        {
            localPos = ClampPosition( grid.LayoutSettings.arrangement, grid, localPos);
        }

        return localPos;
    }
}
