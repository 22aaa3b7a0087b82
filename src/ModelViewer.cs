/*
 * Shows 3D previews of weapons, players and monsters for named UI views, each rendered by a camera
 * found under the object tagged CameraViewer. Init builds one ModelInfo per view name, holding
 * that view's slot positions and camera. Every public show call looks up the view, hides whatever
 * it showed before, then instantiates new models or a player unit at its slots. Hide removes a
 * view's objects and switches its camera off, and Destroy tears down all views until Init runs
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Data;

namespace BeldeVia
{
    public sealed class ModelViewer : Singleton<ModelViewer>
    {
        /// <summary>
        /// Keyed by view name; lookups use the indexer, so an unregistered name throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, ModelInfo> mModelInfoHash = new Dictionary<string, ModelInfo>();
        Camera mViewer;

        /// <summary>
        /// Needs a CameraViewer-tagged object with ModelCamera and ShowCamera children.
        /// Dictionary.Add throws on a repeated key, so a second Init without Destroy in between
        /// throws.
        /// </summary>
        public void Init()
        {
            GameObject viewer = GameObject.FindWithTag("CameraViewer");
            mViewer = Helper.Find(viewer.transform, "ModelCamera", true).GetComponent<Camera>();
            mModelInfoHash.Add("WndBag", new ModelInfo("WndBag", mViewer));
            mModelInfoHash.Add("WndAssembly", new ModelInfo("WndAssembly", mViewer));
            mModelInfoHash.Add("WndUpLevel", new ModelInfo("WndUpLevel", mViewer));
            mModelInfoHash.Add("WndUpStar", new ModelInfo("WndUpStar", mViewer));
            mModelInfoHash.Add("WndShopWeapon", new ModelInfo("WndShopWeapon", mViewer));
            mModelInfoHash.Add("WndActivityWeek", new ModelInfo("WndActivityWeek", mViewer));

            // mViewer is reassigned here; the six views above keep the ModelCamera they were built
            // with, while the two below get ShowCamera.
            mViewer = Helper.Find(viewer.transform, "ShowCamera", true).GetComponent<Camera>();
            mModelInfoHash.Add("WndAssemblyPlayer", new ModelInfo("WndAssemblyPlayer", mViewer));
            mModelInfoHash.Add("WndEndlessPlayer", new ModelInfo("WndEndlessPlayer", mViewer));
        }

        /// <summary>
        /// Leaves the dictionary empty, so every later show or hide call throws until Init runs
        /// again.
        /// </summary>
        public void Destroy()
        {
            foreach (var i in mModelInfoHash)
            {
                i.Value.Destroy();
            }
            mModelInfoHash.Clear();
        }







        /// <summary>
        /// Any registered view is hidden, but only WndActivityWeek then shows a model, as a monster
        /// in slot 0.
        /// </summary>
        public void ShowMonster(string view)
        {
            var info = mModelInfoHash[view];
            info.Hide();
            switch (view)
            {
                case "WndActivityWeek":
                    info.Show("16", 0, true);
                    break;
            }
        }

        /// <summary>
        /// Hiding first destroys the unit from a previous call before CreatePlayerToShow creates a
        /// new one; other view names are only hidden.
        /// </summary>
        public void ShowCurPlayer(string view, bool isPlayPose = false)
        {
            var info = mModelInfoHash[view];
            info.Hide();
            switch (view)
            {
                case "WndAssemblyPlayer":
                    info.CreatePlayerToShow(Global.Player.ResID, isPlayPose);
                    break;
                case "WndEndlessPlayer":
                    info.CreatePlayerToShow(Global.Player.ResID, isPlayPose);
                    break;
            }
        }

        /// <summary>
        /// Item i goes to slot i, so a filtered-out item leaves its slot empty, and items must not
        /// outnumber the view's slots or the list index throws; WndUpStar, for example, has two
        /// slots.
        /// </summary>
        public void Show(string view, IBagItem[] items)
        {
            var info = mModelInfoHash[view];
            info.Hide();
            for (int i = 0; i < items.Length; i++)
            {
                Show(info, items[i], i);
            }
        }

        void Show(ModelInfo info, IBagItem item, int index)
        {
            // Only these four item types have a model; any other type returns and its slot stays
            // empty.
            if (item.ItemType != DataType.StrategicProp && item.ItemType != DataType.WeaponPri && item.ItemType != DataType.WeaponSec && item.ItemType != DataType.WeaponMelee)
                return;

            // Strategic props show the weapon they carry, read through WeaponResID, rather than
            // their own ResID.
            string resID = item.ItemType == DataType.StrategicProp ? (item as StrategicPropDataEntity).WeaponResID : item.ResID;
            info.Show(resID, index);
        }

        public void Hide(string view)
        {
            var info = mModelInfoHash[view];
            info.Hide();
        }






        /// <summary>
        /// Holds one view's slot positions, the camera that renders it, and the objects it created
        /// so Hide can remove them.
        /// </summary>
        internal class ModelInfo
        {
            Camera mCamera;
            Unit mCurUnit;
            string mType = string.Empty;
            /// <summary>
            /// Weapon and role positions are parallel by slot index; a view type not matched in the
            /// constructor leaves both empty.
            /// </summary>
            List<Vector3> mWeaponPosList = new List<Vector3>();
            List<Vector3> mRolePosList = new List<Vector3>();
            List<GameObject> mModelList = new List<GameObject>();

            public ModelInfo(string type, Camera viewer)
            {
                mType = type;
                mCamera = viewer;

                switch (type)
                {
                    case "WndBag":
                        {
                            mWeaponPosList.Add(new Vector3(-0.35f, 2, 4998));
                            mRolePosList.Add(new Vector3(-0.8f, 0.9f, 5001));
                        }
                        break;
                    case "WndAssembly":
                        {
                            mWeaponPosList.Add(new Vector3(-0.35f, 2, 4998));
                            mRolePosList.Add(new Vector3(-0.8f, 0.9f, 5001));
                        }
                        break;
                    case "WndUpLevel":
                        {
                            mWeaponPosList.Add(new Vector3(1.8f, 2, 5001));
                            mRolePosList.Add(new Vector3(2.0f, 0.8f, 5001));
                        }
                        break;
                    case "WndUpStar":
                        {
                            mWeaponPosList.Add(new Vector3(-1.8f, 2, 5002));
                            mRolePosList.Add(new Vector3(-2.1f, 0.75f, 5003));
                            mWeaponPosList.Add(new Vector3(5.6f, 2, 5002));
                            mRolePosList.Add(new Vector3(5.9f, 0.75f, 5003));
                        }
                        break;
                    case "WndShopWeapon":
                        {
                            mWeaponPosList.Add(new Vector3(-1.8f, 1.6f, 5002));
                            mRolePosList.Add(new Vector3(-1.8f, 1.6f, 5002));
                            mWeaponPosList.Add(new Vector3(2, 1.6f, 5002));
                            mRolePosList.Add(new Vector3(2, 1.6f, 5002));
                            mWeaponPosList.Add(new Vector3(5.45f, 1.6f, 5002));
                            mRolePosList.Add(new Vector3(5.45f, 1.6f, 5002));
                        }
                        break;
                    case "WndActivityWeek":
                        {
                            mWeaponPosList.Add(new Vector3(-1.9f, -2.8f, 5010));
                            mRolePosList.Add(new Vector3(-1.9f, -2.8f, 5010));
                        }
                        break;
                    case "WndAssemblyPlayer":
                        {
                            // Player views get a single role slot, used by CreatePlayerToShow, and
                            // no weapon slots.
                            mRolePosList.Add(new Vector3(15.48f, 0.0f, 5000f));
                        }
                        break;
                    case "WndEndlessPlayer":
                        {
                            mRolePosList.Add(new Vector3(19.2f, 0.3f, 5000f));
                        }
                        break;
                }
            }

            /// <summary>
            /// A resID containing WQ counts as a weapon: weapon slot, no rotation and the weapon's
            /// ShowPrefab. Any other id uses the role slot, a 180 degree turn about Y, and the
            /// monster or player Prefab as the flag selects.
            /// </summary>
            public void Show(string resID, int index, bool monster = false)
            {
                bool bWeapon = resID.Contains("WQ");
                Vector3 pos = bWeapon ? mWeaponPosList[index] : mRolePosList[index];
                Quaternion q = bWeapon ? Quaternion.identity : Quaternion.Euler(0, 180, 0);
                string prefab = bWeapon ? PropertyManager.Instance.GetWeaponProperty(resID).ShowPrefab : monster ? PropertyManager.Instance.GetMonsterProperty(resID).Prefab : PropertyManager.Instance.GetPlayerProperty(resID).Prefab;

                GameObject res = ResourceManager.Instance.LoadGameObject(prefab) as GameObject;
                GameObject view = Object.Instantiate (res, pos, q) as GameObject; 
                UArcBall arc = view.GetComponent<UArcBall> ();
                if (arc == null)
                    arc = view.AddComponent<UArcBall> ();
                // Binding to this view's camera with the LocalPlayer, Role and Weapon layers and Y
                // rotation lets the instance be turned from that camera.
                arc.Bind(mCamera, LayerMask.GetMask("LocalPlayer", "Role", "Weapon"), UArcBall.ERotateType.ERT_Y, 0.5f, 0.9f);

                // Only player models get an idle animation, picked by sex and started from its
                // beginning on layer 0; a sex outside both cases plays nothing.
                if (!bWeapon && !monster)
                {
                    Animator anim = view.GetComponent<Animator>();
                    switch (PropertyManager.Instance.GetPlayerProperty(resID).PlayerSex)
                    {
                        case EPlayerSex.EPS_Man: anim.Play("ManNPC_Idle", 0, 0);
                            break;
                        case EPlayerSex.EPS_Woman: anim.Play("WomanNPC_Idle", 0, 0);
                            break;
                    }
                }

                mModelList.Add(view);
                // Six views share ModelCamera and two share ShowCamera, so showing or hiding one
                // view switches the camera for the others on that camera too.
                mCamera.gameObject.SetActive(true);
            }

            /// <summary>
            /// Places the unit at role slot 0 and switches it to the primary weapon from Global.
            /// Setting the capsule radius to half its height turns the collider into a sphere, and
            /// the CharacterController is disabled when present.
            /// </summary>
            public void CreatePlayerToShow(string resID, bool isPlayPose)
            {
                mCurUnit = UnitManager.Instance.CreateUnit(Unit.EUnitType.EUT_Player, ECampType.EFT_Friend, resID, mRolePosList[0]);
                mCurUnit.SwitchWeapon(Global.PriWeapon.ResID);
                CapsuleCollider col = mCurUnit.UCollider as CapsuleCollider;
                col.radius = col.height / 2;
                CharacterController controller = mCurUnit.UObject.gameObject.GetComponent<CharacterController>();
                if (controller != null)
                    controller.enabled = false;

                UArcBall arc = mCurUnit.UObject.gameObject.GetComponent<UArcBall>();
                if (arc == null)
                    arc = mCurUnit.UObject.gameObject.AddComponent<UArcBall>();
                arc.Bind(mCamera, LayerMask.GetMask("LocalPlayer", "Role", "Weapon"), UArcBall.ERotateType.ERT_Y, 0.5f, 0.9f);

                if (isPlayPose)
                        mCurUnit.EquipWeapon.PlayShowPose(mCurUnit.GetUnitSex());

                // Runs after the weapon switch, since the clip is chosen from the equipped
                // weapon's type.
                PlayWeaponAudio();

                mCamera.gameObject.SetActive(true);
            }

            /// <summary>
            /// Joins a weapon-type prefix and a sex suffix, e.g. a snipe gun on a female unit plays
            /// Audio_JuJiShow_PlayerWoman. Other weapon types play nothing, and a unit of neither
            /// sex plays the bare prefix.
            /// </summary>
            void PlayWeaponAudio()
            {
                string audio = null;
                switch (mCurUnit.EquipWeapon.Attrib.WeaponType)
                {
                    case WeaponProperty.EWeaponType.EWT_DoubleGun:
                    case WeaponProperty.EWeaponType.WET_SpeedDoubleGun:
                        audio = "Audio_ShuangQiangShow_";
                        break;
                    case WeaponProperty.EWeaponType.EWT_FireCannon:
                        audio = "Audio_HuoshenPaoShow_";
                        break;
                    case WeaponProperty.EWeaponType.EWT_ScatterGun:
                        audio = "Audio_SandanQiangShow_";
                        break;
                    case WeaponProperty.EWeaponType.EWT_SnipeGun:
                        audio = "Audio_JuJiShow_";
                        break;
                }

                if (!string.IsNullOrEmpty(audio))
                {
                    if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Man)
                    {
                        audio += "PlayerMan";
                    }
                    else if (mCurUnit.GetUnitSex() == EPlayerSex.EPS_Woman)
                    {
                        audio += "PlayerWoman";
                    }
                    AudioManager.Instance.Play(audio);
                }
            }






            public void Hide()
            {
                foreach (var i in mModelList)
                {
                    // Entries destroyed by an earlier call compare equal to null in Unity and are
                    // skipped.
                    if (i != null)
                        Object.DestroyObject(i);
                }

                if (mCurUnit != null)
                {
                    UnitManager.Instance.DestroyUnit(mCurUnit);
                    mCurUnit = null;
                }

                mCamera.gameObject.SetActive(false);
            }

            /// <summary>
            /// Unlike Hide, this leaves the camera's active state unchanged and empties the slot
            /// lists; ModelViewer.Destroy then drops the instance from its dictionary.
            /// </summary>
            public void Destroy()
            {
                mWeaponPosList.Clear();
                mRolePosList.Clear();
                mCamera = null;

                foreach (var i in mModelList)
                {
                    if (i != null)
                        Object.DestroyObject(i);
                }

                if (mCurUnit != null)
                {
                    UnitManager.Instance.DestroyUnit(mCurUnit);
                }
            }
        }
    }
}
