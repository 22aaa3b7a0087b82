/*
 * Shows a popup detail panel for an equipment or bag item next to where it was clicked. When the
 * item is not already worn, a second panel can show the equipment worn in the same part for
 * comparison. Each public InitPanel overload calls Reset, sets up its buttons and callbacks, and
 * then fills the panel. Equipment is filled by the private InitPanel from the DataContainer tables
 * and ends with suit text, CaculatePanelPos and AdjustBuffInfoSize; non-equipment items are filled
 * from the ITEM_MAP itself. Button clicks reach the stored callbacks through OnClicked, and a
 * UICamera.onPress hook hides the panel when a press lands outside it.
 */
using System.Collections.Generic;
using Data = BeldeVia.Deploy;
using UnityEngine;
using System.Linq;
using System;

namespace BeldeVia
{
  public class WndEquipDetail : WindowT
  {
    /// <summary>
    /// Fired by Button_action and Button_action1. Every InitPanel overload that takes an Action
    /// assigns this with "=", so only the latest callback stays subscribed.
    /// </summary>
    public event Action btnAction;
    /// <summary>
    /// Fired by Button_action2. Only the two-title overload assigns it, so other overloads leave
    /// the callback from an earlier call in place.
    /// </summary>
    public event Action btn1Action;

    const string diamondSpriteName = "ui_common_zs";    //储水钻石图集id
    const string goldSpriteName = "ui_common_jb";       //金币图集id
    /// <summary>
    /// Set only by the two-title overload, before Reset runs. While true, the private InitPanel
    /// skips filling the comparison panel for worn equipment.
    /// </summary>
    private bool isbeequip = false;
    /// <summary>
    /// Shared by both expand sprites. ExpansionOrShrink flips it, and Reset sets it back to false
    /// through ResetShrink.
    /// </summary>
    private bool isexpansion = false;

    /// <summary>
    /// Incremented once per buff line appended to the selected item's label, and zeroed again in
    /// Reset.
    /// </summary>
    private int buffinfoLineCount = 0;
    private int buffinfoedLineCount = 0;

    //展示buff信息
    private List<ItemEquipDetailBuff> buffList = new List<ItemEquipDetailBuff>();
    //展示已穿戴buff信息
    private List<ItemEquipDetailBuff> buffListed = new List<ItemEquipDetailBuff>();

    //回收buff list
    private Queue<ItemEquipDetailBuff> cacheList = new Queue<ItemEquipDetailBuff>();

    public override string PrefabName { get { return "WndEquipDetail"; } }

    static WndEquipDetail mInstance = null;
    /// <summary>
    /// Creates the singleton lazily and also stores it in the base's msInstance. SetInstanceNull
    /// clears it, so the next access builds a fresh window object.
    /// </summary>
    public static WndEquipDetail Instance { get { if (mInstance == null) { mInstance = new WndEquipDetail(); mInstance.msInstance = mInstance; } return mInstance; } }

    /// <summary>
    /// True only when the singleton exists and its WndObject has been created.
    /// </summary>
    public static bool Exist { get { return mInstance != null && mInstance.WndObject != null; } }

    public static void NewbieCourseInit()
    {
      // Registers this window as WindowT.Instance.
      WindowT.Instance = Instance;
    }
    protected override void SetInstanceNull()
    {
      // Clears the static reference before the base cleanup, so Instance and Exist no longer see
      // the released window.
      mInstance = null;
      base.SetInstanceNull();
    }
    private UILabel mLabel_level;
    private UILabel mLabel_star;
    private UILabel mLabel_amount;
    private UISprite mSprite_quality;
    private UISprite mSprite_icon;
    private UILabel mLabel_name;
    private UILabel mLabel_price;

    private UILabel mLavel_equiplevel;

    private UILabel mLabel_lv;
    private UILabel mLabel_levelupCost;

    private UILabel mLabel_actionbtn;
    private UILabel mLabel_actionbtn1;
    private UILabel mLabel_actionbtn2;
    private UISprite mSprite_levelupType;
    private UISprite mSprite_saleType;
    private UIGrid mGrid_bufflist;
    private UIGrid mGrid_bundlelist;
    private UITexture mTexture_window;
    private UIWidget mWidget_panel;
    private UISprite mSprite_ShowBundle;
    private UILabel mLabel_Suitname;
    private UILabel mLabel_buffinfo;
    private UILabel mLabel_ComposeNum;
    private UISprite mSprite_subscript;

