/*
 * Tracks one task's progress as a level within the TASK config's range, a completion degree, and a
 * running gold total. Fixed task data comes from a TASK row looked up by ResID. Per-level targets
 * and rewards come from a TASK_GROWTH_LV row, chosen by CurrentLevel through an indexed accessor
 * built from the TASK row. Both caches are reset together when ResID changes. Reward checks the
 * degree against the current level's target, shows and grants the gold, then either advances the
 * level or resets the degree at the top level, and finally has GameDataManager save task data.
 */
namespace BeldeVia
{
    using CPromptMsg;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using BeldeVia.Deploy;

    public class TaskDataEntity : IGrowableLevel
    {
        public Action<EPMType, string> TaskFinish;
        private string _resID;
        private TASK _baseData;
        /// <summary>
        /// Built on first use from the TASK row's initial level, growth index and max level; it is
        /// cleared along with the TASK cache.
        /// </summary>
        private IndexableDataAccessor<TASK_GROWTH_LV> _levelDataContainer;
        private uint _currentLevel;
        private uint _currentDegree;
        /// <summary>
        /// Starts at 0; Reward adds to it only when it advances the level.
        /// </summary>
        private uint _totalAward;

        public TaskDataEntity(string resID, uint level, uint degree)
        {
            this._totalAward = 0;
            this.ResID = resID;
            // Clamps the stored level to the config maximum, so level 7 with MaxLevel 5 is stored
            // as 5. Reading MaxLevel here already requires the TASK row for ResID.
            if (level > this.MaxLevel)
            {
                level = this.MaxLevel;
            }
            this.CurrentLevel = level;
            // At max level the CurrentDegree setter ignores the value, so the DailyCurrentDegree
            // assignment that follows is what stores the degree in every case.
            this.CurrentDegree = degree;
            this.DailyCurrentDegree = degree;
        }

        public string ResID
        {
            get
            {
                return this._resID;
            }
            set
            {
                // Clearing both caches keeps the growth accessor from serving rows built from the
                // previous task's TASK values.
                if (this._resID != value)
                {
                    this._resID = value;
                    this._baseData = null;
                    this._levelDataContainer = null;
                }
            }
        }

        private TASK Get_TASK()
        {
            if (this._baseData == null)
            {
                this._baseData = DataContainer<string, TASK>.Instance[this.ResID];
            }
            return this._baseData;
        }

        protected IndexableDataAccessor<TASK_GROWTH_LV> LevelDataContainer
        {
            get
            {
                if (this._levelDataContainer == null)
                {
                    this._levelDataContainer = new IndexableDataAccessor<TASK_GROWTH_LV>(this.InitialLevel, this.LevelGrowthIndex, this.MaxLevel);
                }
                return this._levelDataContainer;
            }
        }

        /// <summary>
        /// This row is not cached; each read indexes the accessor with the current level, so it
        /// follows CurrentLevel changes immediately.
        /// </summary>
        private TASK_GROWTH_LV Get_TASK_GROWTH_LV()
        {
            return this.LevelDataContainer[this.CurrentLevel];
        }

        public uint CurrentLevel
        {
            get
            {
                return this._currentLevel;
            }
            set
            {
                // No clamping happens here, unlike in the constructor.
                this._currentLevel = value;
            }
        }

        public uint CurrentLevelLimit
        {
            get
            {
                return this.MaxLevel;
            }
        }

        public uint CurrentDegree
        {
            get
            {
                return this._currentDegree;
            }
            set
            {
                // Progress is frozen once CurrentLevel equals MaxLevel, and from then on only
                // DailyCurrentDegree can change it.
                if (this.CurrentLevel != this.MaxLevel)
                {
                    this._currentDegree = value;
                }
            }
        }

        /// <summary>
        /// Shares _currentDegree with CurrentDegree but writes it without the max-level guard.
        /// </summary>
        public uint DailyCurrentDegree
        {
            get
            {
                return this._currentDegree;
            }
            set
            {
                this._currentDegree = value;
            }
        }

        public uint LastLevelCompletionValue
        {
            get
            {
                // Returns the previous level's target, so level 3 gives the CompletionValue of the
                // level-2 row. Level 0 has no previous row and gives 0.
                return ((this.CurrentLevel != 0) ? this.LevelDataContainer[this.CurrentLevel - 1].CompletionValue : 0);
            }
        }

