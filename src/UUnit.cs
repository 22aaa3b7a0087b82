using UnityEngine;

namespace BeldeVia
{
    // links a unit's GameObject back to its Unit
    public class UUnit : MonoBehaviour
    {
        public Unit Owner;
    }
}
