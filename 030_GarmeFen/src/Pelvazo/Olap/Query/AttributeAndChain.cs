/*
 * Pairs an attribute name with a relationship chain; Index looks the attribute up in that chain
 * again on every read.
 */
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Query
{
    public class AttributeAndChain
    {
        public string Attribute { get; set; }
        public AttributeRelationshipChain Chain { get; set; }
        public bool UserHierarchySourced { get; set; }
        public int Index => Chain.IndexOf(Attribute);
    }
}
