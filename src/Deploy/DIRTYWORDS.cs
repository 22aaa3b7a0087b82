/*
 * Row class that holds a single Text string per entry.
 */
namespace BeldeVia.Deploy
{
    public class DIRTYWORDS
    {
        public string Text;
    }
}
