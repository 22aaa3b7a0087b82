/*
 * Base for reward windows that show one item or lists of items and counts; subclasses supply the
 * controls, panel reset, show methods and Ok action. Controls are found when the window opens, the
 * panel is reset on both hide and close, and a click on Button_Ok plays a sound and calls
 * OnButtonOkClick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Reward pop-up base (queued by WndGetGoods): controls on open, reset on hide/close, Button_Ok closes
    public abstract class BaseWndGetGoods<T> : Window<T> where T : WindowBase, new()
    {
        public abstract void RegisterControl();
        public abstract void ResetPanel();
        public abstract void OnButtonOkClick();
        public abstract void Show(string itemmapid, int num = 0);
        public abstract void Show(List<string> itemmapids, List<int> itemnums);

        protected override bool OnOpen()
        {
            RegisterControl();
            UButton("Button_Ok");
            return base.OnOpen();
        }

        protected override bool OnHide()
        {
            ResetPanel();
            return base.OnHide();
        }

        protected override bool OnClose()
        {
            ResetPanel();
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Ok")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                OnButtonOkClick();
            }
        }
    }
}
