/*
 * Win window using the WndYouWin prefab. Like WndVictory, its open and close steps only forward to
 * BaseWndVictory.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndYouWin : BaseWndVictory<WndYouWin>
    {
        public WndYouWin() { }

        /// <summary>
        /// 预设名称，必须打开窗口前赋值，并与窗口名称一致
        /// </summary>
        public override string PrefabName
        {
            get
            {
                return "WndYouWin";
            }
        }

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            return base.OnClose();
        }
    }
}
