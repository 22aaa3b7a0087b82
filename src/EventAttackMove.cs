/*
 * Moves a unit toward its target along the ground for a set duration, plays an effect at a named
 * attachment point, and schedules a callback that stops the movement. The same duration sets the
 * speed, the timer delay and the effect lifetime. The duration and effect names are read from and
 * written to JSON under matching keys.
 */
using LitJson;
using UnityEngine;

namespace BeldeVia {
	public sealed class EventAttackMove : EventData {
		private float mMoveTotalTime;

		private string mEffect;
		private string mEffectDummy;

		public EventAttackMove() {}

		[EditorProperty("移动的总时长", EditorPropertyType.EEPT_Float)]
		public float MoveTotalTime {
			get { return this.mMoveTotalTime; }
			set { this.mMoveTotalTime = value; }
		}

		[EditorProperty("移动时特效", EditorPropertyType.EEPT_GameObjectToString)]
		public string Effect {
			get { return this.mEffect; }
			set { this.mEffect = value; }
		}
		
		[EditorProperty("特效挂载点", EditorPropertyType.EEPT_String)]
		public string EffectDummy {
			get { return this.mEffectDummy; }
			set { this.mEffectDummy = value; }
		}
		
		#region EventData
		public EEventType EventType {
			get { return EEventType.EET_AttackMove; }
		}

		public void Execute(Unit unit) {
			// Speed is distance over time: an AttackRollDist of 3 and a MoveTotalTime of 0.5 give
			// 6 units per second.
			float speed = unit.EquipWeapon.Attrib.AttackRollDist / this.mMoveTotalTime;
			Vector3 velocity = ((unit.Target.Position - unit.Position).normalized * speed);
			// Dropping the vertical part keeps the movement on the ground plane, so a target at a
			// different height gives a slower flat speed.
			Vector3 realVelocity = new Vector3(velocity.x, 0f, velocity.z);
			unit.ActionStatus.SetVelocity(realVelocity);

			// When MoveTotalTime has elapsed, CloseAttackMove receives the unit as its first
			// parameter.
			Singleton<TimerManager>.Instance.AddTimer(this.mMoveTotalTime, false, 0, CloseAttackMove, new object[]{unit});

			//加载移动时使用的特效
			Transform dummyTrans = Helper.Find(unit.UObject, this.mEffectDummy, false);
			Singleton<UEffectManager>.Instance.PlayEffect(this.mEffect, dummyTrans.gameObject, this.mMoveTotalTime, unit.EffectHitHandler);
		}

		public void Deserialize(JsonData jd) {
			this.mMoveTotalTime = Helper.GetFloatByJson(jd["MoveTotalTime"]);

			this.mEffect = Helper.GetStringByJson(jd["Effect"]);
			this.mEffectDummy = Helper.GetStringByJson(jd["EffectDummy"]);
		}
		
		public JsonWriter Serialize(JsonWriter writer) {
			Helper.WriterJsonValue(ref writer, "MoveTotalTime", (double)this.mMoveTotalTime);

			Helper.WriterJsonValue(ref writer, "Effect", this.mEffect);
			Helper.WriterJsonValue(ref writer, "EffectDummy", this.mEffectDummy);

			return writer;
		}
		#endregion

		/// <summary>
		/// Clears the attack-roll flag and zeroes the velocity that Execute set, which ends the
		/// move.
		/// </summary>
		private void CloseAttackMove(params object[] param) {
			Unit unit = (Unit)param[0];
			unit.CustomPropertyHash[CustomProperty.sAttackRoll].Value = false;
			unit.ActionStatus.SetVelocity(Vector3.zero);
		}
	}
}