    private UILabel mLabel_leveled;
    private UILabel mLabel_stared;
    private UILabel mLabel_amounted;
    private UISprite mSprite_qualityed;
    private UISprite mSprite_iconed;
    private UILabel mLabel_nameed;
    private UILabel mLabel_priceed;
    private UILabel mLavel_equipleveled;
    private UISprite mSprite_saleTypeed;
    private UIGrid mGrid_bufflisted;
    private UIGrid mGrid_bundlelisted;
    private UITexture mTexture_windowed;
    private UIWidget mWidget_Equiped;
    private UISprite mSprite_ShowBundleed;
    private UILabel mLabel_Suitnameed;
    private UILabel mLabel_buffinfoed;
    private UILabel mLabel_PriceTitle;
    private UIRoot uiroot;

    private UIButton mButton_actionbtn;
    private UIButton mButton_action1btn;
    private UIButton mButton_action2btn;

    /// <summary>
    /// Child named "CacheContiner", found in OnOpen. OnHide parents recycled buff items here,
    /// inactive, until GetCacheBuff hands them out again.
    /// </summary>
    private Transform cacheContiner;
    /// <summary>
    /// Selected-panel size captured once in OnOpen. CaculatePanelPos uses it to decide which side
    /// of the click the panel goes on and how far to offset it.
    /// </summary>
    private float mPanel_width;
    private float mPanel_height;
    private static Dictionary<string, int> bkn;

    #region cs method

    protected override bool OnOpen()
    {
      // All widget lookups must finish here before any InitPanel call, because every method below
      // uses these fields without null checks. The press hook added here is removed in OnClose.
      cacheContiner = WndObject.transform.Find("CacheContiner");
      UICamera.onPress += CheckOnClick;
      mWidget_panel = UWidget("Widget_Selected");
      //要购买的东西
      mLabel_star = Label("Label_star");
      mLabel_amount = Label("Label_amount");
      mSprite_quality = Sprite("Sprite_Quality");
      uiroot = mWidget_panel.root;
      mSprite_levelupType = Sprite("Sprite_levelupcosttype");
      mSprite_saleType = Sprite("Sprite_salecosttype");
      mGrid_bufflist = Grid("Grid_bufflist");
      mLabel_level = Label("Label_level");
      mLavel_equiplevel = Label("Label_EquipLevel");
      mLabel_levelupCost = Label("Label_levelupcost");
      mSprite_icon = Sprite("Sprite_icon");
      mLabel_name = Label("Label_name");
      mLabel_price = Label("Label_price");
      mTexture_window = GetUITexture("Texture_window");
      mGrid_bundlelist = Grid("Grid_bundlelist");
      mSprite_ShowBundle = Sprite("Sprite_ShowBundle");
      mLabel_Suitname = Label("Label_Suitname");
      mLabel_buffinfo = Label("Label_buffinfo");
      mLabel_ComposeNum = Label("Label_ComposeNum");
      mSprite_subscript = Sprite("Sprite_subscript");

      mWidget_Equiped = UWidget("Widget_Equiped");
      //已穿戴的东西
      mLabel_stared = Label("Label_stared");
      mLabel_amounted = Label("Label_amounted");
      mSprite_qualityed = Sprite("Sprite_Qualityed");
      mSprite_saleTypeed = Sprite("Sprite_salecosttypeed");
      mGrid_bufflisted = Grid("Grid_bufflisted");
      mLabel_leveled = Label("Label_leveled");
      mLavel_equipleveled = Label("Label_EquipLeveled");
      mSprite_iconed = Sprite("Sprite_iconed");
      mLabel_nameed = Label("Label_nameed");
      mLabel_priceed = Label("Label_priceed");
      mTexture_windowed = GetUITexture("Texture_windowed");
      mGrid_bundlelisted = Grid("Grid_bundlelisted");
      mSprite_ShowBundleed = Sprite("Sprite_ShowBundleed");
      mLabel_Suitnameed = Label("Label_Suitnameed");
      mLabel_buffinfoed = Label("Label_buffinfoed");

      // The comparison panel starts hidden and is shown only by SetEquipedInfo.
      mWidget_Equiped.gameObject.SetActive(false);

      mLabel_actionbtn = Label("Label_actionbtn");
      mLabel_actionbtn1 = Label("Label_actionbtn1");
      mLabel_actionbtn2 = Label("Label_actionbtn2");
      mButton_actionbtn = UButton("Button_action");
      mButton_action1btn = UButton("Button_action1");
      mButton_action2btn = UButton("Button_action2");

      mLabel_PriceTitle = Label("Label_pricetitle");

      // Taken before any expansion changes texture heights, so positioning always uses the size
      // the prefab was opened with.
      mPanel_width = mWidget_panel.width;
      mPanel_height = mWidget_panel.height;
      return base.OnOpen();
    }

