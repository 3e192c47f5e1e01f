using System.Xml.Serialization;
using Pelvazo.Query.Serialization;
using Pelvazo.Query.Serialization.BackwardsCompatibility.Pelvazo4;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A query part that holds a formula.
    /// </summary>
    public interface IFormulaContainer : IQueryPart
    {
        Formula Formula { get; }
    }
}
