/*
 * Whether child nodes are compared one by one or as a group.
 */
namespace Pelvazo.Web.Core.Models.Summaries 
{
    public enum CompareChildren
    {
        Individually,
        AsGroup
    }
}