    protected override bool OnClose()
    {
      // Without this the static press event would keep calling CheckOnClick on a closed window.
      UICamera.onPress -= CheckOnClick;
      // Destroys the displayed buff items, the worn-item buff items and the pooled ones, then
      // empties all three collections.
      foreach (ItemEquipDetailBuff buff in buffList)
      {
        buff.Destroy();
      }
      buffList.Clear();

      foreach (ItemEquipDetailBuff buff in buffListed)
      {
        buff.Destroy();
      }
      buffListed.Clear();

      foreach (ItemEquipDetailBuff buff in cacheList)
      {
        buff.Destroy();
      }
      cacheList.Clear();

      return base.OnClose();
    }

    protected override bool OnShow()
    {
      return base.OnShow();
    }

    protected override bool OnHide()
    {
      //回收前一个装备技能信息
      foreach (ItemEquipDetailBuff buff in this.buffList)
      {
        // Detaches each item from its grid, deactivates it, reparents it under the cache container
        // and queues it, so GetCacheBuff can reuse it instead of building a new one.
        mGrid_bufflist.RemoveChild(buff.WndObject.transform);
        buff.WndObject.SetActive(false);
        Helper.AddChild(buff.WndObject, cacheContiner.gameObject);
        cacheList.Enqueue(buff);
      }
      buffList.Clear();

      //回收前一个装备技能信息
      foreach (ItemEquipDetailBuff buff in this.buffListed)
      {
        mGrid_bufflist.RemoveChild(buff.WndObject.transform);
        buff.WndObject.SetActive(false);
        Helper.AddChild(buff.WndObject, cacheContiner.gameObject);
        cacheList.Enqueue(buff);
      }
      buffList.Clear();

      return base.OnHide();
    }

    protected override void OnClicked(GameObject go)
    {
      base.OnClicked(go);
      // Dispatches on the clicked GameObject's name, which must match the child names in the
      // prefab.
      switch (go.name)
      {
        case "Button_action":
        case "Button_action1":
          // While TeachStep equals 16, clicks on these two buttons return at once: no callback
          // runs and the panel stays open.
          if (Singleton<GameDataManager>.Instance.TeachStep == 16)
              return;
          if (btnAction != null)
            btnAction();
          // The callback runs before Hide, while the panel's state is still set up.
          Hide();
          break;

        case "Button_action2":
          if (btn1Action != null)
            btn1Action();
          Hide();
          // This check comes after Hide. When TeachStep equals 16, Button_action2 still runs its
          // callback and hides the panel, then sends the begin message for step 16.
          if (Singleton<GameDataManager>.Instance.TeachStep == 16)
            Singleton<TeachManeger>.Instance.SendStepBeginMsg(16);
          break;

        case "Sprite_ShowBundle":
        case "Sprite_ShowBundleed":
          // Both sprites toggle the same flag, so expanding from either one expands the selected
          // panel and the worn panel together.
          ExpansionOrShrink();
          break;

      }
    }

