/*
 * Drives a recycling scroll grid on an NGUI panel. Awake finds the clipping UIPanel on this object
 * or its nearest ancestor and builds the helpers that track touch, scroll direction, data and item
 * creation; SetData then hands the data list to GridDataController, calling Awake first if needed.
 * Each Update polls touch and scroll direction and, while a direction is set, relocates up to ten
 * rows or columns of rolling items and re-arranges them. Insert and remove calls edit the shared
 * DataSource and then ask the data controller to rebind. After an insertion the panel is
 * re-clamped on the next frame, and in snap mode short vertical content is moved so its top meets
 * the clip top.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using GridLayoutOptions = ScrollGrid;


namespace ScrollGrid
{
    /// <summary>
    /// 아이템 Rolling 기능 Grid (Clipping Panel 필수)<br/>
    /// 사용방법
    /// - 사용할 Grid를 만들고 Pivot 위치를 중심을 잡는다(두줄 또는 Grid의 절반크기 만큼 +- 되어야 한다)
    /// - 개체에 이 스크립트를 넣는다
    /// - 설정값을 넣고 Script의 실행버튼 클릭
    /// - 사용할 아이템을 만들고 InfinityGridItem 스크립트를 넣는다
    /// - Instantiate후 초기화 함수 호출
    /// </summary>
    public class InfinityGrid : UIWidgetContainer
    {
        //! Panel Component
        private UIPanel _GridPanel = null;
        //! 아이템들을 Instantiate해서 생성
        private GridDataController _CreateItem = null;
        //! 기본 설정
        public GridLayoutOptions.SerializeInfo LayoutSettings;

        /// <summary>
        /// Shared data store read by the navigation and rolling code; ScrollToIndex, InsertItems
        /// and RemoveItems return without action while it is null.
        /// </summary>
        public DataSource _DataStorage;

        public DataSource DataSource { get { return _DataStorage; } set { _DataStorage = value; } }

        public GridItemController ItemController;

        //! 현재 스크롤 방향을 저장
        private ScrollMonitor _ScrollDirData = null;

        //! 메모리 최적화 함수
        private ScrollDirectionTracker _MemoryClear = null;

        //! 아이템 Rolling 작업
        public RollingGridController RollingPanel;

        public GridScrollFactory ScrollBinder;

        private GridTouchHandler _PanelEventor = null;

        /// <summary>
        /// Running total of items relocated by RelocateItems since the last memory clear;
        /// _FuncMemoryClear compares it with the configured threshold and resets it to zero.
        /// </summary>
        private int _ShowRollItemCount;

        private bool _Initialized = false;

        /// <summary>
        /// COH와 연결되는 객체
        /// </summary>
        private UICenterOnChild _CenterOnHelper = null;

        /// <summary>
        /// Multicast delegate built up by AddListener; the onCenter handler set in Awake invokes it
        /// only when it is non-null.
        /// </summary>
        private UICenterOnChild.CenterChangedHandler _CenterCallback;

        /// <summary>
        /// Upper bound on rows or columns relocated in one Update; _FuncScrollDirEvent stops
        /// earlier when a pass relocates nothing.
        /// </summary>
        private int _MaxCreatePerFrame = 10;

        /// <summary>
        /// Editor action that lays out the existing children with a temporary UIGrid configured
        /// from LayoutSettings, then removes that UIGrid component so only the resulting child
        /// positions remain.
        /// </summary>
        [ContextMenu("Execute")]
        public virtual void Execute()
        {
            UIGrid ex = _GameGrid;

            _InitializeSetting(ex);
            ex.Reposition();
            UnityEngine.Object.DestroyImmediate(ex);
        }

        /// <summary>
        /// Returns this object's UIGrid, adding one when none exists, so Execute always has a grid
        /// to configure.
        /// </summary>
        private UIGrid _GameGrid
        {
            get
            {
                UIGrid grid = GetComponent<UIGrid>();
                if (grid == null)
                {
                    grid = gameObject.AddComponent<UIGrid>();
                }

                return grid;
            }
        }

        private void _InitializeSetting(UIGrid _NormalGrid)
        {
            _NormalGrid.cellWidth = LayoutSettings.cellWidth;
            _NormalGrid.cellHeight = LayoutSettings.cellHeight;
            _NormalGrid.arrangement = (UIGrid.Arrangement)Enum.Parse(typeof(UIGrid.Arrangement), LayoutSettings.arrangement.ToString());
            _NormalGrid.sorting = (UIGrid.Sorting)Enum.Parse(typeof(UIGrid.Sorting), LayoutSettings.arrangement.ToString());
            // The pivot is fixed to Top whatever LayoutSettings holds.
            _NormalGrid.pivot = UIWidget.Pivot.Top;
        }

        /// <summary>
        /// COH기능이 체크되어있는지?
        /// </summary>
        public UICenterOnChild CenterOnChild { get { return _CenterOnHelper; } }

        /// <summary>
        /// 최초 초능력 - 초기화가 되어있지 않으면 Game시작하자마자 초기화
        ///             - MakeSure Initialize
        /// </summary>
        void Awake()
        {
            // This guard lets SetData call Awake again safely; once initialized, the helpers are
            // not rebuilt.
            if (_Initialized)
            {
                return;
            }

            _GridPanel = this.gameObject.GetComponent<UIPanel>();
            if (_GridPanel == null)
            {
                // Walks up the parents and stops at the first ancestor with a UIPanel, so the
                // nearest panel wins.
                for (Transform parent = this.gameObject.transform.parent; parent != null && _GridPanel == null; parent = parent.parent)
                {
                    _GridPanel = parent.gameObject.GetComponent<UIPanel>();
                }
            }

            // Only logs; initialization continues even when the panel's clip offset is non-zero.
            if (_GridPanel.clipOffset.x != 0 || _GridPanel.clipOffset.y != 0)
            {
                Debug.LogError(gameObject.name.ToString() + " Error : clipOffset.x, y should be 0");
            }

            // Each helper receives this grid or its GameObject; Update, GetScrollView and the data
            // methods rely on them, so they must exist before SetData runs.
            _ScrollDirData = new ScrollMonitor(this.gameObject, LayoutSettings);
            _MemoryClear = new ScrollDirectionTracker();
            ItemController = new GridItemController(this);
            _PanelEventor = new GridTouchHandler(this.gameObject);
            _CreateItem = new GridDataController(this);
            ScrollBinder = GridScrollFactory.Create2(this);
            _MaxCreatePerFrame = 10;
            if (_CenterOnHelper != null)
            {
                _CenterOnHelper.Recenter();
            }

            _Initialized = true;

            // A UICenterOnChild on this object enables centering: the centered child's TweenScale
            // is played, and ScrollToIndex and SpringToIndex recenter after their spring finishes.
            _CenterOnHelper = GetComponent<UICenterOnChild>();
            if (_CenterOnHelper != null)
            {
                AddListener(new UICenterOnChild.CenterChangedHandler(_COHCB));
                // The handler is assigned once and forwards to _CenterCallback, so listeners added
                // later through AddListener are also called.
                _CenterOnHelper.onCenter = delegate(GameObject go) { if (_CenterCallback != null) _CenterCallback(go); };
            }
        }

        /// <summary>
        /// Per-frame order: touch input, then scroll direction, then item relocation based on that
        /// direction, then the memory-clear counter check.
        /// </summary>
        private void Update()
        {
            _PanelEventor.Update();
            _ScrollDirData.Update();

            _FuncScrollDirEvent();
            _FuncMemoryClear();
        }

        public void SetData(List<object> gridData, GameObject realGridItem)
        {
            if (_Initialized == false)
            {
                this.Awake();
            }

            // The caller's items are copied into a new list, so later Add or Remove calls on the
            // caller's list do not change what the data controller received.
            List<object> cloneInitData = new List<object>();
            cloneInitData.AddRange(gridData);

            _CreateItem.InitializeWithPrefab(cloneInitData, realGridItem);

            if (_CenterOnHelper != null)
            {
                _CenterOnHelper.Recenter();
            }


            // Clamps the content into the panel immediately and installs the drag-finished
            // handler, replacing any earlier onDragFinished delegate; the other SetData overload
            // does neither.
            GetScrollView().RestrictWithinBounds(true);
            GetScrollView().onDragFinished = new UIScrollView.OnDragNotification(_ScrollPanelDrageFinish);

            _Initialized = true;
        }


        /// <summary>
        /// Variant without a prefab: the data controller builds from items it already has, and no
        /// bounds clamp or drag handler is installed here.
        /// </summary>
        public void SetData(List<object> gridData)
        {
            if (_Initialized == false)
            {
                this.Awake();
            }

            _CreateItem.InitializeFromItems(gridData);

            if (_CenterOnHelper != null)
            {
                _CenterOnHelper.Recenter();
            }

            _Initialized = true;
        }


        /// <summary>
        ///! Center Child On Grid
        /// 초기화 시점이후에 사용할수 있다
        /// </summary>
        /// <param name="iDataIndex">this.cs의 gridDataList에서 위치한 인덱스를 주면 해당 위치에 중앙 출력</param>
        public void ScrollToIndex(int iDataIndex)
        {
            // Returns silently before data initialization, when there is no data source, or when
            // the index is not below the total data count.
            if (_CreateItem._Initialized == false)
            {
                return;
            }

            if (_DataStorage == null ||
                _DataStorage._TotalDataCount <= iDataIndex)
            {
                return;
            }

            // With an enabled UICenterOnChild the jump passes a finish callback that recenters;
            // otherwise no callback is passed.
            if (_CenterOnHelper != null &&
                _CenterOnHelper.enabled == true)
            {
                GridNavigator.JumpToIndex(this, iDataIndex, true, true, new SpringPanel.OnFinished(_CenterOnSpringFinish));
            }
            else
            {
                GridNavigator.JumpToIndex(this, iDataIndex, true, false, null);
            }
        }

        /// <summary>
        /// Unlike ScrollToIndex, performs no initialization or range checks before delegating.
        /// </summary>
        public void JumpToIndex(int iDataIndex)
        {
            GridNavigator.JumpToIndex(this, iDataIndex, true, false, null);
        }

        /// <summary>
        ///! Center Child On Grid (Timing)
        /// 초기화 시점이후에 사용할수 있다
        /// </summary>
        /// <param name="iDataIndex">this.cs의 gridDataList에서 위치한 인덱스를 주면 해당 위치에 중앙 출력</param>
        /// <param name="timing">true=True는 Spring기능 사용 , false는 안 쓴다</param>
        public void SpringToIndex(int iDataIndex, bool timing = true)
        {
            // Always passes the recenter callback, which does nothing when no UICenterOnChild was
            // found.
            GridNavigator.SpringScrollTo(this, iDataIndex, timing, true, new SpringPanel.OnFinished(_CenterOnSpringFinish));
        }

        /// <param name="start"> 이 위치에 데이터를 넣는다. </param>
        /// <param name="gridData"> 넣을 data list </param>
        public void InsertItems(int start, List<object> gridData)
        {
            if (_CreateItem._Initialized == false)
            {
                return;
            }

            if (_DataStorage == null || gridData == null)
            {
                return;
            }

            _DataStorage.InsertData(start, gridData);
            _CreateItem.AddData();

            // In snap mode the panel is disabled now and re-enabled one frame later by
            // _CreateNEWItemPanelStateSetting, which also repositions the content; without snap,
            // only a bounds restrict runs on the next frame.
            if (GetScrollView().Snap)
            {
                _GridPanel.enabled = false;
                StartCoroutine(_RefreashPanelCoroutine());
            }
            else
            {
                StartCoroutine(_RestrictCoroutine());
            }
        }

        /// <summary>
        /// start부터 count개의 데이터를 지운다.
        /// </summary>
        public void RemoveItems(int start, int count)
        {
            if (_CreateItem._Initialized == false)
            {
                return;
            }

            if (_DataStorage == null)
            {
                return;
            }

            // Item state is saved before the removal, because RemoveData rebinds the visible
            // items.
            _SaveRollGridItemState();
            _DataStorage.RemoveData(start, count);
            _CreateItem.RemoveData();
        }

        /// <summary>
        /// Asks every rolling object that carries an InfinityGridItem to store its state; objects
        /// without that component are skipped.
        /// </summary>
        public void _SaveRollGridItemState()
        {
            for (int i = 0; i < RollingPanel.RollingObjList.Count; ++i)
            {
                InfinityGridItem cloneObj = RollingPanel.RollingObjList[i].Target.GetComponent<InfinityGridItem>();
                if (cloneObj)
                {
                    cloneObj._SaveState();
                }
            }
        }

        public void AddListener(GridTouchHandler.TouchCallback f, GridTouchHandler.TouchEvent evt)
        {
            _PanelEventor.AddEvent(f, evt);
        }

        public Direction GetScrollDirection()
        {
            return _ScrollDirData._CurrentScrollDir;
        }

        /// <summary>
        /// Returns null until Awake has created the touch handler; the snap and restrict methods
        /// call members on the result directly.
        /// </summary>
        public UIScrollViewEx GetScrollView()
        {
            if (_PanelEventor == null)
            {
                return null;
            }

            return _PanelEventor.GetScrollView();
        }

        public void AddListener(UICenterOnChild.CenterChangedHandler c)
        {
            _CenterCallback += c;
        }

        // 어디서든 쓸 패널
        public UIPanel GetPanel()
        {
            return _GridPanel;
        }

        public void UpdateGridItem()
        {
            RollingPanel.UpdateGridItem();
        }

        /// <summary>
        /// No relocation happens while the direction is NOT or before RollingPanel is assigned. A
        /// fast fling may need several rows: up to ten passes run this frame, and the loop breaks
        /// at the first pass that relocates zero items.
        /// </summary>
        private void _FuncScrollDirEvent()
        {
            if (_ScrollDirData._CurrentScrollDir == Direction.NOT)
            {
                return;
            }

            if (RollingPanel == null)
            {
                return;
            }

            for (int i = 0; i < _MaxCreatePerFrame; ++i)
            {
                int size = CreateOneRowColumn();
                if (size == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Create one Row or Column
        /// </summary>
        private int CreateOneRowColumn()
        {
            // Order: the rolling controller reacts to the direction, items are rebound to data,
            // then positions are laid out and, if keepWithinPanel is set, constrained into the
            // panel.
            RollingPanel.HandleScroll(_ScrollDirData._CurrentScrollDir);

            int createSize = _InstanceRollingItem();

            RollingPanel.ArrangeItems(LayoutSettings);

            if (LayoutSettings.keepWithinPanel)
            {
                if (_GridPanel != null)
                {
                    _GridPanel.ConstrainTargetToBounds(transform, true);
                }
            }
            return createSize;
        }

        private int _InstanceRollingItem()
        {
            // LayoutSettings is passed by ref, so RelocateItems can change the settings stored in
            // this component.
            int showCount = RollingPanel.RelocateItems(_DataStorage._TotalDataList, _ScrollDirData._CurrentScrollDir, ref LayoutSettings);
            _ShowRollItemCount += showCount;
            return showCount;
        }

        /// <summary>
        /// Example with a threshold of 50: once 51 items have been relocated, Evaluate is consulted
        /// each frame with the current and previous direction, and the counter returns to zero only
        /// when it reports true.
        /// </summary>
        private void _FuncMemoryClear()
        {
            if (LayoutSettings.memoryClear == null)
            {
                return;
            }

            if (!LayoutSettings.memoryClear._useMemoryClear)
            {
                return;
            }

            if (_ShowRollItemCount <= LayoutSettings.memoryClear._clearMeoryRollingDataCount)
            {
                return;
            }

            bool isAffectedMemClear = _MemoryClear.Evaluate(_ScrollDirData._CurrentScrollDir, _ScrollDirData._PrevScrollDir);
            if (isAffectedMemClear == false)
            {
                return;
            }

            _ShowRollItemCount = 0;
        }

        private void _CenterOnSpringFinish()
        {
            if (_CenterOnHelper != null)
            {
                _CenterOnHelper.Recenter();
            }
        }

        /// <summary>
        /// Centered-child handler that plays the child's TweenScale forward; a null child or a
        /// child without a TweenScale is ignored.
        /// </summary>
        private void _COHCB(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            _COHCB(go.GetComponent<TweenScale>());
        }

        private void _COHCB(TweenScale tweenScale)
        {
            if (tweenScale == null)
            {
                return;
            }

            tweenScale.Play(true);
        }

        /// <summary>
        /// Installed by the prefab SetData overload; after a drag it adjusts the position only in
        /// snap mode.
        /// </summary>
        private void _ScrollPanelDrageFinish()
        {
            if (GetScrollView().Snap)
            {
                _ScrollPanel_SnapSetting();
            }
        }

        /// <summary>
        /// Waits one frame, then re-enables and positions the panel that InsertItems disabled.
        /// </summary>
        IEnumerator _RefreashPanelCoroutine()
        {
            yield return null;
            _CreateNEWItemPanelStateSetting();
        }

        IEnumerator _RestrictCoroutine()
        {
            yield return null;
            GetScrollView().RestrictWithinBounds(true);
        }

        /// <summary>
        /// Works only for vertical movement. Content taller than the view is restricted normally;
        /// shorter content is sprung so its top meets the clip top, with a SpringPanel added on
        /// demand and enabled to animate.
        /// </summary>
        private void _ScrollPanel_SnapSetting()
        {
            if (GetScrollView().movement != UIScrollView.Movement.Vertical)
            {
                return;
            }

            if (GetScrollView().bounds.size.y > GetPanel().GetViewSize().y)
            {
                GetScrollView().RestrictWithinBounds(true, false, true);
            }
            else
            {
                SpringPanel sPanel = GetPanel().GetComponent<SpringPanel>();
                if (sPanel == null)
                {
                    sPanel = GetPanel().gameObject.AddComponent<SpringPanel>();
                }

                Bounds b = GetScrollView().bounds;
                Vector3 vConstraintOffset = ComputeSnapOffset(b.min, b.max);
                Vector3 pos = GetScrollView().transform.localPosition + vConstraintOffset;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                // Only target.y is set; the x and z of the spring target keep their previous
                // values.
                sPanel.target.y = pos.y;
                sPanel.enabled = true;
            }
        }

        /// <summary>
        /// Uses the same calculation as _ScrollPanel_SnapSetting, but after re-enabling the panel
        /// it places the content at once via SetPosition and leaves the spring disabled.
        /// </summary>
        private void _CreateNEWItemPanelStateSetting()
        {
            GetPanel().enabled = true;
            if (GetScrollView().movement != UIScrollView.Movement.Vertical)
            {
                return;
            }

            if (GetScrollView().bounds.size.y > GetPanel().GetViewSize().y)
            {
                GetScrollView().RestrictWithinBounds(true, false, true);
            }
            else
            {
                SpringPanel sPanel = GetPanel().GetComponent<SpringPanel>();
                if (sPanel == null)
                {
                    sPanel = GetPanel().gameObject.AddComponent<SpringPanel>();
                }

                Bounds b = GetScrollView().bounds;
                Vector3 vConstraintOffset = ComputeSnapOffset(b.min, b.max);
                Vector3 pos = GetScrollView().transform.localPosition + vConstraintOffset;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);

                // x and z are replaced with the panel's current values, so only y changes.
                pos.x = GetPanel().transform.localPosition.x;
                pos.z = GetPanel().transform.localPosition.z;
                sPanel.SetPosition(pos);
                sPanel.target.y = pos.y;
                sPanel.enabled = false; 
            }
        }

        /// <summary>
        /// Returns a vertical offset that moves the bounds top (max.y) onto the top edge of the
        /// clip region; x stays zero. Example: clip centre y 0 and height 400 give a top of 200, so
        /// bounds max.y 250 gives offset.y -50. With soft border padding, SoftClip and softness y
        /// 10, the top is 190 and offset.y is -60.
        /// </summary>
        public virtual Vector3 ComputeSnapOffset(Vector2 Boundsmin, Vector2 max)
        {
            Vector4 finalClipRegion = _GridPanel.finalClipRegion;
            // These hold half the clip width and half the clip height.
            float left = finalClipRegion.z * 0.5f;
            float bottom = finalClipRegion.w * 0.5f;
            Vector2 vLocalBottomPos = new Vector2(max.x, max.y);
            Vector2 min = new Vector2(finalClipRegion.x - left, finalClipRegion.y - bottom);
            Vector2 mmax = new Vector2(finalClipRegion.x + left, finalClipRegion.y + bottom);

            // Adjust the position if prevented by the 'padding
            if (_GridPanel.softBorderPadding && _GridPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                min.x += _GridPanel.clipSoftness.x;
                min.y += _GridPanel.clipSoftness.y;
                mmax.x -= _GridPanel.clipSoftness.x;
                mmax.y -= _GridPanel.clipSoftness.y;
            }

            Vector2 offset = Vector2.zero;
            offset.y -= vLocalBottomPos.y - mmax.y;

            return offset;
        }
    }
}
