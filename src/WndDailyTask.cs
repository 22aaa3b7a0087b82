/*
 * Lists the daily tasks in a loop-drag view, ordered by state: claimable first, then unfinished,
 * then already rewarded. Each show refreshes the data in GameDataManager, builds the sorted list,
 * and creates only enough ItemDailyTask rows to fill the view. As the player scrolls,
 * BagItemDragChange rebinds reused rows from mTask. Hide and Close both destroy the rows and the
 * loop drag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndDailyTask : Window<WndDailyTask>
	{
        UILoopDrag mDailyTaskLoopDrag;

        List<WindowItem> mDailyTaskList = new List<WindowItem>();

        /// <summary>
        /// The sorted copy of the shown tasks, so rows can be rebound by data index while the
        /// player scrolls.
        /// </summary>
        private List<TaskDataEntity> mTask = new List<TaskDataEntity>();

		public WndDailyTask()
		{
		}

        public override string PrefabName
        {
            get
            {
                return "WndDailyTask";
            }
        }

        protected override bool OnOpen()
        {
            mDailyTaskLoopDrag = LoopDrag("LoopDrag_TaskList");

            return true;
        }

        protected override bool OnShow()
        {
            Singleton<GameDataManager>.Instance.InitDailyTaskData();
            List<TaskDataEntity> tasks = new List<TaskDataEntity>();
            List<TaskDataEntity> tasks1 = new List<TaskDataEntity>();
            List<TaskDataEntity> tasks2 = new List<TaskDataEntity>();
            // Within each group, tasks keep the order in which DailyTaskHash enumerates them.
            foreach (var item in Singleton<GameDataManager>.Instance.DailyTaskHash)
            {
                if (Singleton<GameDataManager>.Instance.GetDailyTaskFinishType(item.Key) == ETaskFinishType.ETFT_Finished)
                {
                    tasks.Add(item.Value);
                }
                else if (Singleton<GameDataManager>.Instance.GetDailyTaskFinishType(item.Key) == ETaskFinishType.ETFT_NoFinished)
                {
                    tasks1.Add(item.Value);
                }
                else
                {
                    tasks2.Add(item.Value);
                }
            }

            tasks.AddRange(tasks1);
            tasks.AddRange(tasks2);


            CreateItemsByData(1, tasks);

            return true;
        }

        protected override bool OnHide()
        {
            DestroyItemList();

            if (mDailyTaskLoopDrag != null)
            {
                mDailyTaskLoopDrag.Destroy();
            }

            return true;
        }

        protected override bool OnClose()
        {
            DestroyItemList();

            if (mDailyTaskLoopDrag != null)
            {
                mDailyTaskLoopDrag.Destroy();
            }

            return true;
        }

        void DestroyItemList()
        {
            foreach(WindowItem item in mDailyTaskList)
            {
                item.Destroy();
            }

            mDailyTaskList.Clear();
        }

        /// <summary>
        /// Called by the loop drag when a reused row is moved to show another task. With one task
        /// per row, dataIndex points straight into mTask.
        /// </summary>
        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemDailyTask itemToBag = item as ItemDailyTask;
            if(itemToBag == null)
            {
                return;
            }
            itemToBag.ResetInfo(mTask[dataIndex]);
        }

        private void CreateItemsByData(int gridNum, List<TaskDataEntity> tasks)
        {
            mTask.Clear();
            mTask.AddRange(tasks);

            // Rounds up: 7 tasks at 2 per row give 3 + 1 = 4 rows. With gridNum 1, rows equal
            // tasks.
            int dataListCount = tasks.Count / gridNum + (tasks.Count % gridNum == 0 ? 0 : 1);
            for (int i = 0; i < dataListCount; i++)
            {
                // Only mDisplayCount + 1 rows are created; the loop drag reuses them for the rest
                // of the data.
                if (i >= mDailyTaskLoopDrag.mDisplayCount + 1)
                {
                    break;
                }

                ItemDailyTask mPrefabItem = new ItemDailyTask(this, mDailyTaskLoopDrag.gameObject, null, tasks[i]);

                mDailyTaskList.Add(mPrefabItem);
            }
            mDailyTaskLoopDrag.Init(mDailyTaskList, dataListCount);
            mDailyTaskLoopDrag.onItemDragChange = BagItemDragChange;
        }
	}
}
