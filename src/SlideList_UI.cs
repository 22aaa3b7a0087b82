/*
 * Shows a long data list in a scroll panel with a fixed pool of row objects. Awake builds
 * theNumberOfLines × maxPerLine units, and Init binds the data and places the first units. Once
 * the data outgrows the pool, FixedUpdate reads the panel's clip offset and moves each pool row to
 * the data row that should be visible, rebinding its units through SetUIUnitPos. Update and
 * CurPageToTop use SpringPanel to pull the list back to a stored top position. Subclasses hook in
 * through the three *AfterParent methods, and SlideList_UIUnit subclasses draw each data item.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class SlideList_UI : MonoBehaviour
    {
        /// <summary>
        /// 滑动层
        /// </summary>
        public UIPanel theCridView_UIPanel;
        /// <summary>
        /// 滑动层之弹簧
        /// </summary>
        public SpringPanel theSpringPanel;
        /// <summary>
        /// UIGrid
        /// </summary>
        public UIGrid theUIGrid;
        /// <summary>
        /// UIUnit
        /// </summary>
        public SlideList_UIUnit theUIUnitTemp;

        /// <summary>
        /// UIPanel的位置
        /// /同时此值是弹出列表至时顶端的参照位置
        /// </summary>
        private Vector3 theUIPanel_LocalPosition;

        /// <summary>
        /// 弹出列表显示的行数
        /// /分片的依据
        /// </summary>
        public int theNumberOfLines;

        /// <summary>
        /// For each pool row, the data row it shows now. FixedUpdate compares against it so units
        /// are only rebound when their row changes.
        /// </summary>
        private int[] thePageOfLines;

        private List<SlideList_UIUnit> uiUnitList = new List<SlideList_UIUnit>();

        private List<object> myDataList = new List<object>();

        /// <summary>
        /// Lets Init call Awake before Unity does without building the pool twice.
        /// </summary>
        bool isAlreadyAwake = false;

        /// <summary>
        /// Row height in whole units, taken from the grid's cellHeight and used to turn clip offset
        /// into rows.
        /// </summary>
        private int disPerLine = 100;

        private int upTimes = 0;

        private int upoutlines = 0;

        private int tempPage;
        void Awake()
        {
            if (isAlreadyAwake == true)
            {
                return;
            }
            isAlreadyAwake = true;
            if (theSpringPanel != null)
            {
                theUIPanel_LocalPosition = theSpringPanel.transform.localPosition;
            }
            else
            {
                theUIPanel_LocalPosition = Vector3.zero;
            }
            GameObject tempGameObject = null;
            SlideList_UIUnit tempSlideList_UIUnit = null;
            if (theUIUnitTemp != null)
            {
                // The template is deactivated before cloning, so every clone starts inactive.
                theUIUnitTemp.gameObject.SetActive(false);
                // The pool size depends only on layout: for example 5 lines × 2 per line gives 10
                // units, however long the data is.
                for (int i = 0; i < theNumberOfLines * theUIGrid.maxPerLine; i++)
                {
                    tempGameObject = GameObject.Instantiate(theUIUnitTemp.gameObject) as GameObject;
                    if (tempGameObject)
                    {
                        tempSlideList_UIUnit = tempGameObject.GetComponent<SlideList_UIUnit>();
                        tempSlideList_UIUnit.transform.parent = theUIGrid.transform;
                        tempGameObject.transform.localScale = new Vector3(1, 1, 1);
                        if (tempSlideList_UIUnit != null)
                        {
                            // Activating the clone once lets its Awake and OnEnable run; it stays
                            // hidden until SetUIUnitPos gives it a valid index.
                            tempSlideList_UIUnit.gameObject.SetActive(true);
                            uiUnitList.Add(tempSlideList_UIUnit);
                            tempSlideList_UIUnit.gameObject.SetActive(false);
                        }
                        else
                        {
                            Debug.Log("实例滑动列表UI显示单元报错！");
                            break;
                        }
                    }
                    else
                    {
                        Debug.Log("实例滑动列表UI显示单元报错！");
                        break;
                    }
                }
            }

            thePageOfLines = new int[theNumberOfLines];
            for (int i = 0; i < theNumberOfLines; i++)
            {
                thePageOfLines[i] = i;
            }

            disPerLine = (int)theUIGrid.cellHeight;
            AwakeAfterParent();
        }

        protected virtual void AwakeAfterParent()
        {

        }

        void Update()
        {
            if(theCridView_UIPanel != null)
            {
                // Counts frames: upTimes reaches 10, drops back to 1, then needs 9 more frames, so
                // the top check runs every 9 frames.
                upTimes ++;

                if(upTimes > 9)
                {
                    upTimes -= 9; //重置计数

                    //当滑动层超过上边界时让其滚动至顶部
                    if(theCridView_UIPanel.transform.localPosition.y < theUIPanel_LocalPosition.y)
                    {
                        CurPageToTop();
                    }
                }
            }
            UpdateAfterParent();
        }

        protected virtual void UpdateAfterParent()
        {

        }

        void FixedUpdate()
        {
            if(theCridView_UIPanel == null)
            {
                return;
            }
            // If all data fits in the pool, Init has already placed every item and no recycling is
            // needed.
            if(myDataList.Count <= theUIGrid.maxPerLine * theNumberOfLines)
            {
                return;
            }
            //--------------------------------------------------------
            //作分片处理
            upoutlines = (int)((-theCridView_UIPanel.clipOffset.y / disPerLine) - 1.5f);    //超出上边的行数
            if(upoutlines < 0)
            {
                upoutlines = 0;
            }
            for(int line = 0; line < theNumberOfLines; line ++)
            {
                // Each pool row keeps its remainder modulo N and jumps ahead by N rows when
                // needed. With N = 5 and upoutlines = 3, rows 0 to 4 map to data rows 5, 6, 2, 3,
                // 4, covering data rows 2 to 6.
                tempPage = line + theNumberOfLines * ((theNumberOfLines - 2 - line + upoutlines) / theNumberOfLines);

                // Rows beyond (Count-1)/maxPerLine + 1 are skipped. A row just past the last one
                // is still set, and SetUIUnitPos then hides its units.
                if(tempPage <= ((myDataList.Count - 1) / theUIGrid.maxPerLine + 1) && thePageOfLines[line] != tempPage)
                {
                    thePageOfLines[line] = tempPage;
                    for(int uiUnitIndex = line * theUIGrid.maxPerLine; uiUnitIndex < (line + 1) * theUIGrid.maxPerLine && uiUnitIndex < uiUnitList.Count; uiUnitIndex ++)
                    {
                        // Data index = data row × maxPerLine + column. For example, data row 6,
                        // column 1 with 2 per line gives index 13.
                        SetUIUnitPos(uiUnitList[uiUnitIndex], tempPage * theUIGrid.maxPerLine + uiUnitIndex % theUIGrid.maxPerLine);
                    }
                }
            }
            FixedUpdateAfterParent();
        }

        protected virtual void FixedUpdateAfterParent()
        {

        }

        /// <summary>
        /// Keeps the caller's list itself, so later changes to it show up on RefreshByData. The
        /// units, page map and scroll position are all reset to the top.
        /// </summary>
        public void Init(List<object> dataList)
        {
            Awake();
            if (dataList != null)
            {
                myDataList = dataList;
                for (int i = 0; i < uiUnitList.Count; i++)
                {
                    SetUIUnitPos(uiUnitList[i], i);
                }
                for (int i = 0; i < thePageOfLines.Length; i++)
                {
                    thePageOfLines[i] = i;
                }
                CurPageToTop();
            }
        }

        /// <summary>
        /// Copies the items into the internal list rather than keeping the caller's list.
        /// </summary>
        public void Init<T>(List<T> dataList)
        {
            Awake();
            if (dataList != null)
            {
                myDataList.Clear();
                for (int i = 0; i < dataList.Count; i++)
                {
                    myDataList.Add(dataList[i]);
                }
                for (int i = 0; i < uiUnitList.Count; i++)
                {
                    SetUIUnitPos(uiUnitList[i], i);
                }
                for (int i = 0; i < thePageOfLines.Length; i++)
                {
                    thePageOfLines[i] = i;
                }
                CurPageToTop();
            }
        }

        public void RefreshByData(List<object> dataList)
        {
            if (dataList != null)
            {
                myDataList = dataList;
                RefreshByData();
            }

        }
        /// <summary>
        /// Rebinds every unit to its current index. Hidden units keep -1 and stay hidden, and
        /// indices now past the end of the data are hidden.
        /// </summary>
        public void RefreshByData()
        {
            if (myDataList != null)
            {
                for (int i = 0; i < uiUnitList.Count; i++)
                {
                    SetUIUnitPos(uiUnitList[i], uiUnitList[i].Index);
                }
            }
        }
        /// <summary>
        /// Enabling the SpringPanel makes it animate the panel toward its target.
        /// </summary>
        public void CurPageToTop()
        {
            if (theSpringPanel == null)
            {
                return;
            }
            theSpringPanel.target = theUIPanel_LocalPosition;
            theSpringPanel.enabled = true;
        }

        /// <summary>
        /// Moves the stored top, which both CurPageToTop and the overshoot check in Update use; z
        /// is forced to 0.
        /// </summary>
        protected void SetToTopPos(float y)
        {

            theUIPanel_LocalPosition = new Vector3(theUIPanel_LocalPosition.x, y, 0);
            CurPageToTop();
        }

        protected SlideList_UIUnit GetListTheFirstOne()
        {
            if (uiUnitList == null || uiUnitList.Count < 1)
            {
                return null;
            }
            else
            {
                return uiUnitList[0];
            }
        }

        /// <summary>
        /// A negative index hides the unit. An index inside the data places and binds it. Any other
        /// index hides it.
        /// </summary>
        private void SetUIUnitPos(SlideList_UIUnit uiUnit, int index)
        {
            if (uiUnit == null)
            {
                return;
            }
            if (index < 0)
            {
                uiUnit.Index = index;
            }
            else if (myDataList.Count > index)
            {
                // Integer division truncates toward zero: -5 / 2 = -2, so index 5 with 2 per line
                // sits two rows down, at y = -2 × cellHeight.
                float posY = (-index / theUIGrid.maxPerLine) * theUIGrid.cellHeight;
                if (theUIGrid.maxPerLine <= 0)
                {
                    return;
                }
                int posX_ = index % theUIGrid.maxPerLine;
                // Columns are centred on x = 0. With 3 per line, the offsets are -1, 0 and +1 cell
                // widths.
                float posX = (posX_ - (theUIGrid.maxPerLine - 1) / 2.0f) * theUIGrid.cellWidth;
                uiUnit.transform.localPosition = new Vector3(posX, posY, 0);
                uiUnit.SetUIUnit(myDataList[index]);
                uiUnit.Index = index;
            }
            else
            {
                uiUnit.Index = -1;
            }
        }
    }

    /// <summary>
    /// A recyclable row element whose Index also controls whether it is visible.
    /// </summary>
    public class SlideList_UIUnit : MonoBehaviour
    {
        private int _index = -1;

        public int Index
        {
            // Any negative value is stored as -1 and deactivates the object; any other value
            // activates it.
            set
            {
                if (value < 0)
                {
                    _index = -1;
                    gameObject.SetActive(false);
                }
                else
                {
                    _index = value;
                    gameObject.SetActive(true);
                }
            }
            get
            {
                return _index;
            }
        }


        /// <summary>
        /// Any deactivation, including of a parent, marks the unit as unbound.
        /// </summary>
        void OnDisable()
        {
            _index = -1;
        }

        /// <summary>
        /// Subclasses override this to draw the data item bound by SetUIUnitPos.
        /// </summary>
        public virtual void SetUIUnit(object data)
        {

        }
    }
}