        public uint TotalAward
        {
            get
            {
                return this._totalAward;
            }
            set
            {
                this._totalAward = value;
            }
        }

        public void Reward()
        {
            // Compares the degree with the current level's row, so progress carries over. With a
            // target of 100 and a degree of 120, the level is rewarded and the degree stays 120
            // for the next level's target.
            if (this.CurrentDegree >= this.CompletionValue)
            {
                // Opens the spoils window only if one does not already exist.
                if (!Window<WndLevelGetSpoils>.Exist)
                {
                    Window<WndLevelGetSpoils>.Instance.Open(true);
                }
                WndGetGoods instance = Window<WndGetGoods>.Instance;
                List<string> items = new List<string> { "1" };
                // Award is read before the level changes, so the display, the gold and TotalAward
                // all use the completed level's row. The amount is cast to int for the display
                // list.
                instance.Push(items, new List<int> { (int) this.Award }, false);
                Singleton<GameDataManager>.Instance.AddGold(this.Award);
                if (this.CurrentLevel < this.MaxLevel)
                {
                    this.TotalAward += this.Award;
                    this.CurrentLevel += 1;
                }
                else
                {
                    // At the top level the reset goes through DailyCurrentDegree because the
                    // CurrentDegree setter would ignore it. TotalAward is not increased in this
                    // branch.
                    this.DailyCurrentDegree = 0;
                }
                // Saves after every granted reward, in both branches.
                Singleton<GameDataManager>.Instance.SaveTaskData();
            }
        }

        /// <summary>
        /// The TASK-backed properties below stay the same at every level, while those backed by
        /// _TASK_GROWTH_LV change as CurrentLevel moves.
        /// </summary>
        [Description("TASK")]
        public TASK _TASK
        {
            get
            {
                return this.Get_TASK();
            }
        }

        [Description("TASK_GROWTH_LV")]
        public TASK_GROWTH_LV _TASK_GROWTH_LV
        {
            get
            {
                return this.Get_TASK_GROWTH_LV();
            }
        }

        [Description("任务编号")]
        public string ID
        {
            get
            {
                return this._TASK.ID;
            }
        }

        [Description("任务类型0成就任务1日常任务")]
        public uint Type
        {
            get
            {
                return this._TASK.Type;
            }
        }

        [Description("任务名字")]
        public string TaskName
        {
            get
            {
                return this._TASK.TaskName;
            }
        }

        [Description("")]
        public uint TaskType
        {
            get
            {
                return this._TASK.TaskType;
            }
        }

        [Description("任务描述")]
        public string TaskDescribe
        {
            get
            {
                return this._TASK.TaskDescribe;
            }
        }

        [Description("初始等级")]
        public uint InitialLevel
        {
            get
            {
                return this._TASK.InitialLevel;
            }
        }

        [Description("初始完成度")]
        public uint InitialDegree
        {
            get
            {
                return this._TASK.InitialDegree;
            }
        }

        [Description("最大等级")]
        public uint MaxLevel
        {
            get
            {
                return this._TASK.MaxLevel;
            }
        }

        [Description("任务等级成长索引表头")]
        public uint LevelGrowthIndex
        {
            get
            {
                return this._TASK.LevelGrowthIndex;
            }
        }

        [Description("UI图标")]
        public string Icon
        {
            get
            {
                return this._TASK.Icon;
            }
        }

        [Description("ID")]
        public uint ID__TASK_GROWTH_LV
        {
            get
            {
                return this._TASK_GROWTH_LV.ID;
            }
        }

        /// <summary>
        /// This is the degree Reward requires at the current level.
        /// </summary>
        [Description("完成值")]
        public uint CompletionValue
        {
            get
            {
                return this._TASK_GROWTH_LV.CompletionValue;
            }
        }

        [Description("等级")]
        public uint Level
        {
            get
            {
                return this._TASK_GROWTH_LV.Level;
            }
        }

        [Description("奖励金币")]
        public uint Award
        {
            get
            {
                return this._TASK_GROWTH_LV.Award;
            }
        }

        [Description("奖励钻石")]
        public uint AwardDiamond
        {
            get
            {
                return this._TASK_GROWTH_LV.AwardDiamond;
            }
        }

        [Description("奖励")]
        public MaterialItem Awards
        {
            get
            {
                return this._TASK_GROWTH_LV.Awards;
            }
        }
    }
}
