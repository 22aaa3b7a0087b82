namespace BeldeVia
{
    // the floating battle texts (damage numbers), kept in a pool
    public class HUDTextManager : Singleton<HUDTextManager>
    {
        public void LoadHUDText(int num)
        {
            Singleton<ObjectPoolManager>.Instance.GetPool("HUDText", num);
        }
    }
}
