/*
 * Displays one row of PVP rules, with an id label and an award label set once from the constructor
 * arguments.
 */
namespace BeldeVia
{
	public class ItemPvpRegulation : WindowItem
	{
		private UILabel mLabel_Id;
		private UILabel mLabel_Award;

		public ItemPvpRegulation(WindowBase owner, UnityEngine.GameObject parent, string rename, string id, string award) : base(owner, parent, rename)
		{
			mLabel_Id = Label("Label_Id");
			mLabel_Award = Label("Label_Award");

			mLabel_Id.text = id;
			mLabel_Award.text = award;
		}

		public override string PrefabName
		{
			get
			{
				return "ItemPvpRegulation";
			}
		}
	}
}
