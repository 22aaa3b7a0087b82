/*
 * Pulls units within Radius toward this object and damages them when a countdown sits exactly at
 * DamageInterval. Start finds the attacking unit by camp and turns its skill damage into pull
 * speed, not damage.
 */
using UnityEngine;

namespace BeldeVia
{
    public class UGravityAdsorbAttack : MonoBehaviour
    {
        public ECampType AttackerCamp;
        public float Velocity = 6;
        public float Interval = 0.5f;
        public float DamageInterval = 1.25f;
        public float Radius = 8;
        public int Damage = 5;


        private float CurTime = 0;
        private float CurDamageTime = 0;

        private Transform excludeObj = null;
        private Unit attacker = null;

        void Start()
        {
            CurTime = Interval;
            CurDamageTime = DamageInterval;

            if (AttackerCamp == ECampType.EFT_Player && Singleton<UnitManager>.Instance.LocalPlayer != null)
            {
                // Skill damage times 0.01 becomes the pull speed, e.g. 600 gives 6 units per
                // second; Damage keeps its inspector value.
                Velocity = Singleton<UnitManager>.Instance.LocalPlayer.Entity.CurrentSkillDamageValue * 0.01f;
                excludeObj = Singleton<UnitManager>.Instance.LocalPlayer.UObject;
                attacker = Singleton<UnitManager>.Instance.LocalPlayer;
            }

            if (AttackerCamp == ECampType.EFT_Enemy && Singleton<UnitManager>.Instance.AiPlayer != null)
            {
                Velocity = Singleton<UnitManager>.Instance.AiPlayer.Entity.CurrentSkillDamageValue * 0.01f;
                excludeObj = Singleton<UnitManager>.Instance.AiPlayer.UObject;
                attacker = Singleton<UnitManager>.Instance.AiPlayer;
            }
        }

        void Update()
        {
            if(CurTime == Interval)
            {
                var units = Helper.Search(transform.position, Radius, LayerMask.GetMask("LocalPlayer") | LayerMask.GetMask("Role"), new Transform[] { excludeObj }, AttackerCamp);
                for(int i = 0; i < units.Length; ++i)
                {
                    // Unit-to-centre direction scaled to Velocity per second: with Velocity 6 and
                    // a 0.02 s frame the unit moves 0.12. A unit exactly at the centre gets a zero
                    // vector and stays put.
                    var pullSpeed = (transform.position - units[i].Position).normalized * Velocity * Time.deltaTime;
                    units[i].Move(pullSpeed);
                    // Damage lands only when the damage countdown equals DamageInterval, its value
                    // at start and after each reset.
                    if(CurDamageTime == DamageInterval)
                        units[i].BeHurt(attacker, Damage);
                }
            }
            else
            {
                if (CurTime <= 0)
                    CurTime = Interval;
                else
                    CurTime -= Time.deltaTime;
            }

            // Counting down after the search lets the first frame deal damage; resetting to
            // exactly DamageInterval makes the equality test above match on the following frame.
            if(CurDamageTime > 0)
            {
                CurDamageTime -= Time.deltaTime;
                if (CurDamageTime <= 0)
                    CurDamageTime = DamageInterval;
            }
        }
    }
}
