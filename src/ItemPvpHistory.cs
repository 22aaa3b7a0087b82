/*
 * Fills one arena history row from a server combat record. The constructor finds the icon sprite
 * and three labels by child name. InitInfo then works out whether the local player started the
 * fight and flips the win flag for defences. It shows the other side's name and avatar.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    // A row of the arena fight history (WndPvpHistoryRanking), seen from the local player
    public class ItemPvpHistory : WindowItem
    {
        private UISprite mSprite_Icon;
        private UILabel mLabel_Name;
        private UILabel mLabel_Type;
        private UILabel mLabel_Result;

        public ItemPvpHistory(WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
        {
            mSprite_Icon = Sprite("Sprite_Icon");
            mLabel_Name = Label("Label_Name");
            mLabel_Type = Label("Label_Type");
            mLabel_Result = Label("Label_Result");
        }

        public override string PrefabName
        {
            get { return "ItemPvpHistory"; }
        }

        public void InitInfo(PB.item_combat item)
        {
            // The record's user_id is the attacking side, so matching it against the logged-in
            // user separates attacks from defences.
            bool attacker = Helper.ConvertByteArrayToStringForProtocolBuffer(item.user_id) == Singleton<AccountDataManager>.Instance.User_id;
            // is_win is stored from the attacker's view, so a defender's result is its negation.
            bool win = attacker ? item.is_win : !item.is_win;
            mLabel_Name.text = Helper.ConvertByteArrayToStringForProtocolBuffer(attacker ? item.enemy_name : item.user_name);
            mLabel_Type.text = attacker ? "Attack" : "Defend";
            mLabel_Result.text = win ? "Win" : "Lose";
            // The opponent's role picks the avatar: enemy_role_id when we attacked, self_role_id
            // when we defended. A role ID with no table row leaves the sprite blank.
            string roleId = Helper.ConvertByteArrayToStringForProtocolBuffer(attacker ? item.enemy_role_id : item.self_role_id);
            ROLE role = DataContainer<string, ROLE>.Instance[roleId];
            mSprite_Icon.spriteName = role != null ? role.AvatarIcon : string.Empty;
        }
    }
}
