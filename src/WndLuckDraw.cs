/*
 * Runs a lucky-draw window that pages through groups of three lottery records: the first record
 * feeds the normal chest, and the second and third feed the senior chest's one-time and ten-times
 * buttons. Opening caches labels, page buttons and page-dot sprites, and showing resets to the
 * first page and fills the labels from the lottery table and the player's draw counts. A draw
 * click stores the chosen record in curlottery and asks GameDataManager to charge gold or diamonds
 * by the record's Type. On success it rolls weighted rewards from the record's box text, adds the
 * items, shows them in the goods window and reports achievements, then clears curlottery. The
 * static GetQualitySpriteName overloads map an item, weapon, role, equipment or prop to a frame
 * sprite name by its quality.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndLuckDraw : Window<WndLuckDraw>
    {
        #region Fields

        /// <summary>
        /// Frame sprite names returned by the GetQualitySpriteName overloads; quality_default is
        /// kept whenever a quality or item type matches no case.
        /// </summary>
        private const string quality_default = "ui_zb_kuang";
        private const string quality_white = "ui_zb_kuang_1";
        private const string quality_green = "ui_zb_kuang_2";
        private const string quality_blue = "ui_zb_kuang_3";
        private const string quality_purple = "ui_zb_kuang_4";
        private const string quality_orange = "ui_zb_kuang_5";
        private const string quality_red = "ui_zb_kuang_6";

        /// <summary>
        /// Current page into lotteryList; MoveAction and UpdatePageBtnStatus keep it between 0 and
        /// lotteryList.Count - 1.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Page number to three lottery IDs whose positions matter: [0] becomes normalLottery, [1]
        /// seniotLottery, [2] seniotLottery1.
        /// </summary>
        private Dictionary<int, string[]> lotteryList;
        private LOTTERY normalLottery;
        /// <summary>
        /// Senior one-time record; its cost fills the one-time label, and its TotalTimes and ID
        /// give the remaining count in the senior description.
        /// </summary>
        private LOTTERY seniotLottery;
        /// <summary>
        /// Senior ten-times record; it supplies the senior title, the senior description text and
        /// the ten-times cost.
        /// </summary>
        private LOTTERY seniotLottery1;
        private UILabel mLabel_NormalTitle;
        private UILabel mLabel_NormalDesc;
        private UILabel mLabel_NormalGoldAmount;

        private UILabel mLabel_SeniorTitle;
        private UILabel mLabel_SeniorDesc;
        private UILabel mLabel_SeniotGoldAmount0;
        private UILabel mLabel_SeniotGoldAmount1;
        private List<UISprite> points;

        private BoxCollider mButton_Next;
        private BoxCollider mButton_Pre;
        /// <summary>
        /// Record being drawn. DoLuckDraw sets it before charging, and RequestOneTimesLottery,
        /// CostSuccessed and GetLuckDrawRet read it, so it must stay set until CostSuccessed clears
        /// it at the end.
        /// </summary>
        private LOTTERY curlottery;

        #endregion Fields

        #region Constructors

        public WndLuckDraw()
        {
            // Five pages of three IDs each, so page indices run from 0 to 4.
            Dictionary<int, string[]> _tempDic = new Dictionary<int, string[]>();
            _tempDic.Add(0, new string[] { "lottery_1", "lottery_2", "lottery_3" });
            _tempDic.Add(1, new string[] { "lottery_4", "lottery_5", "lottery_6" });
            _tempDic.Add(2, new string[] { "lottery_7", "lottery_8", "lottery_9" });
            _tempDic.Add(3, new string[] { "lottery_10", "lottery_11", "lottery_12" });
            _tempDic.Add(4, new string[] { "lottery_13", "lottery_14", "lottery_15" });

            lotteryList = _tempDic;

        }

        /// <summary>
        /// Picks which of the current page's three records a draw uses.
        /// </summary>
        private enum EDoLuckDraw
        {
            GoldOneTimes,
            DiamondOneTimes,
            DiamondTenTimes
        }

        #endregion Constructors

        #region Properties

        public override string PrefabName { get { return "WndLuckDraw"; } }

        #endregion Properties

        #region Methods

        protected override bool OnOpen()
        {
            mLabel_NormalTitle = Label("Label_normalchest_title");
            mLabel_NormalDesc = Label("Label_normalchest_desc");
            mLabel_NormalGoldAmount = Label("Label_normalchest_goldamount");

            mLabel_SeniorTitle = Label("Label_seniorchest_title");
            mLabel_SeniorDesc = Label("Label_seniorchest_desc");
            mLabel_SeniotGoldAmount0 = Label("Label_seniorchest_goldamount_onetimes");
            mLabel_SeniotGoldAmount1 = Label("Label_seniorchest_goldamount_tentimes");
            mButton_Next = Button("Button_next");
            mButton_Pre = Button("Button_pre");

            // The local index shadows the field and is pre-incremented, so the first grid child
            // looks up "Sprite_Point#1". Missing sprites are skipped, so points can hold fewer
            // entries than the grid has children.
            points = new List<UISprite>();
            int index = 0;
            foreach (Transform t in Grid("Grid_PagePoint").GetChildList())
            {
                UISprite sprite = Sprite("Sprite_Point#" + ++index);
                if (sprite != null)
                {
                    points.Add(sprite);
                }
            }
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            return base.OnClose();
        }

        protected override bool OnShow()
        {
            // Each show starts on the first page regardless of where the player was when the
            // window was hidden.
            index = 0;
            InitLuckDrawPanel();
            WndMain.Instance.Widget_Award.gameObject.SetActive(false);
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            // The teaching manager can disable a button by name; a blocked click is dropped before
            // base handling.
            if (!Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
                return;

            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_next":
                    MoveAction();
                    break;

                case "Button_pre":
                    MoveAction(false);
                    break;

                case "Button_normalchest_btn_onetimes":
                    DoLuckDraw(EDoLuckDraw.GoldOneTimes);
                    break;

                case "Button_seniorchest_btn_onetimes":
                    DoLuckDraw(EDoLuckDraw.DiamondOneTimes);
                    break;

                case "Button_seniorchest_btn_tentimes":
                    DoLuckDraw(EDoLuckDraw.DiamondTenTimes);
                    // Teaching step 15 is begun right after the ten-times draw request is issued.
                    Singleton <TeachManeger>.Instance.SendStepBeginMsg(15);
                    break;
                case "Button_close":
                    Hide();
                    break;
            }
        }

        /// <summary>
        /// Moves one page forward (next) or back and redraws only when the page changed. For
        /// example, at index 4 a forward move sees 4 + 1 == 5 and does nothing; at index 0 a
        /// backward move sees -1 &lt; 0 and does nothing.
        /// </summary>
        private void MoveAction(bool next = true)
        {
            bool change = false;
            if (next && index + 1 == lotteryList.Count)
                change = false;
            else if (next && index + 1 < lotteryList.Count)
            {
                index += 1;
                change = true;
            }
            else if (!next && index - 1 < 0)
            {
                change = false;
            }
            else if (!next && index - 1 >= 0)
            {
                //左滑
                index -= 1;
                change = true;
            }

            if (change)
                InitLuckDrawPanel();
        }

        /// <summary>
        /// Reads the page's IDs in order from the lottery table and assigns them by position, then
        /// refreshes the labels, buttons and page dots; the three record fields are only valid
        /// after this runs.
        /// </summary>
        private void InitLuckDrawPanel()
        {
            var lotteryIds = lotteryList[index];

            int idIndex = 0;
            foreach (var lottery in lotteryIds)
            {
                LOTTERY lotteryItem = DataContainer<string, LOTTERY>.Instance[lottery];
                if (idIndex == 0)
                {
                    normalLottery = lotteryItem;
                }
                else if (idIndex == 1)
                {
                    seniotLottery = lotteryItem;
                }
                else if (idIndex == 2)
                {
                    seniotLottery1 = lotteryItem;
                }
                idIndex++;
            }

            InitLuckDrawDetail();

            ShowPoint();
        }

        /// <summary>
        /// 显示分页指示
        /// </summary>
        private void ShowPoint()
        {
            // Activates only the dot whose position equals index. When there are not more dots
            // than index, the dots are left as they were.
            if (points.Count > index)
            {
                int i = 0;
                foreach (var point in points)
                {
                    point.gameObject.SetActive(index.Equals(i++));
                }
            }
        }

        private void InitLuckDrawDetail()
        {
            mLabel_NormalTitle.text = Localization.Get(normalLottery.Name);
            mLabel_NormalGoldAmount.text = normalLottery.Cost.ToString();

            // The senior title comes from the ten-times record, while both senior costs come from
            // their own records.
            mLabel_SeniorTitle.text = Localization.Get(seniotLottery1.Name);
            mLabel_SeniotGoldAmount0.text = seniotLottery.Cost.ToString();
            mLabel_SeniotGoldAmount1.text = seniotLottery1.Cost.ToString();

            UpdateUI();

            UpdatePageBtnStatus();
        }

        private void UpdateUI()
        {
            // Replaces each "$" in a description with the draws left before the special box,
            // TotalTimes minus the player's count for that ID. For example, TotalTimes 10 and a
            // count of 3 shows 7. The senior text is taken from seniotLottery1, but the numbers
            // come from seniotLottery.
            mLabel_NormalDesc.text = Localization.Get(normalLottery.Describe).Replace("$", (normalLottery.TotalTimes - Singleton<GameDataManager>.Instance.LotteryTimesDir[normalLottery.ID]).ToString());
            mLabel_SeniorDesc.text = Localization.Get(seniotLottery1.Describe).Replace("$", (seniotLottery.TotalTimes - Singleton<GameDataManager>.Instance.LotteryTimesDir[seniotLottery.ID]).ToString());
        }

        private void UpdatePageBtnStatus()
        {
            // Next is shown only when a later page exists, and Pre only when index is above 0,
            // matching the limits in MoveAction.
            mButton_Next.gameObject.SetActive(index + 1 < lotteryList.Count);
            mButton_Pre.gameObject.SetActive(index - 1 >= 0);
        }

        private void DoLuckDraw(EDoLuckDraw status)
        {
            switch (status)
            {
                case EDoLuckDraw.GoldOneTimes:
                    curlottery = normalLottery;
                    break;

                case EDoLuckDraw.DiamondOneTimes:
                    curlottery = seniotLottery;
                    break;

                case EDoLuckDraw.DiamondTenTimes:
                    curlottery = seniotLottery1;
                    break;
            }

            RequestOneTimesLottery();
        }

        /// <summary>
        /// The cost becomes 0 while the teaching check for the free lottery passes. Type 1 charges
        /// gold and Type 2 charges diamonds; any other Type charges nothing and never reaches
        /// CostSuccessed. The diamond call is also given this method itself as a callback, so a
        /// re-run re-reads curlottery and recomputes the cost.
        /// </summary>
        private void RequestOneTimesLottery()
        {
            uint cost = curlottery.Cost;
            if (Singleton<TeachManeger>.Instance.CheckTeachFifteenthStepAndFreeLottery())
            {
                cost = 0;
            }

            if (curlottery.Type == 1)
                Singleton<GameDataManager>.Instance.CostGold(cost, CostSuccessed);
            else if (curlottery.Type == 2)
                Singleton<GameDataManager>.Instance.CostDiamond(cost, CostSuccessed, RequestOneTimesLottery);
        }

        /// <summary>
        /// Decides whether this draw includes the special box. TotalTimes 0 means never. Otherwise
        /// it is included once the current count plus this draw's Times reaches TotalTimes; for
        /// example, TotalTimes 10, count 8 and Times 10 gives 18 &gt;= 10, so one roll uses the
        /// special box.
        /// </summary>
        private void CostSuccessed()
        {
            var cachedRetAward = new List<int[]>();
            var isSpeciaBox = false;
            if (curlottery.TotalTimes.Equals(0))
                isSpeciaBox = false;
            else if (curlottery.TotalTimes <= Singleton<GameDataManager>.Instance.LotteryTimesDir[curlottery.ID] + curlottery.Times)
                isSpeciaBox = true;
            else if (curlottery.TotalTimes > Singleton<GameDataManager>.Instance.LotteryTimesDir[curlottery.ID] + curlottery.Times)
                isSpeciaBox = false;

            //随机生成是那一局
            int isSpeciaBoxIndex = isSpeciaBox ? UnityEngine.Random.Range(0, (int)curlottery.Times) : -1;
            // Random.Range with integers excludes its maximum, so the special roll index falls
            // between 0 and Times - 1 and exactly one roll uses SpecialBox. When there is no
            // special box, the index is -1 and matches no roll.
            for (int i = 0; i < curlottery.Times; i++)
            {
                cachedRetAward.AddRange(GetLuckDrawRet((i == isSpeciaBoxIndex)));
            }

            // The flag passed is true when the special box was used or the record has no
            // TotalTimes limit.
            Singleton<GameDataManager>.Instance.UpdateLotteryData(curlottery.ID, isSpeciaBox || curlottery.TotalTimes.Equals(0) ? true : false);

            var test1 = new List<string>();
            var test2 = new List<string>();
            var test3 = new List<string>();
            var test4 = new List<string>();
            var test5 = new List<int>();

            foreach (var ret in cachedRetAward)
            {
                // Each result array holds [0] group, [1] item-map ID, [2] amount and [3] weight.
                // The item is added with amount ret[2], while the goods window receives a count of
                // 1 per result.
                var itemMap = DataContainer<string, ITEM_MAP>.Instance[ret[1].ToString()];
                test4.Add(itemMap.ID);
                test1.Add(itemMap.IconValue);
                test2.Add(string.Empty);
                test5.Add(1);
                test3.Add(GetQualitySpriteName(itemMap));
                Singleton<GameDataManager>.Instance.AddItemMap(itemMap.ID, (uint)ret[2]);
            }

            // The goods window gets the item IDs with a matching list of counts, one entry per
            // rolled result.
            WndGetGoods.Instance.Push(test4, test5);

            // Currency labels and remaining-draw descriptions are refreshed after the charge and
            // the new draw count.
            WndMain.Instance.SetPlayerDiamond();
            WndMain.Instance.SetPlayerGold();
            UpdateUI();

            //成就
            if (curlottery.Type == 1)
            {
                // Achievement progress is advanced by the number of rolls, under gold or diamond
                // achievements according to the record's Type.
                Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("22", (int)curlottery.Times);
                Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_GoldLottery, (int)curlottery.Times);
            }
            else if (curlottery.Type == 2)
            {
                Singleton<GameDataManager>.Instance.UnLockGoogleAchievement("23", (int)curlottery.Times);
                Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_DiamondLottery, (int)curlottery.Times);
            }

            // Clearing curlottery means the next draw must go through DoLuckDraw again.
            curlottery = null;
        }

        /// <summary>
        /// 获取抽奖结果
        /// </summary>
        /// <param name="isSpeciaBox">是否使用特殊宝箱</param>
        /// <returns>抽中的物品参数</returns>
        private List<int[]> GetLuckDrawRet(bool isSpeciaBox = false)
        {
            // Parses box text shaped like "{1,101,5,30},{1,102,1,70},{2,201,1,100}". Removing the
            // first and last characters and splitting on "},{" gives three entries of four
            // integers each, grouped by their first value. It returns at most one entry per group;
            // int.Parse requires every field to be an integer.
            string[] boxItemList = new string[0];
            var ret = new List<int[]>();

            if (isSpeciaBox)
                boxItemList = Regex.Split(curlottery.SpecialBox.Substring(1, curlottery.SpecialBox.Length - 2), @"},{", RegexOptions.IgnoreCase);
            else
                boxItemList = Regex.Split(curlottery.Box.Substring(1, curlottery.Box.Length - 2), @"},{", RegexOptions.IgnoreCase);

            Dictionary<int, List<int[]>> _tempDic = new Dictionary<int, List<int[]>>();
            foreach (var itemTemp in new List<string>(boxItemList))
            {
                // Any braces left in an entry are stripped before splitting on commas.
                var item = itemTemp.Replace("{", string.Empty).Replace("}", string.Empty);
                var itemParams = Array.ConvertAll(item.Split(new char[] { ',' }), s => int.Parse(s));

                if (!_tempDic.ContainsKey(itemParams[0]))
                    _tempDic.Add(itemParams[0], new List<int[]>());

                _tempDic[itemParams[0]].Add(itemParams);
            }

            //计算总的[3]
            //总权重
            Dictionary<int, uint> _totalValueByItemIndex = new Dictionary<int, uint>();
            // Sums the weights ([3]) per group; in the example, group 1 totals 30 + 70 = 100 and
            // group 2 totals 100.
            foreach (var _templist in _tempDic)
            {
                uint totalValue = 0;
                foreach (var item in new List<int[]>(_templist.Value))
                {
                    totalValue += (uint)item[3];
                }
                _totalValueByItemIndex.Add(_templist.Key, totalValue);
            }

            //筛选
            uint max = 0;
            foreach (var key in _tempDic)
            {
                // Picks rand in [0, total) and walks the cumulative weights. With rand 45 in group
                // 1, 30 is not above 45 but 100 is, so item 102 is chosen. A group with total
                // weight 0 gets rand 0 and no entry satisfies rand < max, so it adds nothing.
                int rand = UnityEngine.Random.Range(0, (int)_totalValueByItemIndex[key.Key]);

                max = 0;
                foreach (var item in new List<int[]>(key.Value))
                {
                    uint itemValue = (uint)item[3];
                    max += itemValue;

                    if (rand < max)
                    {
                        ret.Add(item);
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Finds the item's underlying record by its type and returns that record's quality frame.
        /// PieceWeapon and unmatched types keep the default, and Gold always gets the white frame.
        /// </summary>
        public static string GetQualitySpriteName(ITEM_MAP itemMap)
        {
  
            string spriteName = quality_default;

            switch ((EItemMapType)itemMap.TypeValue)
            {
                case EItemMapType.Weapon:
                    spriteName = GetQualitySpriteName(DataContainer<string, WEAPON>.Instance[itemMap.BagItemResID]);
                    break;
                case EItemMapType.Equipment:
                    spriteName = GetQualitySpriteName(DataContainer<string, Equipment>.Instance[itemMap.BagItemResID]);
                    break;
                case EItemMapType.PieceWeapon:
                    break;
                case EItemMapType.Role:
                    spriteName = GetQualitySpriteName(DataContainer<string, ROLE>.Instance[itemMap.BagItemResID]);
                    break;
                case EItemMapType.PieceTool:
                    {
                        // A tool piece is framed only when PieceNum is above 0 and its trimmed
                        // UnlockType is "0" (the frame comes from a weapon) or "3" (the frame
                        // comes from a role), looked up by UnlockId.
                        if (itemMap.PieceNum > 0)
                        {
                            var unlockType = itemMap.UnlockType.Trim();
                            if (unlockType.Equals("0") || unlockType.Equals("3"))
                            {
                                switch(unlockType)
                                {
                                    case "0":
                                        spriteName = GetQualitySpriteName(DataContainer<string, WEAPON>.Instance[itemMap.UnlockId]);
                                        break;
                                    case "3":
                                        spriteName = GetQualitySpriteName(DataContainer<string, ROLE>.Instance[itemMap.UnlockId]);
                                        break;
                                }

                            }
                        }
                        break;
                    }
                case EItemMapType.TacticalProp:
                    spriteName = GetQualitySpriteName(DataContainer<string, STRATEGIC_PROP>.Instance[itemMap.BagItemResID]);
                    break;
                case EItemMapType.Gold:
                    spriteName = quality_white;
                    break;
            }
            return spriteName;
        }

        /// <summary>
        /// Equipment has six quality tiers, so it is the only overload that can return the red
        /// frame.
        /// </summary>
        public static string GetQualitySpriteName(Equipment equipment)
        {
            string spriteName = quality_default;
            switch ((EquipmentQuality)equipment.QualityValue)
            {
                case EquipmentQuality.Quality1:
                    spriteName = quality_white;
                    break;
                case EquipmentQuality.Quality2:
                    spriteName = quality_green;
                    break;
                case EquipmentQuality.Quality3:
                    spriteName = quality_blue;
                    break;
                case EquipmentQuality.Quality4:
                    spriteName = quality_purple;
                    break;
                case EquipmentQuality.Quality5:
                    spriteName = quality_orange;
                    break;
                case EquipmentQuality.Quality6:
                    spriteName = quality_red;
                    break;
            }
            return spriteName;
        }

        /// <summary>
        /// Roles map five tiers from white to orange; any other value keeps the default frame.
        /// </summary>
        public static string GetQualitySpriteName(ROLE role)
        {
            string spriteName = quality_default;
            switch ((ROLEQuality)role.QualityValue)
            {
                case ROLEQuality.Hero1:
                    spriteName = quality_white;
                    break;
                case ROLEQuality.Hero2:
                    spriteName = quality_green;
                    break;
                case ROLEQuality.Hero3:
                    spriteName = quality_blue;
                    break;
                case ROLEQuality.Hero4:
                    spriteName = quality_purple;
                    break;
                case ROLEQuality.Hero5:
                    spriteName = quality_orange;
                    break;
            }
            return spriteName;
        }

        /// <summary>
        /// Weapons map five tiers from white to orange; any other value keeps the default frame.
        /// </summary>
        public static string GetQualitySpriteName(WEAPON weapon)
        {
            string spriteName = quality_default;
            switch ((WeaponQuality)weapon.QualityValue)
            {
                case WeaponQuality.Quality1:
                    spriteName = quality_white;
                    break;
                case WeaponQuality.Quality2:
                    spriteName = quality_green;
                    break;
                case WeaponQuality.Quality3:
                    spriteName = quality_blue;
                    break;
                case WeaponQuality.Quality4:
                    spriteName = quality_purple;
                    break;
                case WeaponQuality.Quality5:
                    spriteName = quality_orange;
                    break;
            }
            return spriteName;
        }

        /// <summary>
        /// Strategic props use the same five-tier mapping, with the default for any other value.
        /// </summary>
        public static string GetQualitySpriteName(STRATEGIC_PROP strategicProp)
        {
            string spriteName = quality_default;
            switch ((StrategicPropQuality)strategicProp.QualityValue)
            {
                case StrategicPropQuality.Quality1:
                    spriteName = quality_white;
                    break;
                case StrategicPropQuality.Quality2:
                    spriteName = quality_green;
                    break;
                case StrategicPropQuality.Quality3:
                    spriteName = quality_blue;
                    break;
                case StrategicPropQuality.Quality4:
                    spriteName = quality_purple;
                    break;
                case StrategicPropQuality.Quality5:
                    spriteName = quality_orange;
                    break;
            }
            return spriteName;
        }

        #endregion Methods
    }
}
