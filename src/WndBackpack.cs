/*
 * Shows the player's backpack as rows of six slots, grouped into tabs by item type, and runs batch
 * selling by quality. On open, controls are bound, and stored equipment counts are split into
 * stack-sized entities in mEquipmentData and sorted. One row widget is created per displayed row
 * of the loop-drag. UpdateTabState then filters that shared list for the current tab and binds
 * six-item slices to the rows, wiring the loop-drag when more rows are needed than are displayed.
 * UpdateEquipment and SaleSelectedItem change the list and GameDataManager, and a message from
 * elsewhere opens the batch-sale panel for one item type.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
  public class WndBackpack : WindowT
  {
    #region 成员变量

    /// <summary>
    /// NGUI colour markup: "{0}" receives the localized tab title and "[-]" ends the colour; this
    /// one is for unselected tabs, the next for the selected tab.
    /// </summary>
    private const string TABBUTTONNORMALCOLOR = "[ffffff]{0}[-]";
    private const string TABBUTTONSELECTEDCOLOR = "[414141FF]{0}[-]";
    private static WndBackpack mInstance;

    /// <summary>
    /// Slots per row; every slice of the filtered list uses it, so row r holds items r*6 through
    /// r*6+5.
    /// </summary>
    public static readonly int BACKPACKAMOUNTPERROW = 6;
    /// <summary>
    /// Starts at None (0), so the first UpdateTabState call for any real tab is never skipped by
    /// the unchanged-tab check.
    /// </summary>
    private EBackpackTabType curTabType;
    private List<WindowItem> mItemBackpackRowList = null;
    /// <summary>
    /// After InitBackpack each entity holds at most its stack limit, so several entities may share
    /// one ID and growth-level ID.
    /// </summary>
    private List<EquipmentDataEntity> mEquipmentData = null;

    private UIPanel mPanelBatchSale;
    /// <summary>
    /// The five tab arrays are indexed 0 to 4, matching the localization keys in tabText, and tab
    /// index i corresponds to enum value i+1.
    /// </summary>
    private UISprite[] mSpriteTabSelected = new UISprite[5];
    private UILabel[] mLabelTabTitle = new UILabel[5];
    private UISprite[] mSpriteTabType = new UISprite[5];
    private string[] mTextTabTitle = new string[5];
    private string[] tabText = new string[] { "1020011", "1000074", "1000089", "1000090", "1350023" };

    private UIToggle mToggleWhite;
    private UIToggle mToggleGreen;
    private UIToggle mToggleBlue;
    private UIToggle mTogglePurple;
    private UIToggle mToggleOrange;

    private UIGrid allGrid;
    private UIScrollView mScrollView_allGrid;
    private UILoopDrag mLoopDrag;
    private UISprite mSpriteChipPoint;
    /// <summary>
    /// Item type set by the last batch-sale message; only entities of this type are offered for
    /// sale.
    /// </summary>
    private EBackpackTabType SaleType;
    #endregion

    #region 属性方法
    /// <summary>
    /// Lazily creates the single window object and hands it to the base class through msInstance;
    /// after SetInstanceNull the next access builds a new one.
    /// </summary>
    public static WndBackpack Instance
    {
      get
      {
        if (mInstance == null)
        {
          mInstance = new WndBackpack();
          mInstance.msInstance = mInstance;
        }
        return mInstance;
      }
    }

    /// <summary>
    /// True only once the window's game object has been loaded, not merely when the C# object
    /// exists.
    /// </summary>
    public static bool Exist
    {
      get
      {
        return mInstance != null && mInstance.WndObject != null;
      }
    }

    /// <summary>
    /// Points WindowT.Instance at this window, creating it if needed.
    /// </summary>
    public static void NewbieCourseInit()
    {
      WindowT.Instance = Instance;
    }

    protected override void SetInstanceNull()
    {
      mInstance = null;
      base.SetInstanceNull();
    }

    public override string PrefabName
    {
      get
      {
        return "WndBackpack1";
      }
    }
    #endregion

    #region 重载方法

    private void RegisterMsg()
    {
      Singleton<MsgManager>.Instance.Register("CMD_WNDBACKPACKSHOWBATCHSALE", OnMessage);
    }

    private void UnRegisterMsg()
    {
      Singleton<MsgManager>.Instance.Unregister("CMD_WNDBACKPACKSHOWBATCHSALE", OnMessage);
    }

    /// <summary>
    /// 消息传递
    /// </summary>
    /// <param name="msg">消息参数</param>
    private void OnMessage(Message msg)
    {
      switch (msg.Name)
      {
        case "CMD_WNDBACKPACKSHOWBATCHSALE":
          // The "SaleType" argument arrives as a string holding the enum's integer value, so "1"
          // selects Equipment.
          SaleType = (EBackpackTabType)int.Parse((string)msg.GetArg("SaleType"));
          ShowBatchSale();
          break;
        default:
          break;
      }
    }

    private void ShowBatchSale()
    {
      // Clearing all five quality toggles means each batch sale starts with nothing selected.
      mToggleWhite.value = false;
      mToggleBlue.value = false;
      mToggleGreen.value = false;
      mToggleOrange.value = false;
      mTogglePurple.value = false;
      mPanelBatchSale.gameObject.SetActive(true);

    }

    protected override bool OnOpen()
    {
      // RegisterControl must run before InitBackpack, which reads mLoopDrag and, through
      // UpdateTabState, the tab widgets.
      RegisterMsg();
      RegisterControl();
      InitBackpack();
      return base.OnOpen();
    }

    /// <summary>
    /// 绑定控件
    /// </summary>
    private void RegisterControl()
    {
      mScrollView_allGrid = ScrollView("ScrollView_All");
      allGrid = Grid("Grid_All");
      mLoopDrag = allGrid.GetComponent<UILoopDrag>();

      for (int i = 0; i < 5; i++)
      {
        mSpriteTabSelected[i] = Sprite("Sprite_Tab_Selected_" + i);
        mLabelTabTitle[i] = Label("Label_Tab_Title_" + i);
        mTextTabTitle[i] = mLabelTabTitle[i].text;
        mSpriteTabType[i] = Sprite("Sprite_Tab_Type_" + i);
      }

      mPanelBatchSale = Panel("Panel_BatchSale");
      // The batch-sale panel stays hidden until the CMD_WNDBACKPACKSHOWBATCHSALE message arrives.
      mPanelBatchSale.gameObject.SetActive(false);

      mToggleWhite = Toggle("Toggle_White");
      mToggleBlue = Toggle("Toggle_Blue");
      mToggleGreen = Toggle("Toggle_Green");
      mToggleOrange = Toggle("Toggle_Orange");
      mTogglePurple = Toggle("Toggle_Purple");

      mSpriteChipPoint = Sprite("Sprite_ChipPoint");
    }

    /// <summary>
    /// Rebuilds all backpack data from GameDataManager.EquipmentBackpack, whose keys are
    /// "id|growthLevelId|intensifyRate" and values total counts. Totals above the item's stack
    /// limit are split, e.g. 25 with a limit of 10 becomes 10, 10 and 5, while 20 becomes just 10
    /// and 10. After sorting, the Equipment tab is shown.
    /// </summary>
    private void InitBackpack()
    {
      mItemBackpackRowList = new List<WindowItem>();
      mEquipmentData = new List<EquipmentDataEntity>();
      List<EquipmentDataEntity> entities = new List<EquipmentDataEntity>();
      foreach (KeyValuePair<string, int> entity in Singleton<GameDataManager>.Instance.EquipmentBackpack)
      {
        string[] temp = entity.Key.Split('|');
        EquipmentDataEntity backPackEntity = new EquipmentDataEntity(temp[0], uint.Parse(temp[1]), entity.Value,int.Parse( temp[2]));

        entities.Add(backPackEntity);
      }

      foreach (var entity in entities)
      {
        int maxstacknum = (int)entity._Equipment.StackNumber;
        int allamount = entity.Amount;
        // An entity exactly at its limit is kept as is; split copies carry the source's ID, growth
        // level and intensify rate.
        if (allamount > maxstacknum)
        {
          int makeamount = allamount / maxstacknum;
          int remainamount = allamount % maxstacknum;
          for (int i = 0; i < makeamount; i++)
          {
            EquipmentDataEntity entitynew = new EquipmentDataEntity(entity.ID, entity._Equipment_Groth_Lv.ID, maxstacknum,entity.AddIntensifyRate);
            mEquipmentData.Add(entitynew);
          }
          if (remainamount != 0)
          {
            EquipmentDataEntity entitynew = new EquipmentDataEntity(entity.ID, entity._Equipment_Groth_Lv.ID, remainamount,entity.AddIntensifyRate);
            mEquipmentData.Add(entitynew);
          }
        }
        else
        {
          mEquipmentData.Add(entity);
        }
      }

      SortItems();

      // Only mDisplayCount rows are created here; UpdateTabState adds one spare row when the tab
      // needs scrolling.
      for (int i = 0; i < mLoopDrag.mDisplayCount; i++)
      {
        ItemBackpackRow item_backpack_row = new ItemBackpackRow(this, mLoopDrag.gameObject, null);
        mItemBackpackRowList.Add(item_backpack_row);
      }

      UpdateTabState(EBackpackTabType.Equipment);
    }

    /// <summary>
    /// Builds Prop-tab data as "id|count" strings in a fixed order: sweep times, three prop
    /// counters, then special coin, each paired with a fixed id and added only when its count is
    /// above zero. GameDataManager is read on every call, so the tab reflects current counts.
    /// </summary>
    private List<string> InitProp()
    {
      List<string> prop = new List<string>();

      if (Singleton<GameDataManager>.Instance.SweepTimes > 0)
      {
        prop.Add(string.Format("{0}|{1}", 326, Singleton<GameDataManager>.Instance.SweepTimes));
      }
      if (Singleton<GameDataManager>.Instance.PlayerPropNums[0] > 0)
      {
        prop.Add(string.Format("{0}|{1}", 73, Singleton<GameDataManager>.Instance.PlayerPropNums[0]));
      }

      if (Singleton<GameDataManager>.Instance.PlayerPropNums[1] > 0)
      {
        prop.Add(string.Format("{0}|{1}", 74, Singleton<GameDataManager>.Instance.PlayerPropNums[1]));
      }
      if (Singleton<GameDataManager>.Instance.PlayerPropNums[2] > 0)
      {
        prop.Add(string.Format("{0}|{1}", 75, Singleton<GameDataManager>.Instance.PlayerPropNums[2]));
      }

      if (Singleton<GameDataManager>.Instance.SpecialCoin > 0)
      {
        prop.Add(string.Format("{0}|{1}", 332, Singleton<GameDataManager>.Instance.SpecialCoin));
      }
      return prop;
    }

    /// <summary>
    /// Loop-drag callback that rebinds a recycled row to data row dataIndex. It refilters
    /// mEquipmentData for the current tab and takes items dataIndex*6 to dataIndex*6+5, e.g.
    /// dataIndex 2 gives indices 12 to 17. A last row may get fewer, and a row past the end gets an
    /// empty list. On the Prop tab the slice comes from InitProp instead.
    /// </summary>
    private void BagItemDragChange(GameObject parent, WindowItem item, int dataIndex)
    {
      ItemBackpackRow itemBackpackRow = item as ItemBackpackRow;
      if (itemBackpackRow == null)
      {
        return;
      }
      string resId = ((int)curTabType).ToString();
      List<EquipmentDataEntity> tempList = mEquipmentData.FindAll(_entity =>
      {
        // The combined Material tab accepts both ComposeMaterial and IntensifyMaterial entities;
        // other tabs need the entity type's integer to equal the tab's value exactly.
        if (curTabType == EBackpackTabType.Material)
        {
          if (int.Parse(_entity.Type) == (int)EBackpackTabType.IntensifyMaterial || int.Parse(_entity.Type) == (int)EBackpackTabType.ComposeMaterial)
          {
            return true;
          }
        }
        return int.Parse(_entity.Type) == (int)curTabType;
      }
      );
      List<EquipmentDataEntity> tempList1 = new List<EquipmentDataEntity>();
      for (int i = 0; i < BACKPACKAMOUNTPERROW; i++)
      {
        if (tempList.Count > dataIndex * BACKPACKAMOUNTPERROW + i)
        {
          tempList1.Add(tempList[dataIndex * BACKPACKAMOUNTPERROW + i]);
        }
      }

      if (curTabType == EBackpackTabType.Prop)
      {
        List<string> prop = InitProp();

        List<string> tempListProp = new List<string>();
        for (int i = 0; i < BACKPACKAMOUNTPERROW; i++)
        {
          if (prop.Count > dataIndex * BACKPACKAMOUNTPERROW + i)
          {
            tempListProp.Add(prop[dataIndex * BACKPACKAMOUNTPERROW + i]);
          }
        }

        itemBackpackRow.BindingData(tempListProp);
      }
      else
      {
        itemBackpackRow.BindingData(tempList1);
      }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <returns>是否关闭成功</returns>
    protected override bool OnClose()
    {
      // Unregistering first stops batch-sale messages reaching the closing window; row widgets are
      // destroyed and the data cleared, and OnOpen rebuilds both.
      UnRegisterMsg();
      if (mItemBackpackRowList != null)
      {
        foreach (WindowItem i in mItemBackpackRowList)
        {
          i.Destroy();
        }
        mEquipmentData.Clear();
      }
      return base.OnClose();
    }

    protected override void OnClicked(GameObject go)
    {
      // Every click plays the button sound, even for names not handled below.
      Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
      switch (go.name)
      {
        case "Button_SaleSelected":
          OnSaleSelectedClick();
          break;
        case "Button_ExitSaleSelected":
          mPanelBatchSale.gameObject.SetActive(false);
          break;
        case "Button_close":
          Hide();
          // Closing returns to the backpack hub window rather than the main window.
          WndBackpackMain.Instance.Show();
          break;
        case "Button_Tab_Equipment":
          UpdateTabState(EBackpackTabType.Equipment);
          break;
        case "Button_Tab_Prop":
          UpdateTabState(EBackpackTabType.Prop);
          break;
        case "Button_Tab_Chip":
          UpdateTabState(EBackpackTabType.Chip);
          // Opening the chip tab also clears the new-chip flag and hides its red dot.
          onClickChip();
          break;
        // Both material buttons open the same combined Material tab.
        case "Button_Tab_ComposeMateriall":
          UpdateTabState(EBackpackTabType.Material);
          break;
        case "Button_Tab_IntensifyMaterial":
         UpdateTabState(EBackpackTabType.Material);
          break;
        default:
          break;
      }
    }

    private void onClickChip()
    {
      Singleton<GameDataManager>.Instance.SetNewChip(false);
      mSpriteChipPoint.gameObject.SetActive(false);
    }
    /// <summary>
    /// Selects entities of SaleType whose quality toggle is on, with quality 0 to 4 mapped to
    /// white, green, blue, purple and orange. If any selected entity has quality 3 or more, the
    /// sale waits for a prompt whose yes callback sells and hides it, while the other callbacks
    /// only hide it. Otherwise it sells at once.
    /// </summary>
    private void OnSaleSelectedClick()
    {
      List<EquipmentDataEntity> wantsalelist = mEquipmentData.FindAll(_entity =>
      {
        if (int.Parse(_entity.Type) != (int)SaleType)
        {
          return false;
        }
        return (_entity.QualityValue.Equals(0) && mToggleWhite.value)
        || (_entity.QualityValue.Equals(1) && mToggleGreen.value)
        || (_entity.QualityValue.Equals(2) && mToggleBlue.value)
        || (_entity.QualityValue.Equals(3) && mTogglePurple.value)
        || (_entity.QualityValue.Equals(4) && mToggleOrange.value);
      }
      );

      if (wantsalelist.Find(_entity => { return _entity.QualityValue >= 3; }) != null)
      {
        System.Action yescallback = delegate()
        {
          SaleSelectedItem(wantsalelist);
          Window<WndPromptBox>.Instance.Hide();
        };
        System.Action nocallback = delegate()
        {
          Window<WndPromptBox>.Instance.Hide();
        };

        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000071"), yescallback, nocallback, nocallback, Localization.Get("1250024"), Localization.Get("1250025"));
        Window<WndPromptBox>.Instance.Show();
      }
      else
      {
        SaleSelectedItem(wantsalelist);
      }
    }

    /// <summary>
    /// Sums amounts per "id_growthLevelId" key, so several stacks of one item become one removal,
    /// e.g. stacks of 10 and 5 give a single AddEquipment call with -15. The gold total is each
    /// growth level's Price times its count, accumulated as uint. The batch panel is hidden even
    /// when nothing was selected.
    /// </summary>
    private void SaleSelectedItem(List<EquipmentDataEntity> wantsalelist)
    {
      Dictionary<string, int> saledentitys = new Dictionary<string, int>();

      if (wantsalelist != null && wantsalelist.Count > 0)
      {
        foreach (EquipmentDataEntity entity in wantsalelist)
        {
          string key = string.Format("{0}_{1}", entity.ID, entity._Equipment_Groth_Lv.ID);
          if (saledentitys.ContainsKey(key))
          {
            saledentitys[key] += entity.Amount;
          }
          else
          {
            saledentitys.Add(key, entity.Amount);
          }
        }

        uint all=0;

        foreach (string key in saledentitys.Keys)
        {
          int value = saledentitys[key];
          string[] keys = key.Split('_');
          string entityid = keys[0];
          uint equipid = uint.Parse(keys[1]);
          Singleton<GameDataManager>.Instance.AddEquipment(entityid, equipid, -value, 0, true, false);

          Equipment_Groth_Lv equipmentlv = DataContainer<uint, Equipment_Groth_Lv>.Instance[equipid];
          uint saleprice = equipmentlv.Price * (uint)value;
          all += saleprice;
        }
        // The gold notice, gold credit and sale sound happen only when the total is above zero;
        // the notice and credit also require this window to be loaded.
        if (all >0 )
        {
          if (WndBackpack.Exist)
          {
            Window<WndGetGoods>.Instance.Push("1", (int)all, false);
         

            Singleton<GameDataManager>.Instance.AddGold((uint)all);
          }
          // The main window's gold label is refreshed only if that window exists.
          if (WndMain.Exist)
          {
            WndMain.Instance.SetPlayerGold();
          }

          Singleton<AudioManager>.Instance.Play("Audio_Sell", 3);
        }
      }

      mPanelBatchSale.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新标签界面状态
    /// </summary>
    /// <param name="eBackpackTabType"></param>
    public void UpdateTabState(EBackpackTabType eBackpackTabType, bool forceupdate = false)
    {
      // Refilters mEquipmentData for the tab and rebinds every existing row to its six-item slice;
      // rows past the data get empty lists. The needed row count rounds up, e.g. 13 items give 2 +
      // 1 = 3 rows. When that exceeds mDisplayCount, a spare row bound to the slice starting at
      // mDisplayCount*6 is ensured and the loop-drag is initialised with the full count and the
      // drag callback. Otherwise any spare row is destroyed.
      if (curTabType == eBackpackTabType && !forceupdate)
      {
        return;
      }
      curTabType = eBackpackTabType;

      UpdateTabButtonStatus(curTabType);
      List<EquipmentDataEntity> tempList = mEquipmentData.FindAll(_entity =>
      {
        // Same combined-Material rule as in BagItemDragChange.
        if (curTabType == EBackpackTabType.Material)
        {
          if (int.Parse(_entity.Type) == (int)EBackpackTabType.IntensifyMaterial || int.Parse(_entity.Type) == (int)EBackpackTabType.ComposeMaterial)
          {
            return true;
          }
        }
        return int.Parse(_entity.Type) == (int)curTabType;
      }
      );

      int curIndex = 0;
      foreach (WindowItem i in mItemBackpackRowList)
      {
        List<EquipmentDataEntity> tempList1 = new List<EquipmentDataEntity>();
        ItemBackpackRow itemBackpackRow = i as ItemBackpackRow;

        // Rows are renamed on each refresh, and SetAsLastSibling below keeps their order in the
        // grid matching curIndex.
        itemBackpackRow.WndObject.name = "ItemBackpackRow";
        for (int j = 0; j < BACKPACKAMOUNTPERROW; j++)
        {
          if (tempList.Count > curIndex * BACKPACKAMOUNTPERROW + j)
          {
            EquipmentDataEntity temp = tempList[curIndex * BACKPACKAMOUNTPERROW + j];
            tempList1.Add(temp);
          }
          else
          {
            break;
          }
        }
        if (curTabType == EBackpackTabType.Prop)
        {

          List<string> prop = InitProp();

          List<string> tempListprop = new List<string>();
          for (int j = 0; j < BACKPACKAMOUNTPERROW; j++)
          {
            if (prop.Count > curIndex * BACKPACKAMOUNTPERROW + j)
            {
              tempListprop.Add(prop[curIndex * BACKPACKAMOUNTPERROW + j]);
            }

          }

          itemBackpackRow.BindingData(tempListprop);
        }
        else
        {
          itemBackpackRow.BindingData(tempList1);
        }
        itemBackpackRow.WndObject.transform.SetAsLastSibling();
        curIndex++;
      }


      // The loop-drag is reset and its callback detached on every refresh; both are restored only
      // when the tab needs more rows than are displayed.
      mLoopDrag.Destroy();
      mLoopDrag.onItemDragChange = null;

      int curcount = tempList.Count / BACKPACKAMOUNTPERROW + ((tempList.Count % BACKPACKAMOUNTPERROW == 0) ? 0 : 1);
      if (curcount > mLoopDrag.mDisplayCount)
      {
        if (mItemBackpackRowList.Count < mLoopDrag.mDisplayCount + 1)
        {
          for (int i = 0; i < mLoopDrag.mDisplayCount + 1 - mItemBackpackRowList.Count; i++)
          {

            ItemBackpackRow itemBackpackRow = new ItemBackpackRow(this, mLoopDrag.gameObject, null);

            itemBackpackRow.WndObject.name = "ItemBackpackRow";
            mItemBackpackRowList.Add(itemBackpackRow);
            List<EquipmentDataEntity> tempList2 = new List<EquipmentDataEntity>();
            for (int j = 0; j < BACKPACKAMOUNTPERROW; j++)
            {
              if (tempList.Count > mLoopDrag.mDisplayCount * BACKPACKAMOUNTPERROW + j)
              {
                EquipmentDataEntity temp = tempList[mLoopDrag.mDisplayCount * BACKPACKAMOUNTPERROW + j];
                tempList2.Add(temp);
              }
              else
              {
                break;
              }
            }
            if (curTabType == EBackpackTabType.Prop)
            {

              List<string> prop = InitProp();

              List<string> tempListProp = new List<string>();
              for (int j = 0; j < BACKPACKAMOUNTPERROW; j++)
              {
                if (prop.Count > i * BACKPACKAMOUNTPERROW + j)
                {
                  tempListProp.Add(prop[i * BACKPACKAMOUNTPERROW + j]);
                }

              }

              itemBackpackRow.BindingData(tempListProp);
            }
            else
            {
              itemBackpackRow.BindingData(tempList2);
            }
            itemBackpackRow.WndObject.transform.SetAsLastSibling();
          }
        }
        mLoopDrag.Init(mItemBackpackRowList, curcount);

        mLoopDrag.onItemDragChange = BagItemDragChange;
      }
      else if (mItemBackpackRowList.Count == mLoopDrag.mDisplayCount + 1)
      {
        mItemBackpackRowList[mLoopDrag.mDisplayCount].Destroy();
        mItemBackpackRowList.RemoveAt(mLoopDrag.mDisplayCount);
      }

      // Repositioning with animation off snaps rows into place, and the scroll view then returns
      // to its start for the new tab.
      allGrid.animateSmoothly = false;
      allGrid.Reposition();
      allGrid.animateSmoothly = true;

      mScrollView_allGrid.ResetPosition();


    }

    private void UpdateTabButtonStatus(EBackpackTabType eBackpackTabType)
    {
      // Tab i is highlighted when the enum value equals i+1, so Equipment (1) lights tab 0 and
      // IntensifyMaterial (5) lights tab 4. The combined Material value (6) is treated as
      // ComposeMaterial and lights tab 3. Each tab sprite name ends in 2 when selected and 1
      // otherwise, e.g. ui_bp_type_3_2.
      int enumvalue;
      if (eBackpackTabType == EBackpackTabType.Material)
      {
        enumvalue = (int)EBackpackTabType.ComposeMaterial;
      }
      else
      {
        enumvalue = (int)eBackpackTabType;
      }
      for (int i = 0; i < 5; i++)
      {
        bool issel = enumvalue == i + 1;

        mSpriteTabSelected[i].gameObject.SetActive(issel);
        mLabelTabTitle[i].text = string.Format(issel ? TABBUTTONSELECTEDCOLOR : TABBUTTONNORMALCOLOR, Localization.Get(tabText[i]));
        mSpriteTabType[i].spriteName = string.Format("ui_bp_type_{0}_{1}", i, issel ? 2 : 1);
      }
    }

    private void SortItems()
    {
      // InitBackpack and UpdateEquipment both sort before rows are rebound, so row slices follow
      // the order BagCompare.Sort gives for the equipment-type and quality keys.
      BagCompare.Sort(this.mEquipmentData, "equiptype", "quality:great");
    }

    /// <summary>
    /// 背包新增材料
    /// </summary>
    public void UpdateEquipment(string resId, uint equiplvid, int num)
    {
      // Adds or removes num of one item while keeping the stack split. The target is the first
      // entity of that ID and growth level whose amount is not the stack limit, read from a
      // throwaway entity of amount 1. Adding tops up that partial stack and recurses with the
      // rest: limit 10, stack of 7 and num 5 fill it to 10, then recurse with 2, which adds a new
      // entity. Removing with no partial stack uses the last match, and a shortfall empties and
      // removes it, then recurses: amount 3 and num -5 recurse with -2.
      EquipmentDataEntity tempEntity = new EquipmentDataEntity(resId, equiplvid, 1,0);
      EquipmentDataEntity entity = mEquipmentData.Find
      (
          _entity => _entity.ID.Equals(resId) && _entity._Equipment_Groth_Lv.ID.Equals(equiplvid)
          && _entity.Amount != (int)tempEntity.StackNumber
      );
      if (num > 0)
      {
        bool notfind = entity == null;
        if (notfind)
        {
          EquipmentDataEntity tempEntity1 = new EquipmentDataEntity(resId, equiplvid, num,0);
          mEquipmentData.Add(tempEntity1);
        }
        else
        {
          int remain = (int)tempEntity.StackNumber - entity.Amount;
          if (num > remain)
          {
            entity.UpdateAmount(remain);
            UpdateEquipment(resId, equiplvid, num - remain);
          }
          else
          {
            entity.UpdateAmount(num);
          }
        }
      }
      else
      {
        if (entity == null)
        {
          entity = mEquipmentData.FindLast(_entity => _entity.ID.Equals(resId) && _entity._Equipment_Groth_Lv.ID.Equals(equiplvid)
            );
        }
        int amountnow = entity.Amount;
        if (amountnow + num >= 0)
        {
          entity.UpdateAmount(num);
          if (entity.Amount <= 0)
          {
            mEquipmentData.Remove(entity);
          }
        }
        else
        {
          entity.UpdateAmount(-amountnow);
          if (entity.Amount <= 0)
          {
            mEquipmentData.Remove(entity);
          }
          UpdateEquipment(resId, equiplvid, amountnow + num);
        }
      }

      SortItems();

      // Forced refresh, because the tab itself has not changed.
      UpdateTabState(curTabType, true);
    }

    protected override bool OnShow()
    {
      // Each show resets to the Equipment tab with a forced rebuild.
      UpdateTabState(EBackpackTabType.Equipment, true);
      ShowChipPoint();
      return base.OnShow();
    }
    private void ShowChipPoint()
    {
      mSpriteChipPoint.gameObject.SetActive(Singleton<GameDataManager>.Instance.GetNewChip);
    }

    public BoxCollider GetShipButton()
    {
      // Returns the "Button_detail" collider on the first item of the first row, or null when
      // there are no rows or that row has no first item.
      if (mItemBackpackRowList != null && mItemBackpackRowList.Count > 0)
      {
        WindowItem windowitem = (mItemBackpackRowList[0] as ItemBackpackRow).GetFirstItem();
        if (windowitem != null)
        {
          return windowitem.Button("Button_detail");
        }
      }
      return null;
    }
    #endregion


    #region 辅助

    /// <summary>
    /// 背包标签页类型
    /// </summary>
    public enum EBackpackTabType
    {
      /// <summary>
      /// None is 0, so real tabs start at 1; Material is used as a combined tab matching both
      /// ComposeMaterial and IntensifyMaterial entities.
      /// </summary>
      None,
      Equipment,    // 装备
      Prop,         // 道具
      Chip,         // 碎片
      ComposeMaterial,  // 合成材料
      IntensifyMaterial, // 强化材料
      Material          // 材料
    }

    #endregion

  }
}
