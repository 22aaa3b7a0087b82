/*
 * Sorts a list in place by named properties read through reflection and compared as doubles. Each
 * rule compares the two items and is negated for ":great", and the first nonzero rule decides.
 * Items that tie on every rule keep their order from before the sort.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BeldeVia
{
    // Sorts bag lists by rules "field" (ascending) or "field:great" (descending), first rule first
    public static class BagCompare
    {
        public static void Sort<T>(List<T> list, params string[] rules)
        {
            // Null lists and lists with one item are left as they are.
            if (list == null || list.Count < 2)
            {
                return;
            }
            // A copy made before sorting gives each item's original index for breaking ties, since
            // List.Sort alone does not keep that order.
            List<T> original = new List<T>(list);
            list.Sort((a, b) =>
            {
                foreach (string rule in rules)
                {
                    string[] parts = rule.Split(':');
                    int c = Value(a, parts[0]).CompareTo(Value(b, parts[0]));
                    if (parts.Length > 1 && parts[1] == "great")
                    {
                        c = -c;
                    }
                    if (c != 0)
                    {
                        return c;
                    }
                }
                // IndexOf returns the first equal item, so duplicates that are equal get the same
                // index and tie.
                return original.IndexOf(a).CompareTo(original.IndexOf(b));
            });
        }

        private static double Value(object item, string field)
        {
            if (item == null)
            {
                return 0;
            }
            // For an IBagItem, quality is read through the interface rather than by reflection.
            if (field == "quality" && item is IBagItem)
            {
                return Convert.ToDouble(((IBagItem)item).Quality);
            }
            // Property names match without regard to case, so the rule "level:great" reads a Level
            // property.
            PropertyInfo p = item.GetType().GetProperty(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (p == null)
            {
                // Null items, missing properties, null values and strings that don't parse all
                // count as 0, so they sort together with zeros.
                return 0;
            }
            object v = p.GetValue(item, null);
            double d;
            if (v is string)
            {
                return double.TryParse((string)v, out d) ? d : 0;
            }
            return v is IConvertible ? Convert.ToDouble(v) : 0;
        }
    }
}
