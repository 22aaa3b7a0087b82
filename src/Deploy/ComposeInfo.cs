/*
 * Data class in the Deploy namespace that has no members.
 */
namespace BeldeVia.Deploy
{
    public class ComposeInfo
    {
    }
}
