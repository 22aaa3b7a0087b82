/*
 * Builds a display-only monster unit whose model, action group and opening action all come from
 * the monster property looked up by resource ID in the constructor. Init reads that stored
 * property, so it must run after construction. It turns on collision, registers six custom
 * properties with fixed defaults, hides any blood and shield bars under the unit's object, and
 * starts the startup action at 0. Each Update advances the base unit and then the action status by
 * the same tick.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 展示用怪物
    /// </summary>	
	public class ShowMonster : Unit
    {
        protected MonsterProperty mProperty;
        public ShowMonster(string resID)
        {
            ResID = resID;
            // mProperty is kept because Init later reads ActionGroup and StartupAction from it.
            mProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(resID);

            ModelName = mProperty.Prefab;
        }

        public override EUnitType UnitType { get { return EUnitType.EUT_ShowMonster; } }

        public override void Init(string name, Vector3 pos, float yaw, bool usepool, ECampType campType, string debugName,
            bool summon)
        {
            base.Init(name, pos, yaw, usepool, campType, debugName, summon);

            EnableCollision = true;

            ActionStatus.ActionGroup = mProperty.ActionGroup;

            CustomPropertyHash.Add(CustomProperty.sBeHurt, new CustomProperty(CustomProperty.sBeHurt, EProperyType.EPT_String, string.Empty));
            CustomPropertyHash.Add(CustomProperty.sAttackDist, new CustomProperty(CustomProperty.sAttackDist, EProperyType.EPT_Float, 0));
            CustomPropertyHash.Add(CustomProperty.sSearchDist, new CustomProperty(CustomProperty.sSearchDist, EProperyType.EPT_Float, 0));
            CustomPropertyHash.Add(CustomProperty.sEnableSkill, new CustomProperty(CustomProperty.sEnableSkill, EProperyType.EPT_Bool, true));
            CustomPropertyHash.Add(CustomProperty.sInputSkill, new CustomProperty(CustomProperty.sInputSkill, EProperyType.EPT_String, string.Empty));
            CustomPropertyHash.Add(CustomProperty.sReplaceCartridge, new CustomProperty(CustomProperty.sReplaceCartridge, EProperyType.EPT_Bool, false));

            var tmpTrans = Helper.Find(UObject, "BloodBar", false);
            // The lookup result is checked, so a model without a BloodBar child just skips the
            // hide step.
            if (tmpTrans)
            {
                tmpTrans.gameObject.SetActive(false);
            }

            var tmpShieldTrans = Helper.Find(UObject, "ShieldBloodBar", false);
            if (tmpShieldTrans)
            {
                tmpShieldTrans.gameObject.SetActive(false);
            }

            ActionStatus.ChangeAction(mProperty.StartupAction, 0);
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);

            ActionStatus.Update(fTick);
        }
    }
}
