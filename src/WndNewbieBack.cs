/*
 * Lazily created singleton window with a single close button; clicking it ends the window and
 * hands control on through the CMD_OPENSIGN message.
 */
using UnityEngine;

namespace BeldeVia
{
    // Welcome-back notice; while it shows, the sign-in popup waits (it is opened on close)
    public class WndNewbieBack : WindowT
    {
        private static WndNewbieBack mInstance;
        public static WndNewbieBack Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndNewbieBack();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only once the prefab object exists; the static instance alone does not count.
        /// </summary>
        public static bool Exist { get { return mInstance != null && mInstance.WndObject != null; } }

        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        public override string PrefabName { get { return "WndNewbieBack"; } }

        protected override bool OnOpen()
        {
            UButton("Button_Close");
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Close")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                // Close runs before the message is sent, so handlers of CMD_OPENSIGN see this
                // window already closed.
                Close();
                Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_OPENSIGN"));
            }
        }
    }
}
