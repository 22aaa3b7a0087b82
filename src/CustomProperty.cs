/*
 * A named, typed property value; the static strings are key names. Key and Type are fixed by the
 * constructor, and only Value can change later.
 */
namespace BeldeVia
{
    public class CustomProperty
    {
        public static readonly string sBeHurt = "BeHurt";
        public static readonly string sAttackDist = "AttackDist";
        public static readonly string sSearchDist = "SearchDist";
        public static readonly string sEnableSkill = "EnableSkill";
        public static readonly string sInputSkill = "InputSkill";
        public static readonly string sReplaceCartridge = "ReplaceCartridge";
        public static readonly string sAttackRoll = "AttackRoll";

        public CustomProperty(string key, EProperyType type, object value)
        {
            Key = key;
            Type = type;
            Value = value;
        }

        public string Key { get; private set; }
        public EProperyType Type { get; private set; }
        /// <summary>
        /// Stored as object, so readers must cast it themselves.
        /// </summary>
        public object Value { get; set; }
    }
}
