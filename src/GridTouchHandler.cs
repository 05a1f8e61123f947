using UnityEngine;

public class GridTouchHandler {
    private UIScrollViewEx scrollView;
    private UIPanel panel;
    private GridTouchHandler.FrontReachedCallback onFrontReached;
    private GridTouchHandler.RearReachedCallback onRearReached;
    private bool isPressed;

    /* External file access public methods - S */
    /// <summary>
    /// UIScrolView 가 드래그 완료할 때 어느 방향으로 이동했는지 체크용 이벤트
    /// </summary>
    public delegate void FrontReachedCallback();

    /// <summary>
    /// UIScrolView 가 드래그 완료할 때 어느 방향으로 이동했는지 체크용 이벤트
    /// </summary>
    public delegate void RearReachedCallback();

    public delegate void TouchCallback();

    public enum TouchEvent {
        FRONT,
        REAR
    }

    public void AddEvent(GridTouchHandler.TouchCallback callback, GridTouchHandler.TouchEvent touchEvent) {
        if(touchEvent == TouchEvent.FRONT) {
            onFrontReached += new FrontReachedCallback(callback);
        } else {
            onRearReached += new RearReachedCallback(callback);
        }
    }

    /// <summary>
    /// 생성자
    /// </summary>
    public GridTouchHandler(GameObject owner) {
        // The owner must have a parent; both components are read from it.
        scrollView = owner.transform.parent.GetComponent<UIScrollViewEx>();
        if(null == scrollView) {
            Debug.LogError("UIScrollViewEx Component 가 없습니다. Component 를 확인하여 주세요.");
        }

        // 이벤트 구독 설정
        if(null != scrollView) {
            scrollView.onDragFinished += OnDragFinished;
        }

        panel = owner.transform.parent.GetComponent<UIPanel>();
        if(null == panel) {
            Debug.LogError("UIPanel Component 가 없습니다. Component 를 확인하여 주세요.");
        }
    }

    /// <summary>
    /// 업데이트
    /// </summary>
    public void Update() {
        isPressed = scrollView._Pressed;
    }

    /// <summary>
    /// UIScrolView 가 드래그 완료할 때 어느 방향으로 이동했는지 체크용 이벤트
    /// </summary>
    /// <param name="scrollToFront">스크롤이 시작 되는 곳으로 이동한 경우</param>
    /// <param name="scrollToRear">스크롤이 끝나는 곳으로 이동한 경우</param>
    public void SetCallbacks(GridTouchHandler.FrontReachedCallback scrollToFront, GridTouchHandler.RearReachedCallback scrollToRear) {
        // Replaces earlier callbacks; either may be null and is then skipped.
        onFrontReached = scrollToFront;
        onRearReached = scrollToRear;
    }

    /// <summary>
    /// 스크롤 끝나는 지점 직전까지 끌었는지 체크용 이벤트 (UIScrollViewEx - onDragFinished 와 바인딩 되서 처리됩니다)
    /// </summary>
    public void OnDragFinished() {
        // isPressed is the value copied in Update, so a drag finish is acted on only if Update ran
        // while the view was still pressed; Update must be called every frame.
        if(!isPressed) {
            return;
        }

        Vector3 offset = GetPushedOffset();
        if(!IsMoved(offset)) {
            return;
        }

        MovementType movementType = GetMovementType(offset);

        InvokeReachedCallback(movementType);
    }

    /// <summary>
    /// UIScrollViewEx 를 반환합니다.
    /// </summary>
    public UIScrollViewEx GetScrollView() {
        return scrollView;
    }
    /* External file access public methods - E */

    /// <summary>
    /// 이동했는지 체크
    /// </summary>
    private bool IsMoved(Vector3 offset) {
        // Offsets shorter than 0.1 count as no movement, e.g. (0.05, 0.05, 0) has length about
        // 0.07 and fires nothing.
        return 0.1f <= offset.magnitude;
    }

    /// <summary>
    /// 밀어낸 길이 구하기
    /// </summary>
    private Vector3 GetPushedOffset() {
        if(null == panel || null == scrollView) {
            // A zero offset fails IsMoved, so no callback fires when either component is missing.
            return Vector3.zero;
        }

        Bounds bounds = scrollView.bounds;
        Vector3 offset = panel.CalculateConstrainOffset(bounds.min, bounds.max);
        // Axes the view cannot scroll are zeroed so only the scrollable axis decides the
        // direction.
        if(!scrollView.canMoveHorizontally) {
            offset.x = 0f;
        }
        if(!scrollView.canMoveVertically) {
            offset.y = 0f;
        }
        return offset;
    }

    /// <summary>
    /// 밀어낸 범위에 따른 이동 타입 반환
    /// </summary>
    private MovementType GetMovementType(Vector3 offset) {
        // The signs differ per axis: positive x means REAR, but positive y means FRONT. Any other
        // movement setting, or zero on the axis, gives NOT.
        if(scrollView.movement == UIScrollView.ScrollMovement.Horizontal) {
            // 가로 이동인지 체크
            if(0f < offset.x) {
                return MovementType.REAR;
            } else if(offset.x < 0f) {
                return MovementType.FRONT;
            }
        } else if(scrollView.movement == UIScrollView.ScrollMovement.Vertical) {
            // 세로 이동인지 체크
            if(0f < offset.y) {
                return MovementType.FRONT;
            } else if(offset.y < 0f) {
                return MovementType.REAR;
            }
        }

        return MovementType.NOT;
    }

    /// <summary>
    /// 스크롤 끝나는 지점 직전까지 끌었을 시 호출됩니다.
    /// </summary>
    private void InvokeReachedCallback(MovementType movementType) {
        if(movementType == MovementType.FRONT && null != onFrontReached) {
            onFrontReached();
        } else if(movementType == MovementType.REAR && null != onRearReached) {
            onRearReached();
        }
    }

    private enum MovementType {
        NOT,
        FRONT,
        REAR
    }
}
