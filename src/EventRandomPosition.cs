/*
 * Repositions a unit at random around a point offset from where it stands, either anywhere within
 * a radius or exactly on it, optionally after a delay. The editor-exposed properties and the JSON
 * round trip both feed the same private fields, which Execute and DoFuc then read. Execute either
 * runs DoFuc at once or hands it to the timer manager with the unit as the timer argument. DoFuc
 * moves the unit, then turns it toward its target and plays the show effect, in that order.
 */
using System;
using UnityEngine;
using LitJson;

namespace BeldeVia
{   /// <summary>
    /// 随机位移事件
    /// </summary>
    public class EventRandomPosition : EventData
    {
        /// <summary>
        /// 出场时显示特效路径
        /// </summary>
        private string mShowEffect;

        /// <summary>
        /// 随机位移类型
        /// </summary>
        public enum ERandomPositionType
        {
            /// <summary>
            /// 圆上
            /// </summary>
            ERPT_OnCircle,

            /// <summary>
            /// 圆内
            /// </summary>
            ERPT_InCircle,
        }
        /// <summary>
        /// Chosen by name in Deserialize and Serialize, so renaming a member breaks data saved
        /// under the old name.
        /// </summary>
        private ERandomPositionType mRandomType;
        /// <summary>
        /// 出现时是否面向目标
        /// </summary>
        private bool mIsFaceTarget;

        /// <summary>
        /// 随机半径
        /// </summary>
        private float mRadius;

        /// <summary>
        /// 偏移坐标
        /// </summary>
        private Vector3 mOffsetPos;


        /// <summary>
        /// 显示延迟时间
        /// </summary>
        private float mDelay;

        [EditorProperty("显示特效 ", EditorPropertyType.EEPT_GameObjectToString)]
        public string ShowEffect
        {
            get { return mShowEffect; }
            set { mShowEffect = value; }
        }

        [EditorProperty("随机类型 ", EditorPropertyType.EEPT_Enum)]
        public ERandomPositionType RandomType
        {
            get { return mRandomType; }
            set { mRandomType = value; }
        }

        [EditorProperty("出现时是否面向目标 ", EditorPropertyType.EEPT_Bool)]
        public bool IsFaceTarget
        {
            get { return mIsFaceTarget; }
            set { mIsFaceTarget = value; }
        }

        [EditorProperty("随机半径 ", EditorPropertyType.EEPT_Float)]
        public float Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }

        [EditorProperty("位移偏移量 ", EditorPropertyType.EEPT_Vector3)]
        public Vector3 OffsetPos
        {
            get { return mOffsetPos; }
            set { mOffsetPos = value; }
        }

        [EditorProperty("延迟时间 ", EditorPropertyType.EEPT_Float)]
        public float Delay
        {
            get { return mDelay; }
            set { mDelay = value; }
        }
        public EEventType EventType { get { return EEventType.EET_RandomPosition; } }

        /// <summary>
        /// A delay of zero or less runs the move in the same call. Any positive delay schedules
        /// DoFuc once through the timer manager, passing the unit along so the callback knows whom
        /// to move.
        /// </summary>
        public void Execute(Unit unit)
        {
            if (mDelay <= 0.0f)
            {
                DoFuc(unit);
            }
            else
            {
                Singleton<TimerManager>.Instance.AddTimer(mDelay, false, 0, new Timer.TimerAction(this.DoFuc), unit);
            }
        }
        /// <summary>
        /// Every key must be present in the JSON. RandomType is read as the enum member's name, so
        /// Enum.Parse throws on a name that is not one of the two members.
        /// </summary>
        public void Deserialize(JsonData jd)
        {
            mShowEffect = Helper.GetStringByJson(jd["ShowEffect"]);

            mRandomType = (ERandomPositionType)System.Enum.Parse(typeof(ERandomPositionType), Helper.GetStringByJson(jd["RandomType"]));

            mIsFaceTarget = Helper.GetBooleanByJson(jd["IsFaceTarget"]);

            mRadius = Helper.GetFloatByJson(jd["Radius"]);

            mOffsetPos = Helper.GetVector3ByJson(jd["OffsetPos"]);

            mDelay = Helper.GetFloatByJson(jd["Delay"]);
        }
        /// <summary>
        /// Writes the same keys that Deserialize reads, with the enum as its name and the floats
        /// widened to double, so a saved event loads back unchanged.
        /// </summary>
        public JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "ShowEffect", mShowEffect);

            Helper.WriterJsonValue(ref writer, "RandomType", mRandomType.ToString());

            Helper.WriterJsonValue(ref writer, "IsFaceTarget", mIsFaceTarget);

            Helper.WriterJsonValue(ref writer, "Radius", (double)mRadius);

            Helper.WriterJsonValue(ref writer, "OffsetPos", mOffsetPos);

            Helper.WriterJsonValue(ref writer, "Delay", (double)mDelay);

            return writer;
        }
        /// <summary>
        /// Called either directly by Execute or by the timer, and in both cases the unit arrives as
        /// the first parameter.
        /// </summary>
        private void DoFuc(params object[] obj)
        {
            Unit unit = obj[0] as Unit;
            switch (mRandomType)
            {
                // Example: a unit at (10,0,5) with offset (0,0,2) and radius 3 gets centre
                // (10,0,7). A direction of (0.6,0,0.8) and a drawn distance of 1.5 give
                // (10.9,0,8.2).
                case ERandomPositionType.ERPT_InCircle:
                    Vector3 centerPos = unit.Position + mOffsetPos;
                    // Only x and z are randomised, so the move stays on the unit's horizontal
                    // plane through the offset centre.
                    Vector3 dir = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f)).normalized;
                    unit.SetPosition(centerPos + dir * (UnityEngine.Random.Range(0.0f, mRadius)));
                    break;
                case ERandomPositionType.ERPT_OnCircle:
                    Vector3 centerPos2 = unit.Position + mOffsetPos;
                    Vector3 dir2 = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f)).normalized;
                    // Unlike the in-circle case, the distance is always the full radius. With the
                    // same numbers as above it lands at (11.8,0,9.4).
                    unit.SetPosition(centerPos2 + dir2 * mRadius);
                    break;
            }

            // Runs after SetPosition, so the facing direction is measured from the new position
            // rather than the old one.
            if (mIsFaceTarget && unit.Target != null)
            {
                unit.SetOrientation(unit.Target.Position - unit.Position);
            }

            // The effect is attached to the unit's own game object. It is skipped when no effect
            // path is set.
            if (string.IsNullOrEmpty(mShowEffect) == false)
            {
                Singleton<UEffectManager>.Instance.PlayEffect(mShowEffect, unit.UObject.gameObject, true, true, unit.EffectHitHandler);
            }
        }
    }
}
