/*
 * Deals area damage at a fixed interval to units found within Radius of this object. Start picks
 * the attacking unit and its skill damage by camp. Update hits whenever the countdown sits exactly
 * at DamageInterval, which is true on the first frame and after each reset.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ContinueAttack : MonoBehaviour
    {
        public ECampType AttackerCamp;
        public float DamageInterval = 1.25f;
        public float Radius = 8;
        public int Damage = 5;

        private float CurDamageTime = 0;

        private Transform excludeObj = null;
        private Unit attacker = null;

        void Start()
        {
            CurDamageTime = DamageInterval;

            // If the camp's unit exists, its skill damage replaces the inspector Damage, truncated
            // by the int cast (12.9 becomes 12), and that unit is excluded and named as attacker;
            // otherwise both stay null.
            if (AttackerCamp == ECampType.EFT_Player && Singleton<UnitManager>.Instance.LocalPlayer != null)
            {
                Damage = (int)Singleton<UnitManager>.Instance.LocalPlayer.Entity.CurrentSkillDamageValue;
                excludeObj = Singleton<UnitManager>.Instance.LocalPlayer.UObject;
                attacker = Singleton<UnitManager>.Instance.LocalPlayer;
            }

            if (AttackerCamp == ECampType.EFT_Enemy && Singleton<UnitManager>.Instance.AiPlayer != null)
            {
                Damage = (int)Singleton<UnitManager>.Instance.AiPlayer.Entity.CurrentSkillDamageValue;
                excludeObj = Singleton<UnitManager>.Instance.AiPlayer.UObject;
                attacker = Singleton<UnitManager>.Instance.AiPlayer;
            }
        }

        void Update()
        {
            if (CurDamageTime == DamageInterval)
            {
                var units = Helper.Search(transform.position, Radius, LayerMask.GetMask("LocalPlayer") | LayerMask.GetMask("Role"), new Transform[] { excludeObj }, AttackerCamp);
                for (int i = 0; i < units.Length; ++i)
                {
                    units[i].BeHurt(attacker, Damage);
                }
            }

            // With DamageInterval 1.25 and 0.5 s frames the countdown goes 1.25 (hit), 0.75, 0.25,
            // then -0.25 resets to 1.25 and the next frame hits, so hits come every 1.5 s.
            if (CurDamageTime > 0)
            {
                CurDamageTime -= Time.deltaTime;
                if (CurDamageTime <= 0)
                    CurDamageTime = DamageInterval;
            }

        }
    }
}
