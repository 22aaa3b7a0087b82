/*
 * Applies a hit-stun reaction in one of two ways. It either slows the whole game through Unity's
 * global time scale and schedules a reset, or plays a stun animation on the hit unit at a set
 * speed. Editor properties and the JSON round trip share the same fields, whose defaults are a 0.5
 * scale held for 2 seconds.
 */
using LitJson;

namespace BeldeVia
{   /// <summary>
    /// 硬直动画
    /// </summary>
    public class EventStraightAnimation : EventData
    {

        /// <summary>
        /// 是否使用时间比例
        /// </summary>
        private bool mUseTimeScale = true;
        /// <summary>
        /// 时间比例数值
        /// </summary>
        private float mTimeScaleValue = 0.5f;
        /// <summary>
        /// 时间比例回复时间
        /// </summary>
        private float mTimeScaleReplyTime = 2.0f;

        /// <summary>
        /// 硬直动画速度
        /// </summary>
        private float mStraightSpeed = -1.0f;

        [EditorProperty("是否使用时间比例", EditorPropertyType.EEPT_Bool, Description = "不勾选则使用动作硬直")]
        public bool UseTimeScale
        {
            get { return mUseTimeScale; }
            set { mUseTimeScale = value; }
        }

        [EditorProperty("时间比例数值", EditorPropertyType.EEPT_Float)]
        public float TimeScaleValue
        {
            get { return mTimeScaleValue; }
            set { mTimeScaleValue = value; }
        }

        [EditorProperty("时间比例回复时间", EditorPropertyType.EEPT_Float)]
        public float TimeScaleReplyTime
        {
            get { return mTimeScaleReplyTime; }
            set { mTimeScaleReplyTime = value; }
        }

        [EditorProperty("硬直动作速度", EditorPropertyType.EEPT_Float, Description = "使用动作硬直时有效")]
        public float StraightSpeed
        {
            get { return mStraightSpeed; }
            set { mStraightSpeed = value; }
        }

        public EEventType EventType
        {
            get { return EEventType.EET_StraightAnimation; }
        }

        public void Execute(Unit unit)
        {
            if (mUseTimeScale)
            {
                UnityEngine.Time.timeScale = mTimeScaleValue;
                // The timer carries no arguments because the time scale is global. Each call adds
                // its own timer, and the first one to fire sets the scale back to 1, even if
                // another call lowered it later.
                Singleton<TimerManager>.Instance.AddTimer(mTimeScaleReplyTime, false, 0, new Timer.TimerAction(this.ReplyTimeScale));
            }
            else
            {
                // Only this branch touches the unit. StraightSpeed matters only here, and
                // TimeScaleValue and TimeScaleReplyTime matter only in the branch above.
                unit.PlayStraightAnimation(0, mStraightSpeed, false);
            }
        }

        /// <summary>
        /// Overwrites all four defaults, so each of the four keys has to be present in the data.
        /// </summary>
        public void Deserialize(JsonData jd)
        {
            mUseTimeScale = Helper.GetBooleanByJson(jd["UseTimeScale"]);

            mTimeScaleValue = Helper.GetFloatByJson(jd["TimeScaleValue"]);

            mTimeScaleReplyTime = Helper.GetFloatByJson(jd["TimeScaleReplyTime"]);

            mStraightSpeed = Helper.GetFloatByJson(jd["StraightSpeed"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "UseTimeScale", mUseTimeScale);

            Helper.WriterJsonValue(ref writer, "TimeScaleValue", (double)mTimeScaleValue);

            Helper.WriterJsonValue(ref writer, "TimeScaleReplyTime", (double)mTimeScaleReplyTime);

            Helper.WriterJsonValue(ref writer, "StraightSpeed", (double)mStraightSpeed);

            return writer;
        }
        /// <summary>
        /// Restores a fixed scale of 1 rather than whatever scale was in effect before Execute
        /// changed it.
        /// </summary>
        private void ReplyTimeScale(params object[] param)
        {
            UnityEngine.Time.timeScale = 1;
        }
    }
}
