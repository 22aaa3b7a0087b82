/*
 * Static helpers for NGUI windows. They create UI prefabs, find child components and play tweens.
 * They write colored times and counting-up numbers into labels, and they send the message for the
 * model-turning toggle.
 */
using UnityEngine;

namespace BeldeVia
{
    public static class UIHelper
    {
        public enum ECountWndState
        {
            EWS_FightTime,
            EWS_Nothing,
            EWS_ExpAndGold,
        }

        public const string DropItemPrefabName = "ItemDropShow";

        // instantiates a UI prefab (placeholder when there is no art) under parent
        public static GameObject CreateUI(string prefabName, GameObject parent, string name)
        {
            GameObject prefab = Resources.Load(prefabName) as GameObject;
            // A missing prefab yields an empty object named after the path, so callers still get a
            // GameObject.
            GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject(prefabName);
            go.name = name;
            if (parent != null)
            {
                // The parent is optional; with null the object stays at the scene root.
                Helper.AddChild(go, parent);
            }
            return go;
        }

        public static T FindChild<T>(GameObject root, string name) where T : Component
        {
            if (root == null)
            {
                return null;
            }
            Transform t = Helper.Find(root.transform, name);
            // Returns null when the root, the child or the component is missing.
            return t == null ? null : t.GetComponent<T>();
        }

        // enables or disables turning the shown role model by dragging (MainCityState listens)
        public static void ActionModelArcBall(bool enable)
        {
            Message msg = new Message("ActionUnitArcBar");
            // The message name and the "Action" argument key must match what the listener reads.
            msg.AddArg("Action", enable);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        public static void ActionTween(UITweener tween, bool forward)
        {
            if (tween == null)
            {
                // A null tween is ignored, so callers need not check.
                return;
            }
            tween.ResetToBeginning();
            tween.enabled = true;
            if (forward)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
        }

        // time is "mm:ss"
        public static void SetUITime(UILabel min, UILabel sec, string time, string minColor, string secColor)
        {
            string[] parts = time.Split(':');
            if (min != null)
            {
                // The color strings are NGUI color tags, and "[-]" closes them. Text without a ':'
                // sets only the minute label.
                min.text = minColor + parts[0] + "[-]";
            }
            if (sec != null && parts.Length > 1)
            {
                sec.text = secColor + parts[1] + "[-]";
            }
        }

        // counts the shown time up to max within about a second; returns the new value
        public static float SetUITimeCount(UILabel min, UILabel sec, string time, float fTick, float max, float cur)
        {
            // The step is max per second, at least 1. Example: max 90, fTick 0.5 and cur 0 give
            // 45, and the next tick reaches the cap at 90.
            cur = Mathf.Min(max, cur + Mathf.Max(1f, max) * fTick);
            SetUITime(min, sec, Helper.FormatTime(cur), "[ffffff]", "[ffffff]");
            return cur;
        }

        public static uint SetUIGoldCount(UILabel label, uint cur, uint max)
        {
            return CountUp(label, cur, max);
        }

        public static uint SetUIScoreCount(UILabel label, uint cur, uint max)
        {
            return CountUp(label, cur, max);
        }

        private static uint CountUp(UILabel label, uint cur, uint max)
        {
            // The step is a thirtieth of max, at least 1, so max is reached in about 30 calls.
            // Example: max 300 gives step 10; at cur 295 the gap of 5 is within the step, so it
            // snaps to 300. Testing the gap first keeps the unsigned sum from passing max, and a
            // cur above max snaps down.
            uint step = System.Math.Max(1u, max / 30);
            cur = cur >= max || max - cur <= step ? max : cur + step;
            if (label != null)
            {
                label.text = cur.ToString();
            }
            return cur;
        }

        // "hh:mm:ss"
        public static string FormatTime(int seconds)
        {
            seconds = Mathf.Max(0, seconds);
            // Example: 3725 gives 01:02:05. Negative input shows 00:00:00. D2 only pads, so hours
            // above 99 print in full.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        public static void SendUIMsgEnterPlay()
        {
            GameManager.Instance.Reset();
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
        }
    }
}
