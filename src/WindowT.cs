/*
 * Base window that opens under the UIManager root, shows or hides by setting its GameObject
 * active, and keeps UIManager's CurrentShowWindowObj list and GameObjectToWindow map in step with
 * what is on screen. Open runs Init, then the OnOpen hook, then Show or Hide. Close unregisters
 * the window, hides it, runs OnClose, disposes it and clears the instance. Subclasses customise
 * behaviour through the four bool hooks and SetInstanceNull.
 */
using UnityEngine;

namespace BeldeVia
{
	public class WindowT : WindowBase
	{
		// 唯一实例
		protected WindowT msInstance = null;
		
		public static WindowT Instance = null;
		
		public bool Exist
		{
			get
			{
				// Both the instance and its GameObject must be non-null. When this is false, Show
				// and Hide skip the GameObject but still run their hooks.
				return (null != msInstance) && (null != msInstance.WndObject);
			}
		}

		public override string PrefabName 
		{
			get { return string.Empty; }
		}

		protected virtual bool OnOpen()
		{
			return true;
		}

		protected virtual bool OnClose()
		{
			return true;
		}

		protected virtual bool OnShow()
		{
			return true;
		}
		
		protected virtual bool OnHide()
		{
			return true;
		}

		public override void Open(bool show = true)
		{
			Init(Singleton<UIManager>.Instance.UIRoot);
			OnOpen();
			if(!show)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}
		
		public override void Close()
		{
			// 如果是当前存在的界面
			if(null != mWndObject && Singleton<UIManager>.Instance.CurrentShowWindowObj.Contains(mWndObject))
			{
				// 从当前显示的界面列表中移除
				Singleton<UIManager>.Instance.CurrentShowWindowObj.Remove(mWndObject);
				// 移除该界面的基本信息
				if(Singleton<UIManager>.Instance.GameObjectToWindow.ContainsKey(mWndObject) )
				{
					Singleton<UIManager>.Instance.GameObjectToWindow.Remove(mWndObject);
				}
			}
			
			// Exist is checked first, so IsVisible, which reads mWndObject without a null check,
			// only runs on a live object.
			if(Exist && IsVisible)
			{
				Hide();
			}
			OnClose();
			Dispose();
			
			msInstance = null;
			SetInstanceNull();
		}
		
		public virtual void OpenAndShow()
		{
			if(Exist)
			{
				Show();
			}
			else
			{
				Open(true);
			}
		}
		
		public override void Show()
		{
			if(Exist)
			{	
				mWndObject.SetActive(true);
				
				// 只有之前不存在的界面才能加入到界面可被关闭的集合中
				if(!Singleton<UIManager>.Instance.CurrentShowWindowObj.Contains(mWndObject) && !Singleton<UIManager>.Instance.Exclusive(mWndObject.name))
				{
					// WndAccount界面存在但是非显示，可以放入关闭集合
					if(WndAccount.Exist)
					{
						// While WndAccount exists and is visible, this window is shown but not
						// registered, so Close finds nothing to remove for it.
						if(!WndAccount.Instance.IsVisible)
						{
							Singleton<UIManager>.Instance.CurrentShowWindowObj.Add(mWndObject);
							// 存储该界面的基本信息
							if(!Singleton<UIManager>.Instance.GameObjectToWindow.ContainsKey(mWndObject) )
							{
								Singleton<UIManager>.Instance.GameObjectToWindow.Add(mWndObject, this);
							}
						}
					}
					else
					{
						Singleton<UIManager>.Instance.CurrentShowWindowObj.Add(mWndObject);
						// 存储该界面的基本信息
						if(!Singleton<UIManager>.Instance.GameObjectToWindow.ContainsKey(mWndObject) )
						{
							Singleton<UIManager>.Instance.GameObjectToWindow.Add(mWndObject, this);
						}
					}
				}
			}
			
			OnShow();
		}
		
		public override void Hide()
		{
			if(Exist)
			{	
				mWndObject.SetActive(false);
			}
			OnHide();
		}
		
		public bool IsVisible
		{
			// Reads activeSelf, so a window whose parent is inactive can still report true.
			get { return mWndObject.activeSelf; }
		}
		
		protected virtual void SetInstanceNull()
		{
		}
	}
}
