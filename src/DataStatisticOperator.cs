/*
 * Records statistic events as space-joined text, both in a static list and in the Unity log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public static class DataStatisticOperator
    {
        /// <summary>
        /// Grows with every event; this class never clears it.
        /// </summary>
        public static readonly List<string> Events = new List<string>();

        public static void SetAccount(string account)
        {
            Record("SetAccount", account);
        }

        public static void StartMission(string missionId)
        {
            Record("StartMission", missionId);
        }

        public static void EndMission(string missionId, bool failed, string cause)
        {
            // The failed flag picks the event name, so EndMission("7", true, "boss") records
            // "FailMission 7 boss".
            Record(failed ? "FailMission" : "CompleteMission", missionId, cause);
        }

        public static void OnPurchase(string item, int number, int price)
        {
            Record("Purchase", item, number, price);
        }

        public static void OnTutorialNew(string step, string subStep)
        {
            Record("Tutorial", step, subStep);
        }

        public static void OnReward(int amount, string reason)
        {
            Record("Reward", amount, reason);
        }

        private static void Record(params object[] parts)
        {
            string e = string.Join(" ", parts);
            Events.Add(e);
            Debug.Log("Statistic " + e);
        }
    }
}
