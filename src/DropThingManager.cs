/*
 * Turns kills and boss hits into pooled "DropGold" models that fly to the local player and pay out
 * when they arrive. AddMonsterDrop and OnMonsterHurt compute an amount and pass it to Drop, which
 * queues the model in mDrops. Update moves each model and calls Absorb when its timer ends, which
 * credits CurGold and the combat window. Destroy releases the models without paying and resets the
 * boss tally.
 */
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    // the gold (diamonds, coins in the copies) that killed monsters drop; it flies to the player and adds to the HUD count
    public class DropThingManager : Singleton<DropThingManager>
    {
        /// <summary>
        /// Flight time of each drop, in the same units as Update's fTick.
        /// </summary>
        private const float kAbsorbTime = 0.8f;

        private class DropThing
        {
            public GameObject Model;
            public int Amount;
            public float Time;
        }

        /// <summary>
        /// Drops still in flight. Absorb removes entries, so any loop that calls it walks a ToArray
        /// copy; changing the list inside a foreach would throw.
        /// </summary>
        private List<DropThing> mDrops = new List<DropThing>();
        /// <summary>
        /// Coins OnMonsterHurt has handed out, counted when each drop spawns, so coins still in
        /// flight count toward the cap.
        /// </summary>
        private int mBossCoins;

        public void AddMonsterDrop(Monster monster)
        {
            int amount = 0;
            // ELT_ZDBN and ELT_KillMonsterGetSpecialCoin pay a fixed Global amount per kill;
            // ELT_KillBossGetSpecialCoin leaves amount at 0, so Drop spawns nothing and that level
            // pays only through OnMonsterHurt.
            switch (Singleton<LevelManager>.Instance.LevelType)
            {
                case ELevelType.ELT_ZDBN: amount = (int)Global.DailyCopyOfDiamondDropQuality; break;
                case ELevelType.ELT_KillMonsterGetSpecialCoin: amount = (int)Global.DailyCopyOfKillMonsterGetSpecialCoinDropQuality; break;
                case ELevelType.ELT_KillBossGetSpecialCoin: break;
                default:
                    // Other levels add both sources into one drop. Example: matching drops of 5
                    // and 3 plus a Gold cell of 10 give an amount of 18 and a single model.
                    foreach (DropMsg drop in Helper.GetDropItems(monster.Entity.Drops))
                    {
                        ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance[drop.DropID];
                        if (item != null && item.TypeValue == 6 && item.SubTypeValue == 0)
                            amount += (int)drop.Number;
                    }
                    List<ItemMapCell> cells = Singleton<DropItemManager>.Instance.GetDropItem(monster.ResID, (int)monster.Entity.CurrentLevel);
                    if (cells != null)
                    {
                        foreach (ItemMapCell cell in cells)
                        {
                            if (cell.type == DataType.Gold)
                                amount += (int)cell.number;
                        }
                    }
                    break;
            }
            Drop(monster.Position, amount);
        }

        // the kill-boss copy pays coins for every hit on the boss, up to the copy's total
        public void OnMonsterHurt(Monster monster)
        {
            if (Singleton<LevelManager>.Instance.LevelType != ELevelType.ELT_KillBossGetSpecialCoin || monster.Entity.IsBoss != 1)
                return;
            // Caps each hit at what is left of the total. Example: 30 per hit, a total of 100 and
            // 90 already paid give 10; the next hit gives 0, and Drop skips it.
            int coins = Mathf.Min(Global.DailyCopyOfKillBossPerAtkGenarateCoin, Global.DailyCopyOfKillBossGetSpecialCoinDropQuality - mBossCoins);
            // If the tally already exceeds the total, coins is negative; Max keeps the tally from
            // falling, and Drop ignores the amount.
            mBossCoins += Mathf.Max(0, coins);
            Drop(monster.Position, coins);
        }

        private void Drop(Vector3 pos, int amount)
        {
            // Covers capped boss hits and the kill-boss kill path, so neither creates a model.
            if (amount <= 0)
                return;
            DropThing thing = new DropThing();
            thing.Amount = amount;
            thing.Time = kAbsorbTime;
            thing.Model = Singleton<ObjectPoolManager>.Instance.GetPool("DropGold").Spawn(pos, Quaternion.identity);
            mDrops.Add(thing);
        }

        public void Update(float fTick)
        {
            foreach (DropThing thing in mDrops.ToArray())
            {
                thing.Time -= fTick;
                // Read on each pass; a missing player freezes the model but not its timer.
                LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
                // The factor is fTick over the time left, so each tick covers that share of the
                // remaining distance; once less than a tick remains, Max makes it 1 and the model
                // lands. Example: 0.7 left after a 0.1 tick gives about 0.14.
                if (player != null && thing.Model != null)
                    thing.Model.transform.position = Vector3.Lerp(thing.Model.transform.position, player.Position, Mathf.Clamp01(fTick / Mathf.Max(thing.Time, fTick)));
                if (thing.Time <= 0f)
                    Absorb(thing);
            }
        }

        private void Absorb(DropThing thing)
        {
            mDrops.Remove(thing);
            if (thing.Model != null)
                Singleton<ObjectPoolManager>.Instance.GetPool("DropGold").Unspawn(thing.Model);
            // With no local player, CurGold gets nothing, but the combat window still counts the
            // amount.
            LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
            if (player != null)
                player.Attrib.CurGold += thing.Amount;
            if (WndCombat.Exist)
                WndCombat.Instance.AddDropGold(thing.Amount);
        }

        // pulls in every drop still on the ground; true when there were some
        public bool AbsorbedDropThings()
        {
            // Counted before the loop, which empties the list.
            bool any = mDrops.Count > 0;
            foreach (DropThing thing in mDrops.ToArray())
                Absorb(thing);
            return any;
        }

        public void Destroy()
        {
            // Models go back to the pool, but their amounts are never credited; a plain foreach
            // works because nothing here removes entries.
            foreach (DropThing thing in mDrops)
            {
                if (thing.Model != null)
                    Singleton<ObjectPoolManager>.Instance.GetPool("DropGold").Unspawn(thing.Model);
            }
            mDrops.Clear();
            // Without this, the next kill-boss run would start from the old tally and reach its
            // cap early.
            mBossCoins = 0;
        }
    }
}
