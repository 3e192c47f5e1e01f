/*
 * Query part that exposes the single formula it carries.
 */
using System.Xml.Serialization;

namespace Pelvazo.Query.QueryParts
{
    public interface IFormulaContainer : IQueryPart
    {
        Formula Formula { get; }
    }
}
