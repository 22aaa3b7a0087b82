/*
 * Extends the trigger property with one detection radius. The radius is read and written after the
 * base fields, in the same JSON object.
 */
using UnityEngine;
using LitJson;

namespace BeldeVia
{
    public class TuPoTargetPointProperty : TriggerProperty
    {
        #region Public Property

        /// <summary>
        /// TuPoTargetPoint searches within this radius around the spawn position on each update.
        /// </summary>
        [EditorProperty("检测半径 :", EditorPropertyType.EEPT_Float)]
        public float TriggerRadius
        {
            set { mTriggerRadius = value; }
            get { return mTriggerRadius; }
        }
        #endregion

        #region Public Method
        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            mTriggerRadius = Helper.GetFloatByJson(jd["TriggerRadius"]);

        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            // Widened to double for writing; GetFloatByJson reads it back.
            Helper.WriterJsonValue(ref writer, "TriggerRadius", (double)mTriggerRadius);
            return writer;
        }
        #endregion

        private float mTriggerRadius;
    }
}
