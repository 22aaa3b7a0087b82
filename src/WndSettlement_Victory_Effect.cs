/*
 * Delays a position tween. On enable it turns the TweenPosition off and waits until the fourth
 * Update. It then clears the widget's anchor and tweens from the current local position to that
 * position plus changeValue. Finally it destroys itself, so this runs once.
 */
using System.Linq;
using UnityEngine;

namespace BeldeVia
{
    public class WndSettlement_Victory_Effect : MonoBehaviour
    {
        public UIWidget theUIWidget;
        public TweenPosition theTweenPosition;
        public Vector3 changeValue;

        bool isDoUpdate;
        int updateTimes;

        void OnEnable()
        {
            theTweenPosition.enabled = false;
            isDoUpdate = true;
        }

        void Update()
        {
            if (isDoUpdate)
            {
                updateTimes += 1;
                if (updateTimes > 3)
                {
                    theUIWidget.SetAnchor(null);
                    theTweenPosition.from = transform.localPosition;
                    theTweenPosition.to = theTweenPosition.from + changeValue;
                    theTweenPosition.enabled = true;
                    isDoUpdate = false;
                    Destroy(this);
                }
            }
        }
    }
}
