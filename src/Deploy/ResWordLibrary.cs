namespace BeldeVia.Deploy
{
    /// <summary>
    /// Holds a single string, NameEN, and no behavior.
    /// </summary>
    public class ResWordLibrary
    {
        public string NameEN;
    }
}
