/*
 * A single text line in an equipment detail panel. Init(BUFF) shows a localized buff name inside a
 * colour tag, Init(string) shows raw text and lets the label grow in height to fit it, and Reset
 * blanks the text.
 */
namespace BeldeVia
{
    public class ItemEquipDetailBuff : WindowItem
    {
        public override string PrefabName { get { return "ItemEquipDetailBuff"; } }

        /// <summary>
        /// NGUI colour markup: {0} takes the localized name and [-] ends the colour.
        /// </summary>
        private string buffFormat = "[E9B42BFF]{0}[-]";
        private UILabel mLabel_buff;
        public ItemEquipDetailBuff(WindowBase owner, UnityEngine.GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mLabel_buff = Label("Label_buff");
        }

        public void Init(Deploy.BUFF buff)
        {
            mLabel_buff.text = string.Format(buffFormat, Localization.Get(buff.Name));
            mLabel_buff.UpdateAnchors();
        }

        public void Init(string s)
        {
            mLabel_buff.text = s;
            // ResizeHeight keeps the width fixed and grows the height, so long text wraps instead
            // of being cut off.
            mLabel_buff.overflowMethod = UILabel.Overflow.ResizeHeight;
            mLabel_buff.CalculateOffsetToFit(s);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Reset()
        {
            mLabel_buff.text = string.Empty;
        }
    }
}
