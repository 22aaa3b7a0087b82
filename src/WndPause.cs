/*
 * Pauses play and shows a snapshot of the current run. OnShow sets Time.timeScale to 0, turns off
 * the joystick, hides the combat window, copies its time and gold labels plus the current score,
 * and fills three task items. Continue restores the time scale, joystick and combat window. Return
 * credits gold and experience, saves, sends the enter-main-city command and records the mission as
 * quit. Every click ends in Hide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
	public class WndPause : Window<WndPause>
	{
		#region View Area
		UILabel mLabelGold;
		UILabel mLabelScore;
		UILabel mLabelMinutes;
		UILabel mLabelSeconds;
		UIGrid mGridTask;
		/// <summary>
		/// OnOpen adds three ItemTask entries and OnClose destroys and clears them, matching the
		/// three tasks indexed in OnShow.
		/// </summary>
		List<WindowItem> mTaskItems = new List<WindowItem>();
		#endregion
		public WndPause()
		{
		}

		public override string PrefabName
		{
			get
			{
				return "WndPause";
			}
		}
		protected override bool OnShow()
		{
			Singleton<InputManager>.Instance.EnableJoystick = false;
			// With timeScale at 0, Time.deltaTime stays zero until a button sets it back to 1.
			Time.timeScale = 0;

			WndCombat.Instance.Hide();

			//set time
			mLabelMinutes.text = WndCombat.Instance.LabelMinutes.text;
			mLabelSeconds.text = WndCombat.Instance.LabelSeconds.text;

			mLabelGold.text = WndCombat.Instance.LabelDropGold.text;
			mLabelScore.text = Singleton<LevelManager>.Instance.CurIntegral.ToString();

            uint exp = Singleton<GameDataManager>.Instance.Player.CurrentExp +
				(uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
			PlayerDataEntity p = new PlayerDataEntity("normal", exp);
			TaskDataEntity[] tasks = new TaskDataEntity[3]
					{
						Singleton<GameDataManager>.Instance.MonsterTask,
						Singleton<GameDataManager>.Instance.GoldTask,
						Singleton<GameDataManager>.Instance.IntegralTask
					};

			// Task i goes to item i, so the item list must hold no more entries than the three
			// tasks.
			int i = 0;
			foreach (WindowItem item in mTaskItems)
			{
				if (item is ItemTask)
					(item as ItemTask).SetItemTask(tasks[i], false, false);
				i++;
			}
			return true;
		}

		protected override bool OnOpen()
		{
			mLabelGold = Label("Label_Gold");
			mLabelScore = Label("Label_Score");
			mLabelMinutes = Label("Label_LevelTimeM");
			mLabelSeconds = Label("Label_LevelTimeS");
			mGridTask = Grid("Grid_Task");

			for (int i = 0; i < 3; i++)
			{
				ItemTask task = new ItemTask(this, mGridTask.gameObject, "ItemTask" + i);
				mTaskItems.Add(task);
			}
			return true;
		}

		protected override bool OnClose()
		{
			foreach (WindowItem item in mTaskItems)
			{
				item.Destroy();
			}
			mTaskItems.Clear();

			// References are dropped on close; OnOpen looks them up again.
			mLabelGold = null;
			mLabelScore = null;
			mLabelMinutes = null;
			mLabelSeconds = null;
			mGridTask = null;
			return true;
		}

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Continue":
                    Time.timeScale = 1;
                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    WndCombat.Instance.Show();
                    break;
                case "Button_Return":
                    {
                        // These are the same reward steps as the endless end window: gold is
                        // parsed from the combat drop label, and experience of score times 0.01,
                        // truncated, is added only below the maximum level.
                        Time.timeScale = 1;
                        Singleton<GameDataManager>.Instance.AddGold(System.Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                        if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
                        {
                            Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                            Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
                        }
                        //save player info
                        Singleton<GameDataManager>.Instance.SaveAccountData();
                        Singleton<GameDataManager>.Instance.SaveTaskData();

                        Message RetunToBigWorld = new Message("CMD_ENTERMAINCITY");
                        Singleton<MsgManager>.Instance.SendMessage(RetunToBigWorld);
                        // Records the end of the current level with the reason quit.
                        DataStatisticOperator.EndMission(BeldeVia.Data.Global.LevelID.ToString(), true, "quit");
                        break;
                    }
            }
            // Runs after the switch for any clicked object, not only the two buttons.
            Hide();
        }
	}
}
