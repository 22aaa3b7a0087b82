/*
 * Fills one row of a sliding list with either a localized title or up to five country flag icons.
 * It also turns a tap on a flag into a call to the player info window. SetUIUnit stores the row's
 * CountryData, and the click handlers later read it to pick the tapped country by slot position,
 * so clicks always act on the most recently bound data.
 */
using UnityEngine;

namespace BeldeVia
{
    public class CountryListUIUnit : SlideList_UIUnit
    {
        #region member variables
        /// <summary>
        /// Data bound by the last SetUIUnit call. It is null when that call got anything other than
        /// CountryData, and then every click handler does nothing.
        /// </summary>
        CountryData theCountryData;

        //UIUnit的UI控件
        public UILocalize title;//标题

        public GameObject[] gameObjects_Coutry;//国旗Gameobjects
        public UISprite[] sprites_Coutry;//国旗Gameobjects 上的图片Sprites
        #endregion

        #region member functions
        /// <summary>
        /// 设定UIUnit绑定的数据
        /// </summary>
        /// <param name="data"></param>
        public override void SetUIUnit(object data)
        {
            // Hides the title and every flag slot before applying new data, so nothing from an
            // earlier binding stays visible. A non-CountryData argument leaves the row fully
            // hidden.
            title.gameObject.SetActive(false);
            for (int i = 0; i < gameObjects_Coutry.Length; i++)
            {
                gameObjects_Coutry[i].SetActive(false);
            }
            theCountryData = null;
            if (data is CountryData)
            {
                theCountryData = data as CountryData;
                if (theCountryData.isTitle)//如果是title则设置title
                {
                    title.gameObject.SetActive(true);
                    title.ReSetKey(theCountryData.titleText);
                }
                else
                {
                    //设置icon
                    for (int i = 0; i < gameObjects_Coutry.Length && i < theCountryData.coutryDataList.Count; i++)
                    {
                        // Slots are filled only up to the smaller of the slot count and the
                        // country count, so with 5 slots and 3 countries, slots 3 and 4 stay
                        // hidden. sprites_Coutry is indexed in step with gameObjects_Coutry.
                        sprites_Coutry[i].spriteName = theCountryData.coutryDataList[i].Icon;
                        sprites_Coutry[i].MakePixelPerfect();
                        gameObjects_Coutry[i].SetActive(true);
                    }
                }
            }
            base.SetUIUnit(data);
        }

        /// <summary>
        /// One fixed handler per slot; each passes its slot number on to OnClick_Country.
        /// </summary>
        public void OnClick_Country_0()
        {
            OnClick_Country(0);
        }
        public void OnClick_Country_1()
        {
            OnClick_Country(1);
        }
        public void OnClick_Country_2()
        {
            OnClick_Country(2);
        }
        public void OnClick_Country_3()
        {
            OnClick_Country(3);
        }
        public void OnClick_Country_4()
        {
            OnClick_Country(4);
        }
        void OnClick_Country(int index)
        {
            // Ignores taps on slots with no country behind them. The country is forwarded only
            // while the player info window exists and is active in the hierarchy.
            if (theCountryData != null && theCountryData.coutryDataList != null && theCountryData.coutryDataList.Count>index)
            {
                if (Window<WndAccountPlayerInfo>.Exist && Window<WndAccountPlayerInfo>.Instance.WndObject.activeInHierarchy)
                {
                    Window<WndAccountPlayerInfo>.Instance.CountryBtnOnClick(theCountryData.coutryDataList[index]);
                }
            }
        }
        #endregion
    }
}
