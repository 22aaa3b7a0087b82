/*
 * Row class for AD data: price, SDK id, gold amount, a gift bag and lists of items, roles and
 * weapons.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class AD
    {
        public uint Gold;
        public List<ItemInitialInfo> Items;
        public string Name;
        public uint Price;
        public List<string> Roles;
        public string SDKId;
        public ToGiftBag ToGiftBag;
        public List<string> Weapons;
    }
}
