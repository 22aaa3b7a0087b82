/*
 * On open, the role window finds its scroll view, grid and view camera, creates one ItemRole per
 * role in GameDataManager, opens WndRoleInfo and feeds it the selected role's data. The equipped
 * role is both marked as equipped and preselected. Other code reaches the items through
 * CurSelectedItem, CurEquipedItem and GetItemRoleForResID. Closing also closes WndRoleInfo and
 * destroys the items, and Return additionally shows the main window and broadcasts the equipped
 * role and weapon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Role list (ItemRole per role) beside the WndRoleInfo detail panel
    public class WndRole : Window<WndRole>
    {
        private List<ItemRole> mItemRoleList = new List<ItemRole>();
        private UIScrollView mScrollViewRole;
        private UIGrid mGridRole;
        private GameObject mViewCamera;

        public override string PrefabName { get { return "WndRole"; } }

        /// <summary>
        /// Both are set while the items are built and cleared when they are destroyed. The setters
        /// are public, so outside code can move the selection.
        /// </summary>
        public ItemRole CurSelectedItem { get; set; }
        public ItemRole CurEquipedItem { get; set; }
        public GameObject ViewCamera { get { return mViewCamera; } }
        public UIScrollView ScrollViewRole { get { return mScrollViewRole; } }

        protected override bool OnOpen()
        {
            mScrollViewRole = ScrollView("ScrollView_Role");
            mGridRole = Grid("Grid_Role");
            UButton("Button_Return");
            // The camera object is looked up by name under the prefab and exposed through
            // ViewCamera.
            mViewCamera = Helper.Find(mWndObject.transform, "ViewCamera").gameObject;
            CreateRoleItems();
            WndRoleInfo.Instance.Open(true);
            // CreateRoleItems has just set CurSelectedItem; it stays null only when there are no
            // roles.
            if (CurSelectedItem != null)
            {
                WndRoleInfo.Instance.InitRoleInfo(CurSelectedItem.RoleData);
            }
            return base.OnOpen();
        }

        private void CreateRoleItems()
        {
            DestroyRoleItems();
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            // Defaults to the first role when there is no current role or no id matches. If ids
            // repeat, the last match wins.
            int selected = 0;
            for (int i = 0; i < gdm.Roles.Count; i++)
            {
                if (gdm.CurRole != null && gdm.Roles[i].ResID == gdm.CurRole.ResID)
                {
                    selected = i;
                }
            }
            for (int i = 0; i < gdm.Roles.Count; i++)
            {
                RoleDataEntity role = gdm.Roles[i];
                bool equiped = gdm.CurRole != null && role.ResID == gdm.CurRole.ResID;
                ItemRole item = new ItemRole(this, mGridRole.gameObject, "ItemRole_" + role.ResID);
                // Progress combines role and skill levels, each counted from 1. With max levels 30
                // and 10 (total 38) and current levels 11 and 4, (11+4-2)/38 is about 0.34. Fewer
                // than two max levels gives 0.
                float max = role.MaxLevelList.Count >= 2 ? role.MaxLevelList[0] + role.MaxLevelList[1] - 2f : 0f;
                float progress = max > 0f ? (role.CurrentRoleLevel + role.CurrentSkillLevel - 2f) / max : 0f;
                // RoleLocks is indexed in step with Roles, and its value is passed to the item
                // unchanged.
                item.InitRoleItem(role, equiped, i == selected, gdm.RoleLocks[i], role.Name, progress);
                mItemRoleList.Add(item);
                if (equiped)
                {
                    CurEquipedItem = item;
                }
                if (i == selected)
                {
                    CurSelectedItem = item;
                }
            }
            mGridRole.Reposition();
        }

        private void DestroyRoleItems()
        {
            foreach (ItemRole item in mItemRoleList)
            {
                item.Destroy();
            }
            mItemRoleList.Clear();
            // Clearing both references keeps them from pointing at destroyed items.
            CurSelectedItem = null;
            CurEquipedItem = null;
        }

        public ItemRole GetItemRoleForResID(string resID)
        {
            // Returns null when no item carries that ResID.
            return mItemRoleList.Find(item => item.RoleData.ResID == resID);
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Close();
                    WndMain.Instance.Show();
                    // back to the equipped role and weapon in the main-city view
                    Message msg = new Message("UI_ChangeRole");
                    msg.AddArg("ID", Singleton<GameDataManager>.Instance.CurRole.ResID);
                    msg.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeapon.ResID);
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    break;
            }
        }

        protected override bool OnClose()
        {
            // OnOpen opened WndRoleInfo, so it closes with this window. The Exist check avoids
            // creating it just to close it.
            if (WndRoleInfo.Exist)
            {
                WndRoleInfo.Instance.Close();
            }
            DestroyRoleItems();
            return base.OnClose();
        }
    }
}