    //展开收缩按钮
    private void ExpansionOrShrink()
    {
      // Expanding sets both window textures to height 600, moves the selected panel to y -90 while
      // keeping its x, switches both arrows to "up" and shows the suit grids. Collapsing sets the
      // heights back to 429 and hides the grids.
      if (isexpansion == false)
      {
        mTexture_window.height = 600;
        mTexture_windowed.height = 600;
        mWidget_panel.transform.localPosition = new Vector3(mWidget_panel.transform.localPosition.x, -90, 0);
        mSprite_ShowBundle.spriteName = "ui_equipment_up";
        mSprite_ShowBundleed.spriteName = "ui_equipment_up";
        mGrid_bundlelist.gameObject.SetActive(true);
        mGrid_bundlelisted.gameObject.SetActive(true);
        isexpansion = true;
      }
      else
      {
        mTexture_window.height = 429;
        mTexture_windowed.height = 429;
        mSprite_ShowBundle.spriteName = "ui_equipment_down";
        mSprite_ShowBundleed.spriteName = "ui_equipment_down";
        mGrid_bundlelist.gameObject.SetActive(false);
        mGrid_bundlelisted.gameObject.SetActive(false);
        isexpansion = false;
      }
    }
    #endregion 
    //重置
    void ResetShrink()
    {
        // Applies the collapsed state unconditionally, whatever isexpansion held before.
        mTexture_window.height = 429;
        mTexture_windowed.height = 429;
        mSprite_ShowBundle.spriteName = "ui_equipment_down";
        mSprite_ShowBundleed.spriteName = "ui_equipment_down";
        mGrid_bundlelist.gameObject.SetActive(false);
        mGrid_bundlelisted.gameObject.SetActive(false);
        isexpansion = false;
    }
    private void Reset()
    {
      // The label clearing matters because buff and suit lines are later appended with "+=".
      // Without it, text from the previous item would remain. Optional widgets are hidden here,
      // and each caller turns back on only what it needs.
      ResetShrink();
      mLabel_buffinfoed.text = string.Empty;
      mLabel_Suitname.text = string.Empty;
      mLabel_Suitnameed.text = string.Empty;
      mLabel_buffinfo.text = string.Empty;
      mLabel_ComposeNum.text = string.Empty;
      buffinfoedLineCount = 0;
      buffinfoLineCount = 0;
      mButton_actionbtn.gameObject.SetActive(false);
      mButton_action1btn.gameObject.SetActive(false);
      mButton_action2btn.gameObject.SetActive(false);
      mSprite_subscript.gameObject.SetActive(false);
      mSprite_levelupType.gameObject.SetActive(false);
      mLabel_levelupCost.gameObject.SetActive(false);
      mWidget_Equiped.gameObject.SetActive(false);
      mSprite_saleType.gameObject.SetActive(false);
      mLabel_price.gameObject.SetActive(false);
      mLabel_PriceTitle.gameObject.SetActive(false);
      mLavel_equiplevel.gameObject.SetActive(false);
      mLabel_level.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pads both info labels with trailing newlines until each reports a height of at least 176 (88
    /// * 2), so the selected and worn blocks line up. For example, a label at height 88 keeps
    /// getting newlines until its height reaches 176. Afterwards, the anchors of the action buttons
    /// and window textures are refreshed so they follow the new label heights.
    /// </summary>
    void AdjustBuffInfoSize()
    {
      //当buffinfo的文本低于三行的时候加几个回车使其对齐
      if (mLabel_buffinfo.height < 88 * 2)
      {
        do
        {
          mLabel_buffinfo.text += "\n";
        } while (mLabel_buffinfo.height < 88 * 2);
      }

      if (mLabel_buffinfoed.height < 88 * 2)
      {
        do
        {
          mLabel_buffinfoed.text += "\n";
        } while (mLabel_buffinfoed.height < 88 * 2);
      }
      //矫正按钮
      mLabel_actionbtn1.UpdateAnchors();
      mLabel_actionbtn2.UpdateAnchors();
      mTexture_window.UpdateAnchors();
      mTexture_windowed.UpdateAnchors();
    }

    /// <summary>
    /// Buttons 1 and 2 and the level-up cost are shown when at least one title is non-empty, and
    /// hidden when both are empty or null. Button 2 is disabled, both its collider and its visual
    /// state, when its title equals the localized "1000088" text. The private InitPanel may later
    /// disable button 1 according to the wear level.
    /// </summary>
    public void InitPanel(string equipResId, uint lvId, string btn1Title, string btn2Title, Action btnaction, Action btn1action, Vector3 clickPos,
        Vector2 objSize, uint amount = 0, bool isequiped = false, bool showsaleprice = false)
    {
      isbeequip = isequiped;
      Reset();
      if (string.IsNullOrEmpty(btn1Title) && string.IsNullOrEmpty(btn2Title))
      {
        mButton_action1btn.gameObject.SetActive(false);
        mButton_action2btn.gameObject.SetActive(false);
        mSprite_levelupType.gameObject.SetActive(false);
        mLabel_levelupCost.gameObject.SetActive(false);
      }
      else
      {
        mButton_action1btn.gameObject.SetActive(true);
        mButton_action2btn.gameObject.SetActive(true);
        mSprite_levelupType.gameObject.SetActive(true);
        mLabel_levelupCost.gameObject.SetActive(true);
      }
      btnAction = btnaction;
      btn1Action = btn1action;
      mLabel_actionbtn1.text = btn1Title;
      mLabel_actionbtn2.text = btn2Title;
      if (btn2Title == Localization.Get("1000088"))
      {
        mButton_action2btn.GetComponent<BoxCollider>().enabled = false;
        mButton_action2btn.SetState(UIButtonColor.State.Disabled, true);
      }
      else
      {
        mButton_action2btn.GetComponent<BoxCollider>().enabled = true;
        mButton_action2btn.SetState(UIButtonColor.State.Normal, true);
      }
      InitPanel(equipResId, lvId, clickPos, objSize, amount, showsaleprice);
    }

    /// <summary>
    /// Single-button form: Button_action is always shown and enabled. This form does not change
    /// isbeequip, so the value from an earlier two-title call still applies.
    /// </summary>
    public void InitPanel(string equipResId, uint lvId, string btnTitle, Action btnaction, Vector3 clickPos, Vector2 objSize,
        uint amount = 0, bool showsaleprice = false)
    {
      Reset();
      mButton_actionbtn.gameObject.SetActive(true);
      mButton_actionbtn.GetComponent<BoxCollider>().enabled = true;
      mButton_actionbtn.SetState(UIButtonColor.State.Normal, true);

      btnAction = btnaction;
      mLabel_actionbtn.text = btnTitle;
      InitPanel(equipResId, lvId, clickPos, objSize, amount, showsaleprice);
    }

    /// <summary>
    /// Button_action is shown but accepts clicks only when CanCompose is true. Both texts are set
    /// after the inner InitPanel, because Reset had cleared mLabel_ComposeNum. Their anchors are
    /// refreshed because AdjustBuffInfoSize has already run.
    /// </summary>
    public void InitPanel(string equipResId, uint lvId, string btnTitle, string btn2, Action btnaction, Vector3 clickPos, Vector2 objSize,
       uint amount = 0, bool CanCompose = false, bool showsaleprice = false)
    {
      Reset();
      mButton_actionbtn.gameObject.SetActive(true);
      if (!CanCompose)
      {
        mButton_actionbtn.GetComponent<BoxCollider>().enabled = false;
        mButton_actionbtn.SetState(UIButtonColor.State.Disabled, true);
      }
      else
      {
        mButton_actionbtn.GetComponent<BoxCollider>().enabled = true;
        mButton_actionbtn.SetState(UIButtonColor.State.Normal, true);
      }

      btnAction = btnaction;
      InitPanel(equipResId, lvId, clickPos, objSize, amount, showsaleprice);
      mLabel_actionbtn.text = btnTitle;
      mLabel_ComposeNum.text = btn2;
      mLabel_actionbtn.UpdateAnchors();
      mLabel_ComposeNum.UpdateAnchors();
    }

    /// <summary>
    /// Fills the panel first, because filling calls Reset, which hides Button_action. Only then
    /// does it show that button and set its text and callback.
    /// </summary>
    public void InitPanel(BeldeVia.Deploy.ITEM_MAP itemmap, string btntext, Action btnaction, Vector3 clickPos,
        Vector2 objSize, uint amount = 0, bool showsaleprice = false)
    {
      InitPanel(itemmap, clickPos, objSize, amount, showsaleprice);

      mButton_actionbtn.gameObject.SetActive(true);
      mLabel_actionbtn.text = btntext;
      btnAction = btnaction;
    }
    public void InitPanel(BeldeVia.Deploy.ITEM_MAP itemmap, Vector3 clickPos, Vector2 objSize, uint amount = 0, bool showsaleprice = false)
    {
      Reset();
      // A TypeValue of 1 sends the item down the equipment path. The Equipment row keyed by
      // BagItemResID supplies the ID, and its LevelGrowthIndex serves as the level id. Any other
      // type is filled directly from the ITEM_MAP: icon, name, quality, description and amount.
      if (itemmap.TypeValue.Equals(1u))
      {
        mSprite_saleType.gameObject.SetActive(true);
        mLabel_price.gameObject.SetActive(true);
        mLabel_PriceTitle.gameObject.SetActive(true);
        mLabel_Suitname.gameObject.SetActive(true);
        mLabel_level.gameObject.SetActive(true);

        Deploy.Equipment equip = DataContainer<string, Deploy.Equipment>.Instance[itemmap.BagItemResID];
        InitPanel(equip.ID, equip.LevelGrowthIndex, clickPos, objSize, amount, showsaleprice);
      }
      else
      {
        mSprite_icon.spriteName = itemmap.IconValue;
        mLabel_name.text = Localization.Get(itemmap.Name);
        // An amount of 0 (the default) shows an empty label rather than "0".
        mLabel_amount.text = amount.Equals(0u) ? string.Empty : amount.ToString();
        mSprite_quality.spriteName = WndLuckDraw.GetQualitySpriteName(itemmap);
        mLabel_buffinfo.text = Localization.Get(itemmap.ItemDesc);
      }

      CaculatePanelPos(clickPos, objSize);

      AdjustBuffInfoSize();
    }
    /// <summary>
    /// Level suffix format, so a stored level of 4 displays as "+3".
    /// </summary>
    const string lvFormat = "+{0}";

    /// <summary>
    /// The sale sprite, price and price title follow showsaleprice. Both cost icons use the gold
    /// sprite.
    /// </summary>
    private void InitPanel(string equipResId, uint lvId, Vector3 clickPos, Vector2 objSize, uint amount = 0, bool showsaleprice = false)
    {
      mSprite_saleType.gameObject.SetActive(showsaleprice);
      mLabel_price.gameObject.SetActive(showsaleprice);
      mLabel_PriceTitle.gameObject.SetActive(showsaleprice);
      mSprite_saleType.spriteName = goldSpriteName;
      mSprite_levelupType.spriteName = goldSpriteName;

      Deploy.Equipment equip = DataContainer<string, Deploy.Equipment>.Instance[equipResId];

      mSprite_icon.spriteName = equip.BagIcon;
      // Compares the level of WndEquipment's currently selected item with the equipment's wear
      // level, so CurSelItem must be set before this runs. For example, with CurrentLevel 10 and
      // EquipLevel 15, the label turns red and Button_action1 is disabled.
      if (WndEquipment.Instance.CurSelItem.Entity.CurrentLevel < equip.EquipLevel)
      {
        mLavel_equiplevel.text = string.Format("[FF0000FF]{0}:{1}[-]", "穿戴等级", equip.EquipLevel);
        mButton_action1btn.GetComponent<BoxCollider>().enabled = false;
        mButton_action1btn.SetState(UIButtonColor.State.Disabled, true);
      }
      else
      {
        mLavel_equiplevel.text = string.Format("{0}:{1}", "穿戴等级", equip.EquipLevel);
        mButton_action1btn.GetComponent<BoxCollider>().enabled = true;
        mButton_action1btn.SetState(UIButtonColor.State.Normal, true);
      }
      mLabel_name.text = Localization.Get(equip.Name);
      // An empty SuitId shows no suit name. Otherwise the name comes from the Suit table.
      if (equip.SuitId != string.Empty)
      {
        mLabel_Suitname.text = Localization.Get(DataContainer<string, Deploy.Suit>.Instance[equip.SuitId].Name);
      }
      else
      {

        mLabel_Suitname.text = string.Empty;
      }
      // Looks up the growth row for lvId. When equip.MaxLevel - lvData.Level > 0, the cost label
      // reads the Gold of the row at lvId + 1 as the next level. Otherwise it shows the localized
      // "1120003" text.
      Deploy.Equipment_Groth_Lv lvData = DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[lvId];
      //显示升级花销
      mLabel_levelupCost.text = equip.MaxLevel - lvData.Level > 0 ? DataContainer<uint, Deploy.Equipment_Groth_Lv>.Instance[lvId + 1].Gold + string.Empty : Localization.Get("1120003");

      //品质星级等级坑位背包个数
      mSprite_quality.spriteName = WndLuckDraw.GetQualitySpriteName(equip);
      // The star label shows StarLevel as a plain number.
      mLabel_star.text = equip.StarLevel.ToString();
      mLabel_price.text = lvData.Price + string.Empty;
      // Displays Level - 1, left blank at level 1. For example, Level 4 shows "+3".
      mLabel_level.text = lvData.Level - 1 == 0 ? string.Empty : string.Format(lvFormat, lvData.Level - 1);
      mLabel_amount.text = amount.Equals(0u) ? string.Empty : amount.ToString();

      // Appends one localized buff name per line. The first line has no leading newline, so the
      // label does not start with a blank line.
      foreach (string buffid in lvData.BuffList)
      {
        var bbuff = DataContainer<string, Deploy.BUFF>.Instance[buffid];
        if (mLabel_buffinfo.text == string.Empty)
        {
          mLabel_buffinfo.text += Localization.Get(bbuff.Name);
          buffinfoLineCount++;
        }
        else
        {
          mLabel_buffinfo.text += "\n" + Localization.Get(bbuff.Name);
          buffinfoLineCount++;
        }
      }

      // Suit text is appended to the same label after the buff lines.
      CreateSuitInfo(equip.SuitId.ToString(), mGrid_bundlelist, mLabel_buffinfo);
      // Requires the grid's parent to carry a UIScrollView, which is scrolled back to its start.
      mGrid_bufflist.transform.parent.GetComponent<UIScrollView>().ResetPosition();

      //寻找是否已经穿戴了该类型装备
      if (!isbeequip && WndEquipment.Instance.AlreadyHaveEquipInPart(equip.Part) != null)
      {
        // Runs only when the panel was not opened for worn equipment and WndEquipment reports a
        // worn item in the same Part. That item fills the comparison panel.
        SetEquipedInfo(WndEquipment.Instance.AlreadyHaveEquipInPart(equip.Part));
      }

      //检查是否有满星
      if (equip.Type == "3")
      {
        // Type "3" shows the subscript sprite.
        mSprite_subscript.gameObject.SetActive(true);
      }

      // For types "3", "4" and "5", the whole label is replaced by the item description, so the
      // buff and suit lines appended above are dropped.
      if (equip.Type == "3" || equip.Type == "4" || equip.Type == "5")
      {
        mLabel_buffinfo.text = Localization.Get(equip.ItemDesc);
      }

      // Positioning and padding come last, because the padding depends on the final label text.
      CaculatePanelPos(clickPos, objSize);

      AdjustBuffInfoSize();
    }

    /// <summary>
    /// 设置已穿戴装备信息
    /// </summary>
    /// <param name="ed"></param>
    void SetEquipedInfo(EquipmentDataEntity ed)
    {
      // Fills the comparison panel from the worn EquipmentDataEntity rather than from the tables.
      // It uses the same "+N" level rule and always leaves the amount blank.
      mWidget_Equiped.gameObject.SetActive(true);
      mSprite_saleTypeed.spriteName = goldSpriteName;

      mSprite_iconed.spriteName = ed.BagIcon;
      mLavel_equipleveled.text = string.Format("穿戴等级：" + ed.EquipLevel);
      mLabel_nameed.text = Localization.Get(ed.Name);
      if (ed.SuitId != string.Empty)
      {
        mLabel_Suitnameed.text = Localization.Get(ed.Name__Suit);
      }
      else
      {

        mLabel_Suitnameed.text = string.Empty;
      }

      // The quality sprite is looked up by the entity's QualityValue, used as an index into
      // GameDataManager.QualityIconStr.
      mSprite_qualityed.spriteName = GameDataManager.QualityIconStr[(int)ed.QualityValue];
      mLabel_stared.text = ed.StarLevel.ToString();
      mLabel_priceed.text = ed.Price + string.Empty;
      // Same rule as the selected item: level 1 shows nothing, and Level 3 shows "+2".
      mLabel_leveled.text = ed.Level - 1 == 0 ? string.Empty : "+" + (ed.Level - 1);
      mLabel_amounted.text = string.Empty;

      //显示已经穿戴上的装备boff信息
      foreach (string buffid in ed.BuffList)
      {
        var bbuff = DataContainer<string, Deploy.BUFF>.Instance[buffid];
        if (mLabel_buffinfoed.text == string.Empty)
        {
          mLabel_buffinfoed.text += Localization.Get(bbuff.Name);
        }
        else
        {
          mLabel_buffinfoed.text += "\n" + Localization.Get(bbuff.Name);
        }
      }
      // Suit text is appended after the buff names, to the label that Reset cleared.
      mGrid_bufflisted.transform.parent.GetComponent<UIScrollView>().ResetPosition();
      CreateSuitInfo(ed.SuitId.ToString(), mGrid_bundlelisted, mLabel_buffinfoed);
    }

    /// <summary>
    /// 显示套装信息
    /// </summary>
    void CreateSuitInfo(string Suitid, UIGrid parent, UILabel context)
    {
      // Returns without appending anything when the id is null or empty, or when the suit defines
      // no Active entries.
      if (Suitid == null || Suitid.Equals(string.Empty) || Suitid == string.Empty)
        return;
      var equipSuitData = DataContainer<string, Deploy.Suit>.Instance[Suitid];

      if (equipSuitData.Active.Count.Equals(0))
        return;

      int count = 0;
      // A suit missing from SuitCountDic leaves count at 0, because TryGetValue writes the default
      // value.
      WndEquipment.Instance.SuitCountDic.TryGetValue(Suitid, out count);

      // Adds a gold-colored header with the worn count over the suit's Num. For example, 2 worn
      // pieces of a 4-piece suit show "Name(2/4)".
      context.text += "\n" + string.Format("[E9B42BFF]{0}({1}/{2})[-]\n", Localization.Get(equipSuitData.Name), count, equipSuitData.Num);
      // Built with a start of 1 and a count of Active.Count. The loop below reads indices 1
      // through Active.Count.
      var data = new IndexableDataAccessor<Deploy.SuitAttribute>(1u, equipSuitData.Attribute, (uint)equipSuitData.Active.Count);

      for (int i = 1; i <= equipSuitData.Active.Count; i++)
      {
        if (WndEquipment.Instance.SuitCountDic.ContainsKey(Suitid))
        {
          // A tier is shown green when its Active threshold is at most the worn count. For
          // example, a threshold of 2 with 3 worn pieces is green. The format is the localized
          // "1350027" text followed by ":{1}", the description; Active fills {0} only if the
          // localized text contains it.
          if (data[(uint)i].Active <= WndEquipment.Instance.SuitCountDic[Suitid])
          {
            context.text += "\n" + string.Format("[2BDD2DFF]"+ Localization.Get("1350027") + ":{1}[-]", data[(uint)i].Active, Localization.Get(data[(uint)i].Describe));
          }
          else
          {
            context.text += "\n" + string.Format(Localization.Get("1350027") + ":{1}", data[(uint)i].Active, Localization.Get(data[(uint)i].Describe));
          }
        }
        else
        {
          context.text += "\n" + string.Format(Localization.Get("1350027") + ":{1}", data[(uint)i].Active, Localization.Get(data[(uint)i].Describe));
        }
      }

    }
    #region general method
    /// <summary>
    /// Reacts only to press-down (state true) while the panel is visible, and not while TeachStep
    /// equals 16. A press on the window or any of its children is ignored; any other press hides
    /// the panel.
    /// </summary>
    void CheckOnClick(GameObject go, bool state)
    {
      if (!state)
        return;
      if (!IsVisible)
        return;

      if (Singleton<GameDataManager>.Instance.TeachStep == 16)
        return;

      bool istrue = UICamera.IsPressed(mWndObject) || NGUITools.IsChild(mWndObject.transform, go.transform);
      if (istrue)
        return;

      Hide();
    }


    /// <summary>
    /// Reference-space width is always Screen.width / xScale = 994. For example, with a screen
    /// width of 1988, xScale is 2. A click at screen x 1800 gives 900 + panel width + half the
    /// object width; if that exceeds 994, xFlag is -1 and the panel goes to the left. The same test
    /// on height sets yFlag.
    /// </summary>
    private void CaculatePanelPos(Vector3 clickPos, Vector2 objSize)
    {
      // Also returns when the widget has been destroyed, since Unity objects compare false after
      // destruction.
      if (!mWidget_panel)
        return;

      //计算窗体放左边还是右边
      Transform parentTransform = mWidget_panel.transform.parent;

      //缩放值
      float xScale = Screen.width / 994F;
      float yScale = Screen.height / 560f;
      //计算得到点击时的偏移值
      Vector2 uiCameraPos = (Vector2)UICamera.currentCamera.WorldToScreenPoint(clickPos);
      int xFlag = (uiCameraPos.x / xScale + mPanel_width + objSize.x / 2) > Screen.width / xScale ? -1 : 1;
      int yFlag = (uiCameraPos.y / yScale + mPanel_height + objSize.y / 2) > Screen.height / yScale ? -1 : 1;
      //将世界坐标转换为窗体的局部坐标
      Vector3 localPos = parentTransform.InverseTransformPoint(clickPos);
      // Shifts the panel horizontally by half its width plus half the clicked object's width, so
      // it sits beside the object rather than over it.
      localPos.x += xFlag * (mPanel_width / 2 + objSize.x / 2);
      localPos.y += yFlag * (mPanel_height / 2) - yFlag * objSize.y / 2;

      //-45是为了更好的显示 
      if (localPos.y < -45f)
        localPos.y = -45f;
      // The y value was clamped to no lower than -45 before being applied.
      mWidget_panel.transform.localPosition = localPos;
    }

    /// <summary>
    /// Reuses a queued item when one is available. Otherwise it creates a new one under the buff
    /// grid and deactivates it, so the caller must activate whichever item it gets.
    /// </summary>
    private ItemEquipDetailBuff GetCacheBuff()
    {
      if (cacheList.Count > 0)
      {
        return cacheList.Dequeue();
      }
      ItemEquipDetailBuff buff = new ItemEquipDetailBuff(this, mGrid_bufflist.gameObject, null);
      buff.WndObject.SetActive(false);
      return buff;
    }
    #endregion
  }
}
