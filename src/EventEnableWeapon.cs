using UnityEngine;
using System;

namespace BeldeVia
{
	/// <summary>
	/// Event that turns a unit's equipped weapon on or off, either by binding and unbinding the
	/// whole weapon or by showing and hiding one named child object, optionally after a timer
	/// delay.
	/// </summary>
	public class EventEnableWeapon : EventData 
	{
        private bool mActonChild;

        [EditorProperty("作用于子节点", EditorPropertyType.EEPT_Bool)]
        public bool ActonChile
        {
            get
            {
                return mActonChild;
            }
            set
            {
                mActonChild = value;
            }
        }
        /// <summary>
        /// Only read when the child mode is on; it is looked up under the weapon's UObject through
        /// Helper.Find.
        /// </summary>
        private string mChildName;

        [EditorProperty("子节点", EditorPropertyType.EEPT_String)]
        public string ChildName
        {
            get
            {
                return mChildName;
            }
            set
            {
                mChildName = value;
            }
        }
        /// <summary>
        /// Defaults to true, so a newly created event enables unless the data says otherwise.
        /// </summary>
        private bool mIsEnable=true;
        [EditorProperty("Enbale", EditorPropertyType.EEPT_Bool)]
        public bool IsEnable
        {
            get
            {
                return mIsEnable;
            }
            set
            {
                mIsEnable = value;
            }
        }
        private bool mIsDelay;

        [EditorProperty("是否延迟生效", EditorPropertyType.EEPT_Bool)]
        public bool IsDelay
        {
            get
            {
                return mIsDelay;
            }
            set
            {
                mIsDelay = value;
            }
        }
        /// <summary>
        /// Only used when IsDelay is true, as the first argument to TimerManager.AddTimer.
        /// </summary>
        private float mDelayTime;

        [EditorProperty("延迟时间", EditorPropertyType.EEPT_Float)]
        public float DelayTime
        {
            get
            {
                return mDelayTime;
            }
            set
            {
                mDelayTime = value;
            }
        }
		public EEventType EventType
		{
			get{ return EEventType.EET_EnableWeapon ;}
		}
        /// <summary>
        /// Returns without doing anything if there is no unit or the unit has no equipped weapon;
        /// otherwise it runs TimeHandle now or schedules it.
        /// </summary>
        public void Execute(BeldeVia.Unit unit)
        {
            if (unit == null)
            {
                return;
            }
            if (unit.EquipWeapon == null)
            {
                return;
            }

            if (mIsDelay)
            {
                // The unit is handed to the timer as its argument, which is how TimeHandle
                // receives it in param[0].
                Singleton<TimerManager>.Instance.AddTimer(mDelayTime, false, 0, TimeHandle, unit);
            }
            else
            {
                TimeHandle(unit);
            }
        }
		public void Deserialize(LitJson.JsonData jd)
		{
            // Key names must match those written by Serialize, including the spelling
            // "ActonChile", or saved event data will no longer load.
            mIsEnable=System.Convert.ToBoolean(Helper.GetJsonString(jd["IsEnable"]));
            mActonChild = System.Convert.ToBoolean(Helper.GetJsonString(jd["ActonChile"]));
            mChildName = System.Convert.ToString(jd["ChildName"]);
            mIsDelay = System.Convert.ToBoolean(Helper.GetJsonString(jd["IsDelay"]));
            mDelayTime = System.Convert.ToSingle(Helper.GetJsonString(jd["DelayTime"]));
		}

		public LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
		{
            Helper.WriterJsonValue(ref writer, "IsEnable", mIsEnable);
            Helper.WriterJsonValue(ref writer, "ActonChile", mActonChild);
            Helper.WriterJsonValue(ref writer, "ChildName", mChildName);
            Helper.WriterJsonValue(ref writer, "IsDelay", mIsDelay);
            // The delay is written as a double and converted back to float by Convert.ToSingle in
            // Deserialize.
            Helper.WriterJsonValue(ref writer, "DelayTime", (double)mDelayTime);

			return writer;
		}

        void TimeHandle(params object[] param)
        {
            // param[0] is the unit from Execute, whether passed directly or through the timer.
            Unit unit = param[0] as Unit;

            // In child mode the weapon's binding is left alone and only the named child's active
            // state changes.
            if (mActonChild)
            {
                Transform child = Helper.Find(unit.EquipWeapon.UObject, mChildName, true);
                // If no child with that name is found, nothing happens.
                if (child != null)
                {
                    if (mIsEnable)
                    {
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // In weapon mode IsEnable picks Bind or UnBind on the equipped weapon.
                if (mIsEnable)
                {
                    unit.EquipWeapon.Bind();
                }
                else
                {
                    unit.EquipWeapon.UnBind();
                }
            }
        }
	}
}
