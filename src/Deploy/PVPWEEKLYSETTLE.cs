/*
 * Down and Up are ints; Awards is a MaterialItem list.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class PVPWEEKLYSETTLE
    {
        public List<MaterialItem> Awards;
        public int Down;
        public int Up;
    }
}
