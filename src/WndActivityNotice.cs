/*
 * Plain notice window that only names its prefab and relies on the base window for everything
 * else.
 */
using UnityEngine;
					
namespace BeldeVia
{
	public class WndActivityNotice : Window<WndActivityNotice>
	{
		#region 构造函数
		public WndActivityNotice()
		{
		}
		#endregion
		
		public override string PrefabName 
		{
			get {
				return "WndActivityNotice";
			}
		}
	}
}
