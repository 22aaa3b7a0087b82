/*
 * Plain record naming a monster ID with its level and count.
 */
namespace BeldeVia
{
    public class SpawnMonsterInfo
    {
        public string ID;
        public int Level;
        public int Num;
    }
}
