/*
 * Shows one entry of the resource-PVP ranking list from an item_res_pvp: name, level, a localized
 * rank prefix with the rank, the score, and a nationality flag looked up by name. Unlike
 * ItemPvpPlayer, it uses name and nationality as they arrive, with no byte-array conversion.
 */
using PB;
using BeldeVia.Deploy;
namespace BeldeVia
{
	public class ItemPvpResRankingPlayer : WindowItem
	{
		private UISprite mSprite_Icon;
		private UISprite mSprite_Gj;
		
		private UILabel mLabel_Name;
		private UILabel mLabel_Lv;
		private UILabel mLabel_Ranking;

		private UISprite mSprite_DuanWei;
		private UILabel mLabel_RankValue;

		public ItemPvpResRankingPlayer(WindowBase owner, UnityEngine.GameObject parent, string rename) : base(owner, parent, rename)
		{
			mSprite_Icon = Sprite("Sprite_Icon");
			mSprite_Gj = Sprite("Sprite_Gj");
			
			mLabel_Name = Label("Label_Name");
			mLabel_Lv = Label("Label_Lv");
			mLabel_Ranking = Label("Label_Ranking");

			mSprite_DuanWei = Sprite("Sprite_DuanWei");
			mLabel_RankValue = Label("Label_RankValue");
		}
		
		public override string PrefabName
		{
			get { return "ItemPvpResRankingPlayer"; }
		}

		public void InitInfo(PB.item_res_pvp item)
		{
			mLabel_Name.text = item.name;
			mLabel_Lv.text = "LV:" + item.level.ToString();
			mLabel_Ranking.text = Localization.Get("1140007") + " " + item.rank.ToString();
			mLabel_RankValue.text = item.jifen.ToString();

			// An unknown nationality leaves the flag sprite blank.
			BeldeVia.Deploy.Country country = Singleton<GameDataManager>.Instance.GetCountryByName(item.nationality);
			if (country != null)
			{
				mSprite_Gj.spriteName = country.Icon;
			}
			else
			{
				mSprite_Gj.spriteName = string.Empty;
			}

		}
	}
}
