/*
 * Equipment menu: each button hides the menu and shows its window, while Return closes it and
 * shows the main window.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndEquipMeun : Window<WndEquipMeun>
    {
        public override string PrefabName
        {
            get { return "WndEquipMeun"; }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    Close();
                    WndMain.Instance.Show();
                    break;
                case "Button_EquipmentChange":
                    Hide();
                    WndEquipment.Instance.Show();
                    break;
                // The upgrade button opens the same WndEquipment window as the change button.
                case "Button_EquipmentUp":
                    Hide();
                    WndEquipment.Instance.Show();
                    break;
                case "Button_PackBack":
                    Hide();
                    WndBackpack.Instance.Show();
                    break;
            }
        }
    }
}
