/*
 * Groups the UI pieces of one award button (the button, a time label, a description label and an
 * effect object); its constructor takes a window and an index.
 */
using UnityEngine;

namespace BeldeVia
{
    public class AwardButton
    {
        private UIButton mButton_Award;

        private UILabel mLabel_Time;

        private UILabel mLabel_Describe;

        private GameObject mEffect;

        public AwardButton(WindowBase window, int index)
        {
            
        }

        public void SetAwardButtonState(bool hide, int time = 0)
        {
            
        }

        public void UpdateAwardTime(int time)
        {
            
        }
    }
}
