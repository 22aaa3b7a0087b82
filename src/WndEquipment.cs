/*
 * Runs the equipment screen for one chosen role: eight equipped slots, a recycled grid of bag
 * equipment in rows of four, and a stats panel showing base values plus equipment bonuses. OnOpen
 * binds widgets by name, takes the backpack and equipped dictionaries from GameDataManager and
 * builds the role list. OnShow rebuilds in this order: role items, equipped slots, bag rows, then
 * labels. Equipping, taking off, equipping all and taking off all edit the selected role's list in
 * curEquiped, move one count to or from the backpack through AddEquipment, then call
 * CreateEquipedItem and CreateEquipmentItem. The add* bonus fields are shared state:
 * InitPlayerInfo zeroes them, UpdataAttribute and BuildBuffInfo accumulate them, and
 * CreatePlayerInfo prints them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// Window built on WindowT; the base class drives OnOpen, OnShow, OnHide and OnClose below, and
    /// OnClicked receives every button click by the clicked GameObject.
    /// </summary>
    public class WndEquipment : WindowT<WndEquipment>
    {
        #region PrivateField

        /// <summary>
        /// Backing field for Instance; created lazily there and cleared again by SetInstanceNull.
        /// </summary>
        private static WndEquipment mInstance;

        //*******************************************界面横跨拖动的三个容器 Begin
        private UIGrid mGridEquipment;

        /// <summary>
        /// Scroll view that holds the bag rows; OnOpen hooks EquipListOnDragFinished to it, and
        /// SpringEquipListPanel moves it one page at a time.
        /// </summary>
        private UIScrollView mScrollViewEquipmentList;

        /// <summary>
        /// Only reached through the GridBeEquip property and nulled in OnClose.
        /// </summary>
        private UIGrid mGridBeEquip;

        /// <summary>
        /// Read by EquipedOnDragFinished, which snaps it to one of five star pages by its x
        /// position.
        /// </summary>
        private UIScrollView mScrollViewEquipment;

        private UIScrollView mScrollViewRoles;

        private UIGrid mGrid_Roles;
        //*******************************************界面横跨拖动的三个容器 End


        private ItemRoleInEquipUI mCurSelItem;

        /// <summary>
        /// Set together with mCurSelItem in CreateRoleItem to the role item that matches
        /// GameDataManager's current role; outside code can read it but not set it.
        /// </summary>
        private ItemRoleInEquipUI mCurEquipItem;
     

        //*******************槽
        private UIWidget mWidget_beEquip;

        private Transform mTouKui;         //头盔

        private Transform mHuJia;           //护甲

        private Transform mShouTao;        //手套

        private Transform mHuWan;          //护腕

        private Transform mHuXi;           //护靴

        private Transform mZhanXue;       //战靴

        private Transform mJieZhi;          //戒指

        private Transform mXiangLian;      //项链
        //******************槽

        //护甲上面显示的信息
        private UILabel mPlayerName;
        /// <summary>
        /// These labels are bound by name in OnOpen and written by CreatePlayerInfo; the properties
        /// below expose them.
        /// </summary>
        private UILabel mDamage;
        private UILabel mLife;
        private UILabel mForce;
        private UILabel mPhysicalResistance;
        private UILabel mCritDmg;
        private UILabel mMoveSpeed;
        private UILabel mTenacity;
        private UILabel mArmorType;


        /// <summary>
        /// Red-dot sprite whose visibility ShowEquipSuitPoint copies from
        /// WndEquipSuitHandbook.HaveCanGetEquipSuit.
        /// </summary>
        private UISprite mSpriteEquipSuitPoint;
        /// <summary>
        /// Read from PlayerPrefs in OnOpen, with "Player123" used when no name has been stored.
        /// </summary>
        private string playername;

        /// <summary>
        /// Base stat values shown before the green bonus; InitPlayerInfo fills them from the
        /// selected role entity and the current weapon.
        /// </summary>
        private uint fightpoint;
        private uint life;
        private uint CriteriaRate;
        private uint physicalresistance;
        private uint movespeed;
        private uint CritDmg;
        private uint Damage;
        private uint Tenacity;

        /// <summary>
        /// Bonus totals are signed because buffs are added on equip and subtracted on removal;
        /// InitPlayerInfo must zero them before each rebuild, or every CreateEquipedItem call would
        /// stack the same buffs again.
        /// </summary>
        private int addfightpoint = 0;
        private int addlife = 0;
        private int addCriteriaRate = 0;
        private int addphysicalresistance = 0;
        private int addmovespeed = 0;
        private int addCritDmg = 0;
        private int addDamage = 0;
        private int addTenacity = 0;

        /// <summary>
        /// This initializer runs when the window object is constructed inside Instance, so it reads
        /// GameDataManager's current role ID at that moment; CreateRoleItem later overwrites it
        /// with the matching item's Entity.ID.
        /// </summary>
        string mCurSelectedRoleID = Singleton<GameDataManager>.Instance.CurRole.ID;

        /// <summary>
        /// Cell items sorted by SortEquipmentItem and destroyed by ClearData and
        /// ClearEquipmentItem; OnShow derives the page count from its size.
        /// </summary>
        private List<ItemBeEquip> mEquipmentItems = new List<ItemBeEquip>();

        /// <summary>
        /// Pool read by GetCacheItemBeEquip; when empty, that method creates a new hidden item
        /// under the equipment grid instead.
        /// </summary>
        private Queue<ItemBeEquip> cacheList = new Queue<ItemBeEquip>();

        /// <summary>
        /// Placeholder cells, destroyed and cleared by both ClearData and ClearEquipmentItem.
        /// </summary>
        private List<ItemNullCell> mNullCellItems = new List<ItemNullCell>();

        private Transform mPlayerInfo;

        /// <summary>
        /// Slide-in tween found on Widget_Left; OnShow rewinds and enables it each time the window
        /// is shown.
        /// </summary>
        private TweenPosition mTweenPosition;

        /// <summary>
        /// Child transform named CacheContiner, looked up in OnOpen.
        /// </summary>
        Transform cacheContiner;
        /// <summary>
        /// 相同套装个数查询字典
        /// </summary>
        private Dictionary<string, int> SuitCount = new Dictionary<string, int>();
        private int CurLevelnum;

        private UIPanel mPanel;

        /// <summary>
        /// One item per unlocked role, rebuilt from scratch by CreateRoleItem after ClearRoleItems
        /// destroys the old ones.
        /// </summary>
        private List<ItemRoleInEquipUI> mRoleItems = new List<ItemRoleInEquipUI>();

        /// <summary>
        /// Slot items for the selected role's equipped pieces; CreateEquipedItem rebuilds it from
        /// curEquiped, and AlreadyHaveEquipInPart searches it.
        /// </summary>
        private List<ItemBeEquip> mBeEquipItems = new List<ItemBeEquip>();

        /// <summary>
        /// Backpack counts keyed by an "id|level|rate" string; the reference is refreshed from
        /// GameDataManager in OnOpen, OnShow and OnChangeRole before the bag list is rebuilt from
        /// it.
        /// </summary>
        private Dictionary<string, int> equipmentBackpack = new Dictionary<string, int>();

        /// <summary>
        /// Counts keyed by "id|lv", written by setEquipedCount and cleared by ClearAllEquipedInfo
        /// and ClearData.
        /// </summary>
        private Dictionary<string, int> EquipedCount = new Dictionary<string, int>();

        //随意显示装备
        private List<EquipmentDataEntity> bagEquipList = new List<EquipmentDataEntity>();

        /// <summary>
        /// Star page index; Button_Left only decrements from 2 or more and Button_Right only
        /// increments from 4 or less, so clicks keep it within 1 to 5, and OnChangeRole resets it
        /// to 1.
        /// </summary>
        private int CurStarIndex = 1;

        /// <summary>
        /// Current bag page, reset to 1 by OnShow and moved by Button_Up and Button_Down;
        /// SpringEquipListPanel hides the button that would step past the first or last page.
        /// </summary>
        private int CurPagenum = 1;

        /// <summary>
        /// Page count set in OnShow as EquipmentItems.Count divided by 16, rounded up: 0 items give
        /// 0, 16 give 1, 17 give 2.
        /// </summary>
        private int MaxPagenum;
        private UILabel mTips;
        private UILabel mtip;

        /// <summary>
        /// Cleared by ClearAllEquipedInfo and ClearData; exposed through StarEquipCountDic.
        /// </summary>
        Dictionary<int, int> mStarEquipCountDic = new Dictionary<int, int>();

        /// <summary>
        /// Nested flags keyed by star, then by part; written by setHasEquip and read by HasEquip.
        /// </summary>
        Dictionary<int, Dictionary<int, bool>> hasEquip = new Dictionary<int, Dictionary<int, bool>>();

        /// <summary>
        /// Recycling drag component on Grid_EquipmentList; CreateItemsByData gives it a fixed pool
        /// of row items and it calls BagItemDragChange to refill a row with another data index.
        /// </summary>
        private UILoopDrag mEquipmentLoopDrag;

        private int mCurMaxStarIndex;

        /// <summary>
        /// Row items created by CreateItemsByData; each one is an ItemARawEquip that owns its own
        /// cell items in ArawEquipList.
        /// </summary>
        private List<WindowItem> mEquipmentitemList = new List<WindowItem>();
        /// <summary>
        /// The data the recycled rows read by index; CreateItemsByData replaces its contents, and
        /// BagItemDragChange passes it to each row.
        /// </summary>
        private List<EquipmentDataEntity> mEquipmentlist = new List<EquipmentDataEntity>();

        private UILabel mLabel_Title;

        private BoxCollider mButtonUp;
        private BoxCollider mButtonDown;
        private BoxCollider mButtonTakeOffAll;

        /// <summary>
        /// Damage labels for the four weapon kinds, written by CreatePlayerInfo.
        /// </summary>
        private UILabel mLabelShootDamage;
        private UILabel mLabelRangeDamage;
        private UILabel mLabelRemoteDamage;
        private UILabel mLabelCloseinDamage;
        /// <summary>
        /// Equipped pieces per role ID, each stored as a pair of part number and entity; taken from
        /// GameDataManager.CurEquiped, and the edit paths call SaveAllRoleCurEquiped after changing
        /// it.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<int, EquipmentDataEntity>>> curEquiped;//当前装备 key = 玩家id


        #endregion

        #region WindowCommonUse        
        //窗口名称
        public override string PrefabName
        {
            get
            {
                return "WndEquipReplace";
            }
        }

        //窗口实例

        public static WndEquipment Instance
        {
            // Creates the window object on first access and also stores it in the base msInstance
            // field, so this class and its base refer to one object.
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndEquipment();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        //窗口是否存在
        public static bool Exist
        {
            get
            {
                // True only while an instance exists and its GameObject is still loaded.
                return (mInstance != null) && (mInstance.WndObject != null);
            }
        }

        public static void NewbieCourseInit()
        {
            // Points the base class's Instance at this class's lazily created instance, creating
            // it first if needed.
            WindowT<WndEquipment>.Instance = Instance;
        }
        /// <summary>
        /// Clears this class's static reference before the base clears its own, so the next
        /// Instance call builds a new window.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;


            base.SetInstanceNull();

        }
        #endregion

        /// <summary>
        /// Key into curEquiped for every equip, take-off and stat lookup; CreateRoleItem sets it,
        /// and outside code may replace it before calling OnChangeRole.
        /// </summary>
        public string CurSelectedRoleID
        {
            get { return mCurSelectedRoleID; }
            set { mCurSelectedRoleID = value; }
        }

        /// <summary>
        /// Role item whose Entity supplies base stats, the name and the level gate for equipping;
        /// InitPlayerInfo and CreatePlayerInfo read it without a null check.
        /// </summary>
        public ItemRoleInEquipUI CurSelItem
        {
            get { return mCurSelItem; }
            set { mCurSelItem = value;  }
        }

        public ItemRoleInEquipUI CurEquipItem
        {
            get { return mCurEquipItem; }
        }



        /// <summary>
        /// Suit piece counts from the last CreateEquipedItem call, keyed by suit ID.
        /// </summary>
        public Dictionary<string, int> SuitCountDic { get { return SuitCount; } }

        public List<ItemBeEquip> EquipmentItems
        {
            set
            {
                mEquipmentItems = value;
            }
            get
            {
                return mEquipmentItems;
            }
        }
        
        /// <summary>
        /// Returns the same list object that CreateEquipmentItem clears and refills, so a held
        /// reference sees each rebuild.
        /// </summary>
        public List<EquipmentDataEntity> BagEquipDataEntityList
        {
            get
            { return bagEquipList; }
        }

        public Dictionary<string, List<KeyValuePair<int, EquipmentDataEntity>>> CurEquiped
        {
            get { return curEquiped; }
            set { curEquiped = value; }
        }

        public int CurMaxStarIndex
        {
            get { return mCurMaxStarIndex; }
            set { mCurMaxStarIndex = value; }
        }

        public Dictionary<int, int> StarEquipCountDic
        {
            set
            {
                mStarEquipCountDic = value;
            }
            get
            {
                return mStarEquipCountDic;
            }
        }


        public UILabel PlayerName
        {
            set
            {
                mPlayerName = value;
            }
            get
            {
                return mPlayerName;
            }
        }

        public UILabel LabelDamage
        {
            set
            {
                mDamage = value;
            }
            get
            {
                return mDamage;
            }
        }

        public UILabel Life
        {
            set
            {
                mLife = value;
            }
            get
            {
                return mLife;
            }
        }

        public UILabel Force
        {
            set
            {
                mForce = value;
            }
            get
            {
                return mForce;
            }
        }

        public UILabel PhysicalResistance
        {
            set
            {
                mPhysicalResistance = value;
            }
            get
            {
                return mPhysicalResistance;
            }
        }

        public UILabel LabelCritDmg
        {
            set
            {
                mCritDmg = value;
            }
            get
            {
                return mCritDmg;
            }
        }

        public UILabel MoveSpeed
        {
            set
            {
                mMoveSpeed = value;
            }
            get
            {
                return mMoveSpeed;
            }
        }

        public UILabel LabelTenacity
        {
            set
            {
                mTenacity = value;
            }
            get
            {
                return mTenacity;
            }
        }

        public UILabel LabelArmorType
        {
            set
            {
                mArmorType = value;
            }
            get
            {
                return mArmorType;
            }
        }

        private UISprite mPlyerIcon;
        public UISprite PlyerIcon
        {
            set
            {
                mPlyerIcon = value;
            }
            get
            {
                return mPlyerIcon;
            }
        }

        public UILabel Tips
        {
            set
            {
                mTips = value;
            }
            get
            {
                return mTips;
            }
        }

        public UILabel Mtip
        {
            set
            {
                mtip = value;
            }
            get
            {
                return mtip;
            }
        }

        public UIGrid GridEquipment
        {
            set
            {
                mGridEquipment = value;
            }
            get
            {
                return mGridEquipment;
            }
        }

        public UIScrollView ScrollViewEquipmentList
        {
            set
            {
                mScrollViewEquipmentList = value;
            }
            get
            {
                return mScrollViewEquipmentList;
            }
        }

        public UIGrid GridBeEquip
        {
            set
            {
                mGridBeEquip = value;
            }
            get
            {
                return mGridBeEquip;
            }
        }

        public UIScrollView ScrollViewEquipment
        {
            get
            {
                return mScrollViewEquipment;
            }
        }

        private UIScrollView ScrollViewRoles
        {
            get
            { return mScrollViewRoles; }
        }

        private UIGrid GridRoles
        {
            get
            { return mGrid_Roles; }
        }

        public List<ItemBeEquip> BeEquipItems
        {
            get { return mBeEquipItems; }
        }

        /// <summary>
        /// Destroys the slot items and clears the equipped-count and flag dictionaries; curEquiped
        /// itself is untouched, so the next CreateEquipedItem rebuilds the slots from it.
        /// </summary>
        public void ClearAllEquipedInfo()
        {
            foreach (ItemBeEquip itemBeEquip in mBeEquipItems)
            {

                itemBeEquip.Destroy();
            }
            mBeEquipItems.Clear();
            EquipedCount.Clear();
            mStarEquipCountDic.Clear();
            hasEquip.Clear();
        }

        protected override bool OnOpen()
        {

            // Every lookup from here on finds a child widget by name in the loaded prefab.
            mSpriteEquipSuitPoint = Sprite("Sprite_EquipPoint");

            cacheContiner = WndObject.transform.Find("CacheContiner");


            // Resets the star/part flags so nothing carries over from an earlier opening.
            hasEquip.Clear(); //装备有无状态清楚

        


            mGridEquipment = Grid("Grid_EquipmentList");

            // CreateItemsByData and CreateEquipmentItem use this component, so it must be fetched
            // before any bag rows are built.
            mEquipmentLoopDrag = mGridEquipment.GetComponent<UILoopDrag>();

            mScrollViewRoles = ScrollView("ScrollView_Roles");

            mGrid_Roles = Grid("Grid_Roles");

            mLabel_Title = Label("Label_Title");



            mWidget_beEquip = UWidget("Widget_beEquip");

            // Slot transforms are taken by child index 0 to 7 of Widget_beEquip, so the children
            // in the prefab must keep this order to match the EquipPosition cases in
            // CreateEquipedItem.
            mTouKui = mWidget_beEquip.transform.GetChild(0);

            mHuJia = mWidget_beEquip.transform.GetChild(1);

            mShouTao = mWidget_beEquip.transform.GetChild(2);

            mHuWan = mWidget_beEquip.transform.GetChild(3);

            mHuXi = mWidget_beEquip.transform.GetChild(4);

            mZhanXue = mWidget_beEquip.transform.GetChild(5);

            mJieZhi = mWidget_beEquip.transform.GetChild(6);

            mXiangLian = mWidget_beEquip.transform.GetChild(7);


            mScrollViewEquipmentList = ScrollView("ScrollView_EquipmentList");

            // Springs the bag list back to its first-page position when its content does not need
            // vertical scrolling.
            mScrollViewEquipmentList.onDragFinished = EquipListOnDragFinished;



            //护甲上面显示的信息
            mtip = Label("Label_Tip");

            mPlayerName = Label("Label_Name");

            mLife = Label("Label_Life");

            mForce = Label("Label_Force");

            mCritDmg = Label("Label_CritDmg");

            mPhysicalResistance = Label("Label_PhysicalResistance");

            mMoveSpeed = Label("Label_MoveSpeed");

            mTenacity = Label("Label_Tenacity");

            mArmorType = Label("Label_ArmorType");

            mLabelCloseinDamage = Label("Label_CloseinDamage");
			
            mLabelRangeDamage = Label("Label_RangeDamage");

            mLabelRemoteDamage =Label("Label_RemoteDamage");

            mLabelShootDamage = Label("Label_ShootDamage");


			// The tween lives on Widget_Left; OnShow replays it each time the window appears.
			mTweenPosition = UWidget("Widget_Left").GetComponent<TweenPosition>();

            mButtonTakeOffAll = Button("Button_TakeOffAll");

            mButtonUp = Button("Button_Up");

            mButtonDown = Button("Button_Down");

            playername = PlayerPrefs.GetString("PlayerName","Player123");


            // The backpack and equipped dictionaries are fetched here and fetched again in OnShow
            // and OnChangeRole, so each rebuild uses GameDataManager's current data.
            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;

            curEquiped = Singleton<GameDataManager>.Instance.CurEquiped;

            // Sets mCurSelItem and mCurSelectedRoleID, which every later stat and equip method
            // reads.
            CreateRoleItem();
           
            return true;
        }

        /// <summary>
        /// 打开之前加载
        /// </summary>
        protected override bool OnShow()
        {

            // Rewinds the slide-in tween and enables it so the panel animates again on every show.
            mTweenPosition.ResetToBeginning();
            mTweenPosition.enabled = true;

            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;

            curEquiped = Singleton<GameDataManager>.Instance.CurEquiped;

            // Runs before CreateEquipedItem because that method reads mCurSelItem and
            // CurSelectedRoleID, which this call sets.
            CreateRoleItem();

            CreateEquipedItem();

            // Rebuilds the bag rows from the backpack after the equipped slots, so pieces just
            // equipped are no longer counted in the bag.
            CreateEquipmentItem();
            // Dividing by 16f keeps the division in floats so the ceiling rounds up; with integer
            // division 17 items would give 1 page instead of 2.
            MaxPagenum = Mathf.CeilToInt(EquipmentItems.Count / 16f);
            CurPagenum = 1;

            UpdataAttackAttribute();

            CreatePlayerInfo();


            GridEquipment.Reposition();
            GridRoles.Reposition();

            // Asks listeners to hide the role; Button_Return sends UI_ShowRole to reverse this.
            Message mToHide = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(mToHide);

            // Clears GameDataManager's new-equipment flag once the window has been shown.
            Singleton<GameDataManager>.Instance.SetNewEquipment(false);
            return true;
        }

        /// <summary>
        /// Shows the red dot only while the suit handbook reports a suit that can be claimed.
        /// </summary>
        public void ShowEquipSuitPoint()
        {
            mSpriteEquipSuitPoint.gameObject.SetActive(WndEquipSuitHandbook.HaveCanGetEquipSuit);
        }

        /// <summary>
        /// 创建详细的装备列表
        /// </summary>
        private void CreateEquipmentDataEntityList()
        {
            // Expands each backpack entry into one entity per owned copy; keys must split on '|'
            // into exactly three parts, and entries with any other number of parts are skipped.
            foreach (KeyValuePair<string, int> pair in equipmentBackpack)
            {
                string[] cutKey = pair.Key.Split(new char[] { '|' });//需要一个可以拆分的方式
                if (cutKey.Length == 3)
                {
                    int ID = 0;
                    int EquipLv = 0;
                    int EquipLvID = 0;
                    int AddIntensifyRate = 0;

                    // Parts that fail to parse stay 0; the ID goes back to a string through
                    // ToString, so a part such as "01001" becomes "1001".
                    int.TryParse(cutKey[0], out ID);
                    int.TryParse(cutKey[1], out EquipLv);
                    int.TryParse(cutKey[2], out AddIntensifyRate);

                    // Example: key "1001|3|5" with count 2 adds two entities with ID "1001", level
                    // 3 and intensify rate 5, but only if the entity's Type is "1".
                    for (int i = 1; i <= pair.Value; i++)
                    {
                        EquipmentDataEntity ed = new EquipmentDataEntity(ID.ToString(), (uint)EquipLv, pair.Value, AddIntensifyRate);
                        if (ed.Type == "1")
                        {
                            bagEquipList.Add(ed);
                        }
                    }
                }
            }



            // The list is sorted right after building, and EquipAll relies on that order when it
            // picks the first eligible piece per part.
            SortEquipmentDataEntityList();
        }

        /// <summary>
        /// Builds the pool of recycled row items for the loop drag; gridNum is the number of cells
        /// per row.
        /// </summary>
        private void CreateItemsByData(int gridNum, List<EquipmentDataEntity> equipments)
        {
            mEquipmentlist.Clear();
            mEquipmentlist.AddRange(equipments);

            // Row count rounded up: 10 items with gridNum 4 give 10/4 = 2 plus 1 for the
            // remainder, so 3 rows.
            int count = equipments.Count/gridNum + ((equipments.Count%gridNum==0)?0:1);

            // With more than four rows, only mDisplayCount + 1 row items are made and the loop
            // drag reuses them while scrolling; with four or fewer, exactly four row items are
            // made so the visible area is filled.
            if (count > 4)
            {
                for (int i = 0; i < count; ++i)
                {
                    if (i >= mEquipmentLoopDrag.mDisplayCount + 1)
                    {
                        break;
                    }
                    ItemARawEquip item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, i, gridNum, mEquipmentlist,WndType.equip);
                    mEquipmentitemList.Add(item);
                }

            }
            else
            {
                for (int i = 0; i < 4; ++i)
                {
                    ItemARawEquip item = new ItemARawEquip(this, mEquipmentLoopDrag.gameObject, null, i, gridNum, mEquipmentlist,WndType.equip);
                    mEquipmentitemList.Add(item);
                }
            }

            // Init receives the real data row count, which can be less than the number of row
            // items created in the short case.
            mEquipmentLoopDrag.Init(mEquipmentitemList, count);
            // mEquipmentitemList is appended to, not cleared, here, so callers run DestroyItemList
            // first, as CreateEquipmentItem does.
            mEquipmentLoopDrag.onItemDragChange = BagItemDragChange;
        }

        /// <summary>
        /// Destroys each row's cell items before the row itself, then empties the list; each entry
        /// is cast to ItemARawEquip, the only type CreateItemsByData adds.
        /// </summary>
        private void DestroyItemList()
        {
            foreach (WindowItem item in mEquipmentitemList)
            {
                ItemARawEquip arawItem = item as ItemARawEquip;
                foreach (ItemBeEquip beitem in arawItem.ArawEquipList)
                {
                    beitem.Destroy();
                }
                item.Destroy();
            }

            mEquipmentitemList.Clear();
        }

        /// <summary>
        /// Called by the loop drag when it moves a recycled row to a new position; the row reloads
        /// its cells for dataIndex from mEquipmentlist.
        /// </summary>
        private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemARawEquip arawequipItem = item as ItemARawEquip;

            if (arawequipItem == null)
            {
                return;
            }
            arawequipItem.ResetInfo(dataIndex,mEquipmentlist);
        }

        /// <summary>
        /// Sort keys are applied in the order given: equip level, then quality, then part, each
        /// tagged great.
        /// </summary>
        public void SortEquipmentDataEntityList()
        {
            BagCompare.Sort(bagEquipList, new string[] { "equipLevel:great", "quality:great", "part:great" });
        }

        /// <summary>
        /// Must run before any buff is accumulated; Damage comes from the current weapon's
        /// PhysicalAttack, physical resistance starts at 0, and every add* total is zeroed.
        /// </summary>
        private void InitPlayerInfo()
        {
            Damage = Singleton<GameDataManager>.Instance.CurWeapon.PhysicalAttack;
            life = mCurSelItem.Entity.MaxHp;
            CriteriaRate = mCurSelItem.Entity.CriticalRate;
            CritDmg = mCurSelItem.Entity.CriticalDamage;
            physicalresistance = 0;
            movespeed = mCurSelItem.Entity.MoveSpeed;
            Tenacity = mCurSelItem.Entity.Tenacity;
            addDamage= 0;
            addlife = 0;
            addCriteriaRate=0;
            addCritDmg=0;
            addphysicalresistance = 0;
            addmovespeed=0;
            addTenacity=0;
        }

        //切换角色时改变
        public void OnChangeRole()
        {
            CurStarIndex = 1;

            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;

            curEquiped = Singleton<GameDataManager>.Instance.CurEquiped;


            CreateEquipedItem();

            UpdataAttackAttribute();

            CreatePlayerInfo();

            SpringEquipedPanel(CurStarIndex);

            GridEquipment.Reposition();
        }

        /// <summary>
        /// Clears the selection mark on every bag row and every equipped slot item.
        /// </summary>
        public void ResetItemSelectStatus()
        {
            foreach (WindowItem item in mEquipmentitemList)
            {
                ItemARawEquip arawItem = item as ItemARawEquip;
                arawItem.SetSelectStatus(false);
            }

            foreach (ItemBeEquip item in mBeEquipItems)
            {
                item.SetSelectStatus(false);
            }

        }

        private void ClearSuitCount()
        {
            SuitCount.Clear();
        }
        /// <summary>
        /// 创建已装备的装备
        /// </summary>
        public void CreateEquipedItem()
        {
            // Steps run in a fixed order: clear suit counts, reset stats, destroy old slot items,
            // then add each equipped piece's buffs and suit buffs on top of the reset values.
            ClearSuitCount();
            InitPlayerInfo();

            ItemBeEquip itemBeEquip=null;

            ClearBeEquip();

            // curEquiped must contain CurSelectedRoleID, otherwise the dictionary indexer throws
            // KeyNotFoundException.
            foreach (KeyValuePair<int, EquipmentDataEntity> kv in curEquiped[CurSelectedRoleID])
            {
                if (kv.Value.SuitId!=string.Empty)
                {
                    // The first piece of a suit only records a count of 1; tiers are checked from
                    // the second piece on, against the count after it was incremented.
                    if (SuitCount.ContainsKey(kv.Value.SuitId))
                    {
                        ++SuitCount[kv.Value.SuitId];
                        Suit suit = DataContainer<string, Suit>.Instance[kv.Value.SuitId];
                        IndexableDataAccessor<SuitAttribute> suitattributes = new IndexableDataAccessor<SuitAttribute>(1, suit.Attribute, (uint)suit.Active.Count);
                        // Tiers are read from index 1 to Active.Count, and a tier's buffs apply
                        // when its Active value equals the current piece count exactly. Example:
                        // tiers at 2 and 4 with four pieces apply the tier-2 buff at the second
                        // piece and the tier-4 buff at the fourth.
                        for (int i = 1; i <= suit.Active.Count; ++i)
                        {
                            if (suitattributes[(uint)i].Active == SuitCount[kv.Value.SuitId])
                            {
                                if (suitattributes[(uint)i].WeaponID.Count != 0 && suitattributes[(uint)i].WeaponID.Contains(Singleton<GameDataManager>.Instance.CurWeapon.ID))
                                {
                                    BuildBuffInfo(suitattributes[(uint)i].Buff, true);
                                }
                                else{
                                    BuildBuffInfo(suitattributes[(uint)i].Buff, true);
                                }
                            }
                        }
                    }
                    else{
                        SuitCount.Add(kv.Value.SuitId, 1);
                    }
                }


                #region 加载已装备的装备

                // The dictionary key is the part number, which picks the slot transform; a key
                // that matches no case gets no slot item, but its stats are still added below.
                switch (kv.Key)
                {
                    case (int)EquipPosition.EQ_TOU_KUI:
                        itemBeEquip = new ItemBeEquip(this, mTouKui.gameObject, "mTouKui");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_HU_JIA:
                        itemBeEquip = new ItemBeEquip(this, mHuJia.gameObject,"mHuJia");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_SHOU_TAO:
                        itemBeEquip = new ItemBeEquip(this, mShouTao.gameObject,"mShouTao");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_HU_WAN:
                        itemBeEquip = new ItemBeEquip(this, mHuWan.gameObject,"mHuWan");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_HU_XI:
                        itemBeEquip = new ItemBeEquip(this, mHuXi.gameObject,"mHuXi");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_ZHAN_XUE:
                        itemBeEquip = new ItemBeEquip(this, mZhanXue.gameObject,"mZhanXue");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_JIE_ZHI:
                        itemBeEquip = new ItemBeEquip(this, mJieZhi.gameObject,"mJieZhi");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    case (int)EquipPosition.EQ_XIANG_LIAN:
                        itemBeEquip = new ItemBeEquip(this, mXiangLian.gameObject,"mXiangLian");
                        itemBeEquip.setBeEquipmentInfo(kv.Value, 1, true);
                        BeEquipItems.Add(itemBeEquip);
                        break;
                    default:
                        break;
                }
                #endregion
                // Adds this piece's own buffs into the running totals that CreatePlayerInfo
                // prints.
                UpdataAttribute(kv.Value,true);
            }

            // Refreshes the labels so they show the totals just rebuilt.
            CreatePlayerInfo();
        }

        private void ClearBeEquip()
        {
            foreach (ItemBeEquip item in mBeEquipItems)
            {
                item.Destroy();
            }
            mBeEquipItems.Clear();
        }

        /// <summary>
        /// Equips ed on the selected role, sending any piece already in the same part back to the
        /// backpack; the role's RealLevel must be at least the piece's EquipLevel.
        /// </summary>
        public void DoEquip(EquipmentDataEntity ed)
        {
            if (ed.EquipLevel > mCurSelItem.Entity.RealLevel)
            {
                ShowWarning("角色等级不够，不能穿戴");
                return;
            }
            foreach (KeyValuePair<int, EquipmentDataEntity> kv in curEquiped[CurSelectedRoleID])
            {
                if (kv.Value.Part == ed.Part)
                {
                    Singleton<GameDataManager>.Instance.AddEquipment(kv.Value.ID, kv.Value.ID__Equipment_Groth_Lv, 1, kv.Value.AddIntensifyRate, true);
                    // The break right after Remove matters: continuing a foreach over a List after
                    // changing it throws InvalidOperationException.
                    curEquiped[CurSelectedRoleID].Remove(kv);

                    break;
                }

            }

            // A new entity with count 1 is stored, keyed by its part, so the equipped list holds
            // one entry per equipped copy.
            EquipmentDataEntity equipmentDataEntity = new EquipmentDataEntity(ed.ID, ed.EquipLvID, 1, ed.AddIntensifyRate);
            KeyValuePair<int, EquipmentDataEntity> pair = new KeyValuePair<int, EquipmentDataEntity>((int)ed.Part, equipmentDataEntity);

            curEquiped[CurSelectedRoleID].Add(pair);

            // Takes one copy out of the backpack; the earlier call returned the replaced piece
            // with +1.
            Singleton<GameDataManager>.Instance.AddEquipment(ed.ID, ed.ID__Equipment_Groth_Lv, -1, ed.AddIntensifyRate, true);

            // Slots are rebuilt before the bag so the stats come from the new equipped set, and
            // the bag list is then rebuilt from the updated backpack.
            CreateEquipedItem();

            CreateEquipmentItem();

            Singleton<GameDataManager>.Instance.SaveAllRoleCurEquiped();

            // The PvP defence data is uploaded only when this role is the defending role, the
            // player has a PvP rank above 0 and the game server is connected; the save above
            // happens either way.
            if (Singleton<GameDataManager>.Instance.DefendRoleId == CurSelectedRoleID && Singleton<GameDataManager>.Instance.PvpRank > 0)
            {

                if (!Singleton<AccountDataManager>.Instance.CheckGameServerConnected())
                {
                    return;
                }
                PB.item_role r = new PB.item_role();
                PB.item_weapon w = new PB.item_weapon();
                RoleDataEntity role = Singleton<GameDataManager>.Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);
                r.id = Helper.ConvertStringToByteArrayForProtocolBuffer(role.ResID);
                // Levels are sent as dash-joined strings: role level and skill level for the role,
                // and attack, magazine, shoot distance and buff levels for the weapon.
                r.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(role.CurrentRoleLevel + "-" + role.CurrentSkillLevel);
                r.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[role.ResID]));

                WeaponDataEntity weaponde = Singleton<GameDataManager>.Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
                w.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponde.ResID);
                w.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponde.CurrentAttackLv + "-" + weaponde.CurrentMaxMagazineNumLv + "-" + weaponde.CurrentShootDistLv + "-" + weaponde.CurrentBuffLv);
                w.get = true;
                Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName,
                    (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV, 0, r, w, null);
            }
        }

        /// <summary>
        /// Removes the piece whose part matches ed.Part, returns it to the backpack with +1, then
        /// rebuilds; if no piece matches, only the rebuild happens.
        /// </summary>
        public void TakeOffEquipment(EquipmentDataEntity ed)
        {

            foreach (KeyValuePair<int, EquipmentDataEntity> kv in curEquiped[CurSelectedRoleID])
            {
                if (kv.Key == ed.Part)
                {
                    Singleton<GameDataManager>.Instance.AddEquipment(kv.Value.ID, kv.Value.ID__Equipment_Groth_Lv, 1, kv.Value.AddIntensifyRate, true);

					// As in DoEquip, the break after Remove keeps the foreach from continuing over
					// the changed list.
					curEquiped[CurSelectedRoleID].Remove(kv);



                    break;
                }

            }

            CreateEquipedItem();

            CreateEquipmentItem();

            // Sends the same PvP defence upload as DoEquip, under the same role, rank and
            // connection conditions.
            if (Singleton<GameDataManager>.Instance.DefendRoleId == CurSelectedRoleID && Singleton<GameDataManager>.Instance.PvpRank > 0)
            {

                if (!Singleton<AccountDataManager>.Instance.CheckGameServerConnected())
                {
                    return;
                }
                PB.item_role r = new PB.item_role();
                PB.item_weapon w = new PB.item_weapon();
                RoleDataEntity role = Singleton<GameDataManager>.Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);
                r.id = Helper.ConvertStringToByteArrayForProtocolBuffer(role.ResID);
                r.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(role.CurrentRoleLevel + "-" + role.CurrentSkillLevel);
                r.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[role.ResID]));

                WeaponDataEntity weaponde = Singleton<GameDataManager>.Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
                w.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponde.ResID);
                w.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponde.CurrentAttackLv + "-" + weaponde.CurrentMaxMagazineNumLv + "-" + weaponde.CurrentShootDistLv + "-" + weaponde.CurrentBuffLv);
                w.get = true;
                Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName,
                    (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV, 0, r, w, null);
            }
        }




        /// <summary>
        /// Rebuilds the equipped slots and stat labels so an upgraded piece's new values show; the
        /// bag rows are not rebuilt.
        /// </summary>
        public void OnUpgradeEquipment()
        {

            CreateEquipedItem();
        }

        /// <summary>
        /// Returns the entity shown in the first slot item with a matching part, or null when that
        /// part is empty; it searches the slot items, so it reflects the last CreateEquipedItem
        /// call.
        /// </summary>
        public EquipmentDataEntity AlreadyHaveEquipInPart(uint part)
        {
            foreach (ItemBeEquip bb in mBeEquipItems)
            {
                if (bb.MEquipmentDataEntity.Part == part)
                {
                    return bb.MEquipmentDataEntity;
                }
            }
            return null;
        }


        public void CreateEquipmentInSlot(int star, int p, EquipmentDataEntity equipmentDataEntity, bool inCurequips = true)
        {
        }
        /// <summary>
        /// Adds (doequip true) or subtracts (false) one piece's buff values. Example: a MaxHP buff
        /// with AddValue 50 raises addlife by 50 on equip.
        /// </summary>
        public void UpdataAttribute(EquipmentDataEntity ed, bool doequip)
        {
            foreach(string buffid in ed.BuffList){
                BuffDataEntity buffEntity = new BuffDataEntity(buffid);
                if (buffEntity.BuffTriggerType == BuffTriggerType.ETT_Attackee ||buffEntity.BuffTriggerType == BuffTriggerType.ETT_Attacker)
                        break;
                switch ((Unit.EAttributeType)(int)buffEntity.TargetVariable)
                {
                    case Unit.EAttributeType.EAT_PhysicalAttack:
                    case Unit.EAttributeType.EAT_IceAttack:
                    case Unit.EAttributeType.EAT_FireAttack:
                    case Unit.EAttributeType.EAT_ThunderAttack:
                        // Attack-type buffs count only when the piece's WeaponID equals the
                        // current weapon ID; this break leaves the switch only.
                        if(ed.WeaponID!=Singleton<GameDataManager>.Instance.CurWeaponID)
                            break;
                        if (doequip)
                        {
                            addDamage += buffEntity.AddValue;
                        }
                        else
                        {
                        addDamage -= buffEntity.AddValue;
                    }
                        break;

                    // In this method the move-speed bonus comes from EAT_DecelerateRate buffs.
                    case Unit.EAttributeType.EAT_DecelerateRate:
                        if (doequip)
                        {
                            addmovespeed += buffEntity.AddValue;
                        }
                        else
                        {
                            addmovespeed -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_PhysicalResistance:
                        if (doequip)
                        {
                            addphysicalresistance += buffEntity.AddValue;
                        }
                        else{
                            addphysicalresistance -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_CriticalRate:
                        if (doequip)
                        {
                            addCriteriaRate += buffEntity.AddValue;
                        }
                        else
                        {
                            addCriteriaRate -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_MaxHP:
                        if (doequip)
                        {
                        addlife += buffEntity.AddValue;
                        }
                        else
                        {
                            addlife -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_CriticalDamage:
                        if (doequip)
                        {
                            addCritDmg += buffEntity.AddValue;
                        }
                        else
                        {
                            addCritDmg -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_Tenacity:
                        if (doequip)
                        {
                            addTenacity += buffEntity.AddValue;
                        }
                        else
                        {
                            addTenacity -= buffEntity.AddValue;
                        }
                        break;

                    default:
                        break;
                }

                
            }
        }
        /// <summary>
        /// Applies suit-tier buffs the same way UpdataAttribute applies piece buffs, including
        /// stopping the loop at the first attacker or attackee triggered buff.
        /// </summary>
        private void BuildBuffInfo(List<string> bufflist,bool doequip)
        {
            foreach (string buffid in bufflist)
            {
                BuffDataEntity buffEntity = new BuffDataEntity(buffid);
                if (buffEntity.BuffTriggerType == BuffTriggerType.ETT_Attackee || buffEntity.BuffTriggerType == BuffTriggerType.ETT_Attacker)
                    break;
                switch ((Unit.EAttributeType)(int)buffEntity.TargetVariable)
                {
                    case Unit.EAttributeType.EAT_PhysicalAttack:
                    case Unit.EAttributeType.EAT_IceAttack:
                    case Unit.EAttributeType.EAT_FireAttack:
                    case Unit.EAttributeType.EAT_ThunderAttack:
                        // Unlike UpdataAttribute, the weapon check here uses the buff's own
                        // WeaponID.
                        if (buffEntity.WeaponID != Singleton<GameDataManager>.Instance.CurWeaponID)
                            break;
                        if (doequip)
                        {
                            addDamage += buffEntity.AddValue;
                        }
                        else
                        {
                            addDamage -= buffEntity.AddValue;
                        }
                        break;

                    // Here the move-speed bonus comes from EAT_MoveSpeed buffs.
                    case Unit.EAttributeType.EAT_MoveSpeed:

                        if (doequip)
                        {
                            addmovespeed += buffEntity.AddValue;
                        }
                        else
                        {
                            addmovespeed -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_PhysicalResistance:
                        if (doequip)
                        {
                            addphysicalresistance += buffEntity.AddValue;
                        }
                        else
                        {
                            addphysicalresistance -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_CriticalRate:
                        if (doequip)
                        {
                            addCriteriaRate += buffEntity.AddValue;
                        }
                        else
                        {
                            addCriteriaRate -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_MaxHP:
                        if (doequip)
                        {
                            addlife += buffEntity.AddValue;
                        }
                        else
                        {
                            addlife -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_CriticalDamage:
                        if (doequip)
                        {
                            addCritDmg += buffEntity.AddValue;
                        }
                        else
                        {
                            addCritDmg -= buffEntity.AddValue;
                        }
                        break;

                    case Unit.EAttributeType.EAT_Tenacity:
                        if (doequip)
                        {
                            addTenacity += buffEntity.AddValue;
                        }
                        else
                        {
                            addTenacity -= buffEntity.AddValue;
                        }
                        break;

                    default:
                        break;
                }


            }
        }

        /// <summary>
        /// Damage multiplier from equipment: sums MulValue of physical-attack buffs over the
        /// selected role's pieces and scales by 0.001. Example: MulValue 150 and 50 give 200 ×
        /// 0.001 = 0.2.
        /// </summary>
        public float DamageOfEquipmentbuff()
        {
            float rate = 0;
            foreach (KeyValuePair<int, EquipmentDataEntity> bb in curEquiped[CurSelectedRoleID])
            {
                foreach(string buffid in bb.Value.BuffList){
                    BuffDataEntity buffDataEntity = new BuffDataEntity(buffid);
                    // As elsewhere, the first attacker or attackee triggered buff ends the scan of
                    // that piece's buffs, while the outer loop moves on to the next piece.
                    if (buffDataEntity.BuffTriggerType == BuffTriggerType.ETT_Attackee || buffDataEntity.BuffTriggerType == BuffTriggerType.ETT_Attacker)
                        break;
                    switch ((Unit.EAttributeType)(int)buffDataEntity.TargetVariable)
                    {
                        case Unit.EAttributeType.EAT_PhysicalAttack:
                            rate += buffDataEntity.MulValue;
                            break;

                        default: break;
                    }
                }
            }
            return rate * 0.001f;
        }

        /// <summary>
        /// Roles and RoleLocks are read in parallel by index; index advances for every role,
        /// including locked ones, so each role stays paired with its own lock value.
        /// </summary>
        private void CreateRoleItem()
        {
            ClearRoleItems();
            int index = 0;
            foreach (RoleDataEntity role in Singleton<GameDataManager>.Instance.Roles)
            {
                bool mRoleSelect = role.ResID == Singleton<GameDataManager>.Instance.CurRole.ResID;
                int level = Singleton<GameDataManager>.Instance.RoleLocks[index];
                // A lock value of 0 means the role gets an item; others are left out of the list.
                if(level == 0)
                {   
                    ItemRoleInEquipUI item = new ItemRoleInEquipUI(this, mGrid_Roles.gameObject, null);
                    item.SetItemRoleData(level, mRoleSelect, mRoleSelect, role);
                    // The item whose ResID matches GameDataManager's current role becomes the
                    // selection; if that role is locked, the selection fields keep their earlier
                    // values.
                    if (mRoleSelect)
                    {
                        mCurSelItem = item;
                        mCurSelectedRoleID = item.Entity.ID;
                        mCurEquipItem = item;
                    }
                    mRoleItems.Add(item);
                }
                index++;
            }
        }

        //更新攻击力                
        private void UpdataAttackAttribute()
        {
            foreach (ItemBeEquip itemEquiped in BeEquipItems)
            {
                foreach (string buffid in itemEquiped.MEquipmentDataEntity.BuffList)
                {
                    BuffDataEntity buffEntity = new BuffDataEntity(buffid);
                    switch ((Unit.EAttributeType)(int)buffEntity.TargetVariable)
                    {
                        case Unit.EAttributeType.EAT_PhysicalAttack:
                        case Unit.EAttributeType.EAT_IceAttack:
                        case Unit.EAttributeType.EAT_FireAttack:
                        case Unit.EAttributeType.EAT_ThunderAttack:
                            if (buffEntity.WeaponID != Singleton<GameDataManager>.Instance.CurWeaponID)
                                break;
                            break;

                        default: break;
                    }
                }
            }
        }

        public void SaveCurEquiped(Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> curEquiped)
        {
        }

        private void setEquipedCount(string id, uint lv, int num)
        {
            // The key joins ID and level with '|', e.g. "1001|3"; an existing key has num added to
            // its count.
            string key = id + "|" + lv.ToString();
            if (EquipedCount.ContainsKey(key))
            {
                EquipedCount[key] += num;
            }
            else
            {
                EquipedCount.Add(key, 1); ;
            }
        }

        /// <summary>
        /// Creates the inner dictionary for a star the first time it is needed, and overwrites an
        /// existing flag for the same star and part.
        /// </summary>
        public void setHasEquip(int star, int p, bool hasequip)
        {
            if (hasEquip.ContainsKey(star))
            {
                if (hasEquip[star].ContainsKey(p))
                {
                    hasEquip[star][p] = hasequip;
                }
                else
                {
                    hasEquip[star].Add(p, hasequip);
                }

            }
            else
            {
                Dictionary<int, bool> tempdic = new Dictionary<int, bool>();
                tempdic.Add(p, hasequip);
                hasEquip.Add(star, tempdic);
            }
        }

        /// <summary>
        /// Missing stars and missing parts both read as false, so callers need no existence checks.
        /// </summary>
        public bool HasEquip(int star, int p)
        {
            if (hasEquip.ContainsKey(star))
            {
                if (hasEquip[star].ContainsKey(p))
                {
                    return hasEquip[star][p];
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Full rebuild of the bag rows; destroying the old rows first matters because
        /// CreateItemsByData appends to mEquipmentitemList.
        /// </summary>
        public void CreateEquipmentItem()
        {
            DestroyItemList();
            // Forces a garbage collection between destroying the old rows and building new ones.
            System.GC.Collect();
            if (mEquipmentLoopDrag != null)
            {
                // UILoopDrag.Destroy runs on the component before CreateItemsByData calls Init on
                // it again below.
                mEquipmentLoopDrag.Destroy();
            }
            // Clearing here is required: CreateEquipmentDataEntityList only appends, so skipping
            // it would list every piece twice.
            bagEquipList.Clear();
            CreateEquipmentDataEntityList();
            // Four cells per row.
            CreateItemsByData(4, bagEquipList);
        }

        /// <summary>
        /// Takes a pooled item when one is queued; otherwise creates one under the equipment grid
        /// and hides it, so the caller decides when it is shown.
        /// </summary>
        private ItemBeEquip GetCacheItemBeEquip()
        {
            if (cacheList.Count > 0)
            {
                return cacheList.Dequeue();
            }
            else
            {
                ItemBeEquip item = new ItemBeEquip(this, GridEquipment.gameObject);
                item.WndObject.SetActive(false);
                return item;
            }
        }


        /// <summary>
        /// After sorting, moves each item to the last sibling in list order, so the transforms end
        /// up in the same order as the list.
        /// </summary>
        public void SortEquipmentItem()
        {
            BagCompare.Sort(mEquipmentItems, new string[] { "equipLevel:great", "quality:great", "part:great" });

            foreach (ItemBeEquip itemBeEquip in mEquipmentItems)
            {
                itemBeEquip.WndObject.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Destroys all generated items, drops widget references and destroys the window's
        /// GameObject; after this, OnOpen has to bind the widgets again.
        /// </summary>
        protected override bool OnClose()
        {

            ClearData();
            mGridBeEquip = null;
            mGridEquipment = null;
            mScrollViewEquipment = null;
            mScrollViewEquipmentList = null;
            mPlayerName = null;
            mLife = null;
            mForce = null;
            mPhysicalResistance = null;
            mCritDmg = null;
            mMoveSpeed = null;
            mTips = null;
            mtip = null;
            mPlyerIcon = null;

            if (WndObject != null)
            {
                UnityEngine.Object.Destroy(WndObject);
            }
            return true;
        }
        /// <summary>
        /// Destroys the generated items but keeps widget references, so OnShow can rebuild without
        /// binding the widgets again.
        /// </summary>
        protected override bool OnHide()
        {
            ClearData();

            return base.OnHide();
        }


        protected override void OnClicked(GameObject go)
        {
            string name = go.name;

            // Every lock sprite shares one case by collapsing names that start with Sprite_Lock;
            // that case does nothing.
            if (go.name.StartsWith("Sprite_Lock"))
            {
                name = "Sprite_Lock";
            }
            switch(name){
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    // Hides this window, asks for the role to be shown again and reopens the
                    // backpack main window.
                    Hide();
                    Message msgrole = new Message("UI_ShowRole");
                    Singleton<MsgManager>.Instance.SendMessage(msgrole);
                    WndBackpackMain.Instance.Show();
					break;
                case "Sprite_Lock":
                    break;
                case "Button_Left":
                    // The bounds checks keep CurStarIndex within 1 to 5.
                    if (CurStarIndex >= 2)
                    {
                        CurStarIndex--;
                        SpringEquipedPanel(CurStarIndex);
                        UpDataIndex(CurStarIndex);
                        CreateEquipmentItem();
                    }
                    break;
                case "Button_Right":
                    if (CurStarIndex <= 4)
                    {
                        CurStarIndex++;
                        SpringEquipedPanel(CurStarIndex);
                        UpDataIndex(CurStarIndex);
                        CreateEquipmentItem();
                    }
                    break;
                case "Button_Up":
                    // Page changes rely on SpringEquipListPanel hiding Up on the first page and
                    // Down on the last.
                    CurPagenum--;
                    SpringEquipListPanel(CurPagenum);
                    break;
                case "Button_Down":
                    CurPagenum++;
                    SpringEquipListPanel(CurPagenum);
                    break;
                case "Button_TakeOffAll":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    // Returns every equipped piece to the backpack with +1 and destroys its slot
                    // item, then empties the role's equipped list before rebuilding both views and
                    // saving.
                    foreach (ItemBeEquip item in mBeEquipItems)
                    {
                        Singleton<GameDataManager>.Instance.AddEquipment(item.MEquipmentDataEntity.ID, item.MEquipmentDataEntity.ID__Equipment_Groth_Lv, 1, item.MEquipmentDataEntity.AddIntensifyRate,true);
                        item.Destroy();
                    }
                    CurEquiped[CurSelectedRoleID].Clear();//不装备后将curEquiped的所有字典清楚

                    CreateEquipedItem();
                    CreateEquipmentItem();
                    Singleton<GameDataManager>.Instance.SaveAllRoleCurEquiped();
                    break;
                // EquipAll rebuilds the views itself; the save here stores the result.
                case "Button_EquipAll":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    EquipAll();
                    Singleton<GameDataManager>.Instance.SaveAllRoleCurEquiped();
                    break;
                case "Button_Compose":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    WndEquipCompose.Instance.Open(true);
                    break;
                case "Button_Handbook":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    // Shows the handbook if it is already loaded, otherwise opens it.
                    if (WndEquipSuitHandbook.Exist)
                    {
                        WndEquipSuitHandbook.Instance.Show();
                    }
                    else{ WndEquipSuitHandbook.Instance.Open(true);}
                    
                    break;
                default:break;

            }



        }

        /// <summary>
        /// 装备最好的
        /// </summary>
        private void EquipAll()
        {
            // One flag per part, indexed by Part - 1, so parts must be numbered 1 to 8 or the
            // array access throws IndexOutOfRangeException.
            bool[] partisequiped = { false, false, false, false, false, false, false, false };
            // bagEquipList is sorted with equip level first, so the first piece the role can wear
            // for each part is the one equipped. Example: sorted rings Lv10 and Lv5, then a helmet
            // Lv3, with role level 8: the Lv10 ring is skipped, the Lv5 ring is equipped and its
            // part flagged, then the helmet is equipped.
            foreach (EquipmentDataEntity equipmentDataEntity in bagEquipList)
            {
                if(equipmentDataEntity.EquipLevel> mCurSelItem.Entity.RealLevel)
                {
					continue;
				}
                if (!partisequiped[equipmentDataEntity.Part - 1])
                {
                    // Same swap as DoEquip: the current piece in that part goes back to the
                    // backpack, and the break follows Remove so the foreach does not continue over
                    // the changed list.
                    foreach (KeyValuePair<int, EquipmentDataEntity> kv in curEquiped[CurSelectedRoleID])
                    {
                        if (kv.Value.Part == equipmentDataEntity.Part)
                        {
                            Singleton<GameDataManager>.Instance.AddEquipment(kv.Value.ID, kv.Value.ID__Equipment_Groth_Lv, 1, kv.Value.AddIntensifyRate,true);

                            curEquiped[CurSelectedRoleID].Remove(kv);

                            break;
                        }

                    }

                    EquipmentDataEntity equipmentDataEntityCache = new EquipmentDataEntity(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1, equipmentDataEntity.AddIntensifyRate);
                    KeyValuePair<int, EquipmentDataEntity> pair = new KeyValuePair<int, EquipmentDataEntity>((int)equipmentDataEntity.Part, equipmentDataEntityCache);

                    curEquiped[CurSelectedRoleID].Add(pair);

                    Singleton<GameDataManager>.Instance.AddEquipment(equipmentDataEntity.ID,equipmentDataEntity.ID__Equipment_Groth_Lv, -1, equipmentDataEntity.AddIntensifyRate,true);
                    partisequiped[equipmentDataEntity.Part - 1] = true;

                }
            }

            CreateEquipedItem();

            CreateEquipmentItem();
        }

        /// <summary>
        /// Destroys bag rows, cell items, slot items, placeholder cells and role items, and clears
        /// the count and flag dictionaries.
        /// </summary>
        private void ClearData()
        {
            DestroyItemList();
            if (mEquipmentLoopDrag != null)
            {
                mEquipmentLoopDrag.Destroy();
            }
            foreach (ItemBeEquip item in mEquipmentItems)
            {
                item.Destroy();
            }
            mEquipmentItems.Clear();
            foreach (ItemBeEquip item in mBeEquipItems)
            {
                item.Destroy();
            }
            mBeEquipItems.Clear();
            foreach (ItemNullCell item in mNullCellItems)
            {
                item.Destroy();
            }
            mNullCellItems.Clear();
            foreach (ItemRoleInEquipUI item in mRoleItems)
            {
                item.Destroy();
            }
            mRoleItems.Clear();
            EquipedCount.Clear();
            mStarEquipCountDic.Clear();
            hasEquip.Clear();
        }

        /// <summary>
        /// Destroys placeholder and cell items and repositions the grid before the cell list is
        /// cleared.
        /// </summary>
        private void ClearEquipmentItem()
        {
            foreach (ItemNullCell item in mNullCellItems)
            {
                item.Destroy();
            }
            mNullCellItems.Clear();
            foreach (ItemBeEquip item in mEquipmentItems)
            {
                item.Destroy();
            }

            GridEquipment.Reposition();
            mEquipmentItems.Clear();
        }

        /// <summary>
        /// Destroys the role items and repositions the role grid so no gaps remain before
        /// CreateRoleItem adds new ones.
        /// </summary>
        private void ClearRoleItems()
        {
            foreach (ItemRoleInEquipUI item in mRoleItems)
            {
                item.Destroy();
            }
            mRoleItems.Clear();
            mGrid_Roles.Reposition();
        }

        #region BuyTheEquipment

        public void OpenBuyPrompt(bool succeed, bool isDiamondCost, uint cost = 0)
        {
        }
        #endregion


        private void UnlockEquipmentbb()
        {
        }

        private void UnlockEquipmentByStar(int Star)
        {
        }

        private void setStartoptext()
        {
        }

        /// <summary>
        /// Each label shows a gold caption, the base value, then a green +bonus, using NGUI's
        /// [RRGGBBAA] color tags closed by [-]; mCurSelItem must be set.
        /// </summary>
        public void CreatePlayerInfo()
        {
         
        
            mPlayerName.text = Localization.Get(mCurSelItem.Entity.Name);
            // A missing weapon shows 0 and +0; otherwise the bonus is CurDamage times the
            // equipment multiplier, truncated. Example: 1234 × 0.2 = 246.8, shown as +246.
            mLabelShootDamage.text = string.Format("[FFC62EFF]" + Localization.Get("1350001") + "：[-]{0}", (uint)(Singleton<GameDataManager>.Instance.CurSpeedWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurSpeedWeapon.CurDamage())) +
                                                    string.Format("[2BDF13FF]+{0}[-]", (Singleton<GameDataManager>.Instance.CurSpeedWeapon == null ? 0 : (int)(Singleton<GameDataManager>.Instance.CurSpeedWeapon.CurDamage() * DamageOfEquipmentbuff())));

            mLabelRangeDamage.text = string.Format("[FFC62EFF]" + Localization.Get("1350002") + "：[-]{0}", (uint)(Singleton<GameDataManager>.Instance.CurScopeWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurScopeWeapon.CurDamage())) +
                                                    string.Format("[2BDF13FF]+{0}[-]", (Singleton<GameDataManager>.Instance.CurScopeWeapon == null ? 0 : (int)(Singleton<GameDataManager>.Instance.CurScopeWeapon.CurDamage() * DamageOfEquipmentbuff())));
            mLabelCloseinDamage.text = string.Format("[FFC62EFF]" + Localization.Get("1350004") + "：[-]{0}", (uint)(Singleton<GameDataManager>.Instance.CurNearWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurNearWeapon.CurDamage())) +
                                                    string.Format("[2BDF13FF]+{0}[-]", (Singleton<GameDataManager>.Instance.CurNearWeapon == null ? 0 : (int)(Singleton<GameDataManager>.Instance.CurNearWeapon.CurDamage() * DamageOfEquipmentbuff())));
            mLabelRemoteDamage.text = string.Format("[FFC62EFF]" + Localization.Get("1350003") + "：[-]{0}", (uint)(Singleton<GameDataManager>.Instance.CurSnipeWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurSnipeWeapon.CurDamage())) +
                                                    string.Format("[2BDF13FF]+{0}[-]", (Singleton<GameDataManager>.Instance.CurSnipeWeapon == null ? 0 : (int)(Singleton<GameDataManager>.Instance.CurSnipeWeapon.CurDamage() * DamageOfEquipmentbuff())));
            // Stats other than damage print the base field and its signed add* total from the last
            // CreateEquipedItem call.
            mLife.text = string.Format("[FFC62EFF]" + Localization.Get("1350005") + "：[-]{0}[2BDF13FF]+{1}[-]", life, addlife);
            mForce.text = string.Format("[FFC62EFF]" + Localization.Get("1350006") + "：[-]{0}[2BDF13FF]+{1}[-]", CriteriaRate, addCriteriaRate);
            mCritDmg.text = string.Format("[FFC62EFF]" + Localization.Get("1350007") + "：[-]{0}[2BDF13FF]+{1}[-]", CritDmg, addCritDmg);
            mPhysicalResistance.text = string.Format("[FFC62EFF]" + Localization.Get("1350009") + "：[-]{0}[2BDF13FF]+{1}[-]", physicalresistance, addphysicalresistance);
            mMoveSpeed.text = string.Format("[FFC62EFF]" + Localization.Get("1350010") + "：[-]{0}[2BDF13FF]+{1}[-]", movespeed, addmovespeed);
            mTenacity.text = string.Format("[FFC62EFF]" + Localization.Get("1350008") + "：[-]{0}[2BDF13FF]+{1}[-]", Tenacity, addTenacity);
        }



        private void EquipListOnDragStart()
        {
        }

        /// <summary>
        /// When the list content fits without vertical scrolling and the drag effect is
        /// MomentumAndSpring, springs back to (360, 82, 0), the page-1 position used by
        /// SpringEquipListPanel.
        /// </summary>
        private void EquipListOnDragFinished()
        {
            if (!ScrollViewEquipmentList.shouldMoveVertically && mScrollViewEquipmentList.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
            {
                SpringPanel.Begin(ScrollViewEquipmentList.gameObject, new Vector3(360, 82, 0), 8f);
                return;
            }
        }

        /// <summary>
        /// Snaps the star scroll view to the nearest of five pages, 235 units apart, by its x
        /// position: x ≥ -130 is page 1 at 0, down to -370 page 2 at -235, down to -600 page 3 at
        /// -470, down to -840 page 4 at -705, below that page 5 at -940. Example: x = -400 picks
        /// page 3 and springs to -470.
        /// </summary>
        private void EquipedOnDragFinished()
        {
            Vector3 pos = Vector3.zero;

            if (ScrollViewEquipment.gameObject.transform.localPosition.x >= -130)
            {
                CurStarIndex = 1;
                pos = new Vector3(0, 0, 0);
            }

            if (ScrollViewEquipment.gameObject.transform.localPosition.x < -130)
            {
                if (ScrollViewEquipment.gameObject.transform.localPosition.x >= -370)
                {
                    CurStarIndex = 2;
                    pos = new Vector3(-235, 0, 0);
                }
            }

            if (ScrollViewEquipment.gameObject.transform.localPosition.x < -370)
            {
                if (ScrollViewEquipment.gameObject.transform.localPosition.x >= -600)
                {
                    CurStarIndex = 3;
                    pos = new Vector3(-470, 0, 0);
                }
            }

            if (ScrollViewEquipment.gameObject.transform.localPosition.x < -600)
            {
                if (ScrollViewEquipment.gameObject.transform.localPosition.x >= -840)
                {
                    CurStarIndex = 4;
                    pos = new Vector3(-705, 0, 0);
                }
            }

            if (ScrollViewEquipment.gameObject.transform.localPosition.x < -840)
            {
                CurStarIndex = 5;
                pos = new Vector3(-940, 0, 0);
            }

            SpringPanel.Begin(ScrollViewEquipment.gameObject, pos, 8f);
            UpDataIndex(CurStarIndex);
            CreateEquipmentItem();
        }

        private void SpringEquipListPanel(int index)
        {


            // Page counts of 0 or 1 hide both buttons; otherwise the first page shows only Down,
            // the last page only Up, and pages in between show both.
            if (MaxPagenum == 1 || MaxPagenum == 0)
            {
                mButtonUp.gameObject.SetActive(false);
                mButtonDown.gameObject.SetActive(false);
            }

            else if (index == 1)
            {
                mButtonUp.gameObject.SetActive(false);
                mButtonDown.gameObject.SetActive(true);
            }
            else if (index == MaxPagenum)
            {
                mButtonUp.gameObject.SetActive(true);
                mButtonDown.gameObject.SetActive(false);
            }
            else
            {
                mButtonUp.gameObject.SetActive(true);
                mButtonDown.gameObject.SetActive(true);
            }

            // Each page is 375 units lower, starting at y = 82: page 3 gives 82 + 2 × 375 = 832.
            Vector3 temp = new Vector3(360, (82 + (index - 1) * 375), 0);
            SpringPanel.Begin(mScrollViewEquipmentList.gameObject, temp, 8f);


        }

        private void SpringEquipedPanel(int index)
        {
        }

        private void UpDataIndex(int index)
        {
        }

        /// <summary>
        /// Shows s in red; alpha is reset and the TweenAlpha on Label_Tip is replayed from the
        /// start, so repeated warnings each fade again.
        /// </summary>
        public void ShowWarning(string s)
        {
            mtip.text = string.Format("[DF2C2CFF]{0}[-]", s);

            mtip.alpha = 1f;
            mtip.transform.GetComponent<TweenAlpha>().ResetToBeginning();
            mtip.transform.GetComponent<TweenAlpha>().PlayForward();

        }

        /// <summary>
        /// Returns the icon of the first equipped slot if there is one, otherwise the first cell
        /// icon of the first bag row, or null when neither exists; the bag path reads cell index 0,
        /// so that row must hold at least one cell.
        /// </summary>
        public UISprite GetNewbieCourseUISprite()
        {
            if(BeEquipItems.Count>0)
            return Helper.Find(BeEquipItems[0].WndObject.transform, "Sprite_Icon", false).GetComponent<UISprite>();
            if (mEquipmentitemList.Count > 0&&mEquipmentitemList[0]!=null)
            {
                ItemARawEquip arawitem = mEquipmentitemList[0] as ItemARawEquip;

                return arawitem.ArawEquipList[0].Sprite("Sprite_Icon");
            }
            return null;
        }
    }
}
