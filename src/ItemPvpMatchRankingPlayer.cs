/*
 * Fills one arena ranking row from a server player record: name, level, rank, country flag and
 * avatar. Byte-array fields are turned into strings before they are shown or looked up. A missing
 * country, role or role row leaves the matching sprite blank.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    // A row of the arena ranking (WndPvpMatchRanking)
    public class ItemPvpMatchRankingPlayer : WindowItem
    {
        private UISprite mSprite_Icon;
        private UISprite mSprite_Gj;
        private UILabel mLabel_Name;
        private UILabel mLabel_Lv;
        private UILabel mLabel_Ranking;

        public ItemPvpMatchRankingPlayer(WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
        {
            mSprite_Icon = Sprite("Sprite_Icon");
            mSprite_Gj = Sprite("Sprite_Gj");
            mLabel_Name = Label("Label_Name");
            mLabel_Lv = Label("Label_Lv");
            mLabel_Ranking = Label("Label_Ranking");
        }

        public override string PrefabName
        {
            get { return "ItemPvpMatchRankingPlayer"; }
        }

        public void InitInfo(PB.item_pvp item)
        {
            mLabel_Name.text = Helper.ConvertByteArrayToStringForProtocolBuffer(item.name);
            // A level of 12 shows as LV:12.
            mLabel_Lv.text = "LV:" + item.level;
            // The localized rank prefix comes first, then a space and the rank number.
            mLabel_Ranking.text = Localization.Get("1000064") + " " + item.rank;
            // Nationality bytes become a country name that is looked up in game data. A null
            // result is handled on the next line.
            Country country = Singleton<GameDataManager>.Instance.GetCountryByName(Helper.ConvertByteArrayToStringForProtocolBuffer(item.nationality));
            mSprite_Gj.spriteName = country != null ? country.Icon : string.Empty;
            // item.role may be absent, so the table lookup is skipped rather than dereferencing
            // null.
            ROLE role = item.role == null ? null : DataContainer<string, ROLE>.Instance[Helper.ConvertByteArrayToStringForProtocolBuffer(item.role.id)];
            mSprite_Icon.spriteName = role != null ? role.AvatarIcon : string.Empty;
        }
    }
}
