/*
 * Reports which way a UIPanel has moved between calls to Update, along the axis set in the scroll
 * info. The panel is looked up once, at construction, on the owner or its nearest ancestor. Each
 * Update moves the current direction into the previous one. It then compares the panel's local
 * position with the position stored last time and stores the new position for the next call.
 */
using SerializeInfo = ScrollGrid.SerializeInfo;

//
//  This class Checking Using Widget Scrolling Direction.
//
public class ScrollMonitor
{
    public Direction _CurrentScrollDir
    {
        get { return currentScrollDir; }
        private set { }
    }

    public Direction _PrevScrollDir
    {
        get { return prevScrollDir; }
        private set { }
    }

    UIPanel mPanel;
    SerializeInfo scrollInfo;
    UnityEngine.Vector3 prevPosition = UnityEngine.Vector3.zero;
    Direction currentScrollDir = Direction.NOT;
    Direction prevScrollDir = Direction.NOT;

    public ScrollMonitor(UnityEngine.GameObject owner, SerializeInfo scrollInfo)
    {
        if (null != owner)
        {
            mPanel = owner.gameObject.GetComponent<UIPanel>();

            // UIPanel 이 없다면 상위 컴포넌트 중에 존재하는 UIPanel 정보를 탐색한다 
            if (null == mPanel)
            {
                for (UnityEngine.Transform parentTr = owner.gameObject.transform.parent;
                    null != parentTr && null == mPanel;
                    parentTr = parentTr.parent)
                {
                    mPanel = parentTr.gameObject.GetComponent<UIPanel>();
                }
            }
        }

        this.scrollInfo = scrollInfo;
    }

    public void Update()
    {
        // The old direction is saved before recomputing, and the position is stored only
        // afterwards, so the comparison always uses the position from the previous Update.
        prevScrollDir = currentScrollDir;
        currentScrollDir = CalcScrollDirection();
        if (null != mPanel)
            prevPosition = mPanel.transform.localPosition;
    }

    private Direction CalcScrollDirection()
    {
        if (null == mPanel)
        {
            UnityEngine.Debug.LogError("mPanel Is Null");
            return Direction.NOT;
        }

        // The stored position starts at zero, so the first Update reports movement unless the
        // panel sits at the origin.
        if (prevPosition == mPanel.transform.localPosition)
        {
            return Direction.NOT;
        }

        Direction scrollDir = Direction.NOT;

        switch (scrollInfo.arrangement)
        {
            case Axis.Vertical:
                // A rising y, for example from 0 to 30, gives UP. Any other change gives DOWN.
                scrollDir = (mPanel.transform.localPosition.y > prevPosition.y) ?
                    Direction.UP :
                    Direction.DOWN;
                break;
            case Axis.Horizontal:
                // A falling x, for example from 10 to 4, gives RIGHT. Arrangements other than
                // these two axes return NOT.
                scrollDir = (mPanel.transform.localPosition.x < prevPosition.x) ?
                    Direction.RIGHT :
                    Direction.LEFT;
                break;
        }

        return scrollDir;
    }
}
