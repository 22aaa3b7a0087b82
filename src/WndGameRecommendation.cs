/*
 * Promotion window whose download and go sprites open a store page and whose close sprite closes
 * it. ShowOnceADay opens it at most once per calendar day, keeping the last shown date in
 * PlayerPrefs as three separate integers.
 */
using System;
using UnityEngine;
namespace BeldeVia
{
    public class WndGameRecommendation : Window<WndGameRecommendation>
    {
        public WndGameRecommendation()
        {

        }

        public override string PrefabName
        {
            get
            {
                return "WndGameRecommendation";
            }
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);

            switch(go.name)
            {
                case "Sprite_DownLoad":
                case "Sprite_Go":
                      // Both sprites open the same store page.
                      Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelreNix.BeldeViaGoogle&hl=en");
                     break;
                case "Sprite_Close":
                    Close();
                    break;
                default:
                    break;
            }
        }


        public void ShowOnceADay()
        {
            if (HaveDateRecord() == true)
            {
                // Both dates are at midnight, so 0 whole days means the same day. Example: a
                // record from yesterday gives 1, so the window is shown; a future record gives a
                // negative value and also shows it.
                if ((DateTime.Today - GetRecordDate()).Days == 0)
                   return;
            }

            // Opened before the date is recorded, so the record is today's date after any show.
            OpenAndShow();
            RecordDate(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
        }

        /// 记录显示的时间（记录在本地）
        private void RecordDate(int year, int month, int day)
        {
            // Year, month and day are stored under separate keys and read back by GetRecordDate.
            PlayerPrefs.SetInt("GameRecommendationYear", year);
            PlayerPrefs.SetInt("GameRecommendationMonth", month);
            PlayerPrefs.SetInt("GameRecommendationDay", day);
        }

        /// 获取上次显示的时间
        private DateTime GetRecordDate()
        {
            int year = PlayerPrefs.GetInt("GameRecommendationYear");
            int month = PlayerPrefs.GetInt("GameRecommendationMonth");
            int day = PlayerPrefs.GetInt("GameRecommendationDay");
            return new DateTime(year, month, day);
        }

        /// 是否有上次显示时间的记录
        private bool HaveDateRecord()
        {
            // All three keys must exist; GetRecordDate is only called after this returns true.
            return PlayerPrefs.HasKey("GameRecommendationYear") && PlayerPrefs.HasKey("GameRecommendationMonth") && PlayerPrefs.HasKey("GameRecommendationDay");
        }
    }
}
