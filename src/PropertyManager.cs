/*
 * Gives one place to read unit property rows and action tables. The three property getters index
 * the shared DataContainer for each row type by string ID, so an unknown ID behaves as that
 * container's indexer does. Actions sit in a two-level table, group first and then name. Nothing
 * in this class adds to that table, so it is filled only through the ActionHash getter.
 */
using System.Collections.Generic;
using BeldeVia.Common;

namespace BeldeVia
{
    // Unit properties come from GameData/PlayerProperty, WeaponProperty and MonsterProperty (rows keyed by "ID").
    public class PropertyManager : Singleton<PropertyManager>
    {
        private Dictionary<string, Dictionary<string, Action>> mActionHash = new Dictionary<string, Dictionary<string, Action>>();

        public Dictionary<string, Dictionary<string, Action>> ActionHash
        {
            get { return mActionHash; }
        }

        public PlayerProperty GetPlayerProperty(string id)
        {
            return DataContainer<string, PlayerProperty>.Instance[id];
        }

        public WeaponProperty GetWeaponProperty(string id)
        {
            return DataContainer<string, WeaponProperty>.Instance[id];
        }

        public MonsterProperty GetMonsterProperty(string id)
        {
            return DataContainer<string, MonsterProperty>.Instance[id];
        }

        /// <summary>
        /// Returns null instead of failing when either the group or the name is missing. On a miss,
        /// TryGetValue leaves action at null.
        /// </summary>
        public Action GetActionNoLog(string group, string name)
        {
            Dictionary<string, Action> actions;
            Action action = null;
            if (mActionHash.TryGetValue(group, out actions))
                actions.TryGetValue(name, out action);
            return action;
        }
    }
}
