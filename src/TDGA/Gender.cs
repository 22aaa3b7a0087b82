/*
 * Gender values implicitly numbered 0 (UNKNOW), 1 (MALE) and 2 (FEMALE).
 */
using UnityEngine;
using LitJson;

namespace TDGA
{
   public enum Gender
    {
        UNKNOW,
        MALE,
        FEMALE,
    }
}
