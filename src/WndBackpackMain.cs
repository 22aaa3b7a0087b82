/*
 * Backpack hub window that leads to the equipment-upgrade and backpack windows and shows their
 * red-dot markers. Showing it sends UI_HideRole and refreshes both dots, while Return shows the
 * main window, sends UI_ShowRole, then hides this one. The upgrade and backpack buttons hide this
 * window first, then show the target if its object is loaded or open it otherwise.
 */
using UnityEngine;
using BeldeVia;
using BeldeVia.Deploy;
using BeldeVia.Common;

namespace BeldeVia
{
  public class WndBackpackMain : WindowT
  {

    private static WndBackpackMain mInstance;
    private UISprite mSpriteEquipPoint;
    private UISprite mSpriteBackPackPoint;
    #region 属性方法
    /// <summary>
    /// Lazily created single instance, registered with the base class through msInstance and
    /// cleared by SetInstanceNull.
    /// </summary>
    public static WndBackpackMain Instance
    {
      get
      {
        if (mInstance == null)
        {
          mInstance = new WndBackpackMain();
          mInstance.msInstance = mInstance;
        }
        return mInstance;
      }
    }

    public static bool Exist
    {
      get
      {
        // True only once the window's game object has been loaded.
        return mInstance != null && mInstance.WndObject != null;
      }
    }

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
        return "WndBackpackMain";
      }
    }

    protected override bool OnOpen()
    {
      RegisterControl();
      return base.OnOpen();
    }

    /// <summary>
    /// 绑定控件
    /// </summary>
    private void RegisterControl()
    {
      mSpriteEquipPoint = Sprite("Sprite_EquipPoint");
      mSpriteBackPackPoint = Sprite("Sprite_BackPackPoint");
    }
    #endregion

    #region 重载方法
    protected override void OnClicked(GameObject go)
    {
      Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
      string item_name = go.name;
      switch (item_name)
      {
        case "Button_Return":
          OnReturnClick();
          break;
        case "Button_EquipLevelUp":
          OnEquipLevelUpClick();
          break;
        case "Button_Backpack":
          OnBackpackClick();
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// 点击了返回按钮
    /// </summary>
    private void OnReturnClick()
    {
      WndMain.Instance.Show();
      Message msg = new Message("UI_ShowRole");
      Singleton<MsgManager>.Instance.SendMessage(msg);
      Hide();
    }

    private void OnEquipLevelUpClick()
    {
      Hide();
      if (WndEquipment.Exist)
      {
        WndEquipment.Instance.Show();
      }
      else
      {
        WndEquipment.Instance.Open(true);
      }
    }

    private void OnBackpackClick()
    {
      Hide();
      if (WndBackpack.Exist)
      {
        WndBackpack.Instance.Show();
      }
      else
      {
        WndBackpack.Instance.Open(true);
      }
    }
    protected override bool OnShow()
    {
      Message msg = new Message("UI_HideRole");
      Singleton<MsgManager>.Instance.SendMessage(msg);

      ShowEquipPoint();
      ShowBackPackPoint();
      return base.OnShow();
    }

    public void ShowEquipPoint()
    {
      // The equipment dot shows for the new-equipment flag or, failing that, when an equipment
      // suit can be claimed.
      bool visiable = Singleton<GameDataManager>.Instance.GetNewEquipment;
      if (!visiable)
      {
        visiable = WndEquipSuitHandbook.HaveCanGetEquipSuit;
      }
      this.mSpriteEquipPoint.gameObject.SetActive(visiable);
    }
    public void ShowBackPackPoint()
    {
      // The backpack dot follows the same new-chip flag that WndBackpack clears when its chip tab
      // opens.
      bool visiable = Singleton<GameDataManager>.Instance.GetNewChip;
      this.mSpriteBackPackPoint.gameObject.SetActive(visiable);
    }
    #endregion
  }
}
