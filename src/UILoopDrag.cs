/*
 * Binds a fixed set of item widgets to a sliding range of data indices. Init copies the item list
 * and the data count and resets the offset. ScrollTo clamps the first index so the range stays
 * inside the data, then calls onItemDragChange for each item with its data index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Recycling list: mDisplayCount + 1 items show a window of a longer data list; moving it rebinds them
    public class UILoopDrag : MonoBehaviour
    {
        public delegate void OnItemDragChange(GameObject parent, WindowItem item, int dataIndex);

        public int mDisplayCount = 10;
        public OnItemDragChange onItemDragChange;

        private List<WindowItem> mItems = new List<WindowItem>();
        private int mDataCount;
        private int mFirst;

        public void Init(List<WindowItem> items, int dataCount)
        {
            // Copying the list keeps later changes to the caller's list from affecting this one.
            mItems = new List<WindowItem>(items);
            mDataCount = dataCount;
            mFirst = 0;
        }

        public void ScrollTo(int first)
        {
            // Example: 25 data entries and 6 items clamp the first index to 0 through 19. With
            // fewer entries than items the offset is 0, and the loop stops at the last entry,
            // leaving the extra items unbound.
            mFirst = Mathf.Clamp(first, 0, Mathf.Max(0, mDataCount - mItems.Count));
            for (int i = 0; i < mItems.Count && mFirst + i < mDataCount; i++)
            {
                if (onItemDragChange != null && mItems[i] != null)
                {
                    onItemDragChange(gameObject, mItems[i], mFirst + i);
                }
            }
        }

        public void Destroy()
        {
            mItems.Clear();
            mDataCount = 0;
            mFirst = 0;
        }
    }
}
