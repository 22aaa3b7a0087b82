/*
 * Pop-up prompt that plays a scale tween and an alpha tween on its prompt widget and closes itself
 * when the alpha tween finishes; ReastTween restarts both so the same window can show another
 * prompt.
 */
using UnityEngine;
using BeldeVia;
namespace BeldeVia
{
  public class WndCostPrompt : Window<WndCostPrompt>
  {
    #region 成员变量
    /// <summary>
    /// 提示文本
    /// </summary>
    private UILabel mLabelPrompt;

    /// <summary>
    /// 提示尺寸动画
    /// </summary>
    private TweenScale mPromptScaleTween;

    /// <summary>
    /// 提示透明度动画
    /// </summary>
    private TweenAlpha mPromptAlphaTween;
    #endregion

    #region 属性方法
    public override string PrefabName
    {
      get
      {
        return "WndCostPrompt";
      }
    }

    public UILabel LabelPrompt
    {
      get { return mLabelPrompt; }
      set { mLabelPrompt = value; }
    }
    #endregion

    #region 重载方法
    protected override bool OnOpen()
    {
      UIWidget promptWidget = UWidget("Widget_Prompt");
      mLabelPrompt = Label("Label_Prompt");

      // Both tweens come from the Widget_Prompt object; OnTweenFinished compares by reference, so
      // only the alpha tween triggers closing.
      mPromptScaleTween = promptWidget.gameObject.GetComponent<TweenScale>();
      mPromptAlphaTween = promptWidget.gameObject.GetComponent<TweenAlpha>();
      return true;
    }

    protected override void OnTweenFinished(GameObject go, UITweener tween)
    {
      if (tween == mPromptAlphaTween)
      {
        this.Close();
      }
    }

    /// <summary>
    /// 重新用动画（用来重用界面对象）
    /// </summary>
    public void ReastTween()
    {
      UIHelper.ActionTween(mPromptScaleTween, true);
      UIHelper.ActionTween(mPromptAlphaTween, true);
    }
    #endregion
  }
}
