/*
 * A plain data record for a weapon: prefab names, an action list, and the weapon type, which
 * Weapon also uses to build show-pose action names.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class WeaponProperty
    {
        public enum EWeaponType
        {
            EWT_DoubleGun,
            WET_SpeedDoubleGun,
            EWT_FireCannon,
            EWT_ScatterGun,
            EWT_SnipeGun,
            EWT_Sword,
            EWT_Gloves
        }

        public string Prefab;
        public string ShowPrefab;
        public EWeaponType WeaponType;
        public List<string> ActionList;
    }
}
