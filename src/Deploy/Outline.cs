/*
 * Holds one level outline row as public fields with no behavior. Its lists stay null until
 * assigned. CostNum and CostType are both string lists, and nothing here ties their lengths
 * together.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class Outline
    {
        public List<string> BuffID;
        public string CollectionID;
        public uint CollectionNum;
        public int Consumption;
        public List<string> CostNum;
        public List<string> CostType;
        public float DelayTime;
        public List<DialogueInfo> DialogueInfo;
        public string HUDString;
        public uint Heads;
        public string JsonName;
        public ExtraExpInfo JumpAD;
        public string LevelContent;
        public List<string> LevelDrop;
        public string LevelTypeIcon;
        public string LevelTypeName;
        public List<DropMsg> MaterialDrop;
        public uint MonsterRunAway;
        public List<string> OverLevelRoles;
        public List<string> OverLevelWeapons;
        public int QuestType;
        public string RecommendPWR;
        /// <summary>
        /// Elements use WeaponType, whose values 0 to 3 follow declaration order.
        /// </summary>
        public List<WeaponType> RestrictWeaponType;
        public List<DropMsg> SweepDrop;
        public uint SweepOneTimesCostPower;
        public uint SweepOneTimesCostSweepTicket;
        public string TargetID;
        public float TikTime;
        /// <summary>
        /// A list of strings, not of the losead class; loseweapons below is a single uint.
        /// </summary>
        public List<string> losead;
        public uint loseweapons;
    }
}
