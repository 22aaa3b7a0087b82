using UnityEngine;

namespace BeldeVia
{
    // links a unit's GameObject back to its Unit; a tap on the model selects the role (resource base)
    public class UUnit : MonoBehaviour
    {
        public Unit Owner;

        private void OnClick()
        {
            if (Owner == null)
                return;
            Message msg = new Message("CMD_SELECTROLE");
            msg.AddArg("ResID", Owner.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }
    }
}
