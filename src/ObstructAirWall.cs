/*
 * Trigger holding a wall object whose active state it toggles: Open activates it, Close
 * deactivates it, and with no wall both do nothing.
 */
using UnityEngine;

namespace BeldeVia
{
    // a wall of the scene that blocks a passage while it is open
    public class ObstructAirWall : SpawnerTrigger
    {
        private GameObject mWall;

        public ObstructAirWall(GameObject wall = null)
        {
            mWall = wall;
        }

        public override void InitTrigger(SpawnTriggerProperty property)
        {
            base.InitTrigger(property);
            ObstructAirWallProperty prop = property.Property as ObstructAirWallProperty;
            // A wall given to the constructor wins; otherwise it is found by name, and
            // GameObject.Find only sees active objects, so a wall inactive at this point leaves
            // mWall null.
            if (mWall == null && prop != null && !string.IsNullOrEmpty(prop.AirWallID))
                mWall = GameObject.Find(prop.AirWallID);
        }

        public void Open()
        {
            if (mWall != null)
                mWall.SetActive(true);
        }

        public void Close()
        {
            if (mWall != null)
                mWall.SetActive(false);
        }
    }
}
