/*
 * A confirmation dialog shown before a level starts. Fight equips the weapon picked in the
 * level-ready window, sets the level from the level window's selection, clears the drop list,
 * resets the game and switches to the play state. The weapon sprite hides this dialog and the
 * level-ready window and opens the weapon window. Cancel closes and shows the level-ready window
 * again.
 */
using UnityEngine;
using BeldeVia.Data;
using BeldeVia.Deploy;
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndFightWarning : Window<WndFightWarning>
	{
		public override string	PrefabName	{ get { return "WndFightWarning";	} }

		public WndFightWarning()
		{
		}

		protected override void OnClicked(GameObject go)
		{
			if(go.name == "Button_Fight") {
                Singleton<GameDataManager>.Instance.EquipWeapon(WndLevelReady.Instance.CurSelectWeapon);
                Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)EAudioPlayType.SE_UI);

				Close();

                // LevelID is one-based while the selection index is zero-based: index 0 becomes
                // level 1.
                BeldeVia.Data.Global.LevelID = Window<WndLevel>.Instance.CurSelectLevelIndex + 1;
				
				// 清空掉落表
				Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();

                GameManager.Instance.Reset();
				Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);

                // Mission statistics are keyed by the level number as text.
                DataStatisticOperator.StartMission(BeldeVia.Data.Global.LevelID.ToString ());
			}
			else if (go.name == "Sprite_Weapon")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", (int)EAudioPlayType.SE_UI);
                Hide();
				WndLevelReady.Instance.WndObject.SetActive(false);
				WndWeapon.Instance.OpenAndShow();
			}
            else if (go.name == "Button_Cancel")
            {
                Close();
                WndLevelReady.Instance.Show();
            }
		}
	}
}
