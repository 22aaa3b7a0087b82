/*
 * Builds lists of the roles and weapons whose lock entry is zero, starts each cursor on the saved
 * defender or on the first entry, and lets the arrow buttons cycle through the lists with
 * wraparound. Confirm writes the chosen ResIDs into GameDataManager and PlayerPrefs, calls
 * AccountDataManagerHelper to upload the PvP data, then closes and re-shows the ranking window if
 * it exists. Return does the same closing without saving anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Picks the arena defender (an owned role and weapon) and uploads it
    public class WndPvpRankingDefend : Window<WndPvpRankingDefend>
    {
        private List<RoleDataEntity> mRoles = new List<RoleDataEntity>();
        private List<WeaponDataEntity> mWeapons = new List<WeaponDataEntity>();
        private int mRoleIndex;
        private int mWeaponIndex;
        private UISprite mSprite_RoleIcon;
        private UILabel mLabel_RoleName;
        private UILabel mLabel_RoleLevel;
        private UISprite mSprite_WeaponIcon;
        private UILabel mLabel_WeaponName;

        public override string PrefabName { get { return "WndPvpRankingDefend"; } }

        protected override bool OnOpen()
        {
            mSprite_RoleIcon = Sprite("Sprite_RoleIcon");
            mLabel_RoleName = Label("Label_RoleName");
            mLabel_RoleLevel = Label("Label_RoleLevel");
            mSprite_WeaponIcon = Sprite("Sprite_WeaponIcon");
            mLabel_WeaponName = Label("Label_WeaponName");
            foreach (string b in new string[] { "Button_RoleLeft", "Button_RoleRight", "Button_WeaponLeft", "Button_WeaponRight", "Button_Confirm", "Button_Return" })
            {
                UButton(b);
            }
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            // The lists are fields on the window object, so they are cleared first to keep a
            // reopen from appending a second copy.
            mRoles.Clear();
            mWeapons.Clear();
            for (int i = 0; i < gdm.Roles.Count; i++)
            {
                // RoleLocks is read with the same index as Roles, so the two must line up, and
                // only zero entries are offered.
                if (gdm.RoleLocks[i] == 0)
                {
                    mRoles.Add(gdm.Roles[i]);
                }
            }
            for (int i = 0; i < gdm.Weapons.Count; i++)
            {
                if (gdm.WeaponLocks[i] == 0)
                {
                    mWeapons.Add(gdm.Weapons[i]);
                }
            }
            // FindIndex returns -1 when the saved id is not in the filtered list, for example when
            // it belongs to a locked role. Mathf.Max turns that into the first entry.
            mRoleIndex = Mathf.Max(0, mRoles.FindIndex(r => r.ResID == gdm.DefendRoleId));
            mWeaponIndex = Mathf.Max(0, mWeapons.FindIndex(w => w.ResID == gdm.DefendWeaponId));
            Refresh();
            return base.OnOpen();
        }

        private void Refresh()
        {
            // Both lists need at least one entry here, because the cursors index them directly.
            RoleDataEntity role = mRoles[mRoleIndex];
            WeaponDataEntity weapon = mWeapons[mWeaponIndex];
            mSprite_RoleIcon.spriteName = role._ROLE.AvatarIcon;
            mLabel_RoleName.text = Localization.Get(role.Name);
            mLabel_RoleLevel.text = "LV:" + role.CurrentRoleLevel;
            mSprite_WeaponIcon.spriteName = weapon.BagIcon;
            mLabel_WeaponName.text = Localization.Get(weapon.Name);
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_RoleLeft":
                    // Adding Count before the modulo keeps the result non-negative, since C# %
                    // keeps the sign of the left operand. With 3 roles, index 0 becomes (0+3-1)%3
                    // = 2.
                    mRoleIndex = (mRoleIndex + mRoles.Count - 1) % mRoles.Count;
                    Refresh();
                    break;
                case "Button_RoleRight":
                    // Moving right wraps from the last index back to the first, for example
                    // (2+1)%3 = 0.
                    mRoleIndex = (mRoleIndex + 1) % mRoles.Count;
                    Refresh();
                    break;
                case "Button_WeaponLeft":
                    mWeaponIndex = (mWeaponIndex + mWeapons.Count - 1) % mWeapons.Count;
                    Refresh();
                    break;
                case "Button_WeaponRight":
                    mWeaponIndex = (mWeaponIndex + 1) % mWeapons.Count;
                    Refresh();
                    break;
                case "Button_Confirm":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    Singleton<GameDataManager>.Instance.DefendRoleId = mRoles[mRoleIndex].ResID;
                    Singleton<GameDataManager>.Instance.DefendWeaponId = mWeapons[mWeaponIndex].ResID;
                    // PlayerPrefs keeps the ids on the device between runs, alongside the
                    // in-memory copies set just above.
                    PlayerPrefs.SetString("DefendRoleId", mRoles[mRoleIndex].ResID);
                    PlayerPrefs.SetString("DefendWeaponId", mWeapons[mWeaponIndex].ResID);
                    // This is called only after both ids are stored, so anything it reads from
                    // GameDataManager already holds the new choice.
                    Singleton<AccountDataManagerHelper>.Instance.UpDataPvpDataForWnd();
                    Back();
                    break;
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Back();
                    break;
            }
        }

        private void Back()
        {
            // The window closes first. The ranking window is re-shown only if it still exists, so
            // this path never creates it.
            Close();
            if (Window<WndPvpRanking>.Exist)
            {
                Window<WndPvpRanking>.Instance.Show();
            }
        }
    }
}
