/*
 * Holds the hit effects and sounds of an attack for normal, blocked and critical hits, each with
 * two lists of random alternatives, plus the entity type and the entity and emit properties.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class ActionAttackInfo
    {
        public string HitEffect;
        public string HitBlockEffect;
        public string HitCriticalEffect;
        /// <summary>
        /// The lists start empty rather than null, so they can be iterated without a null check.
        /// </summary>
        public List<string> RandomHitEffectListOne = new List<string>();
        public List<string> RandomHitEffectListTwo = new List<string>();
        public string HitSound;
        public string HitBlockSound;
        public string HitCriticalSound;
        public List<string> RandomHitSoundListOne = new List<string>();
        public List<string> RandomHitSoundListTwo = new List<string>();
        public EEntityType EntityType;
        public EntityProperty EntityProperty = new EntityProperty();
        public EmitProperty EmitProperty = new EmitProperty();
    }
}
