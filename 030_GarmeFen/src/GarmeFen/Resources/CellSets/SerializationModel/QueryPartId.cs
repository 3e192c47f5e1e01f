/*
 * Wraps a Guid as a distinct identifier type for query parts.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel;

using System;
using Pelvazo.Primitives;

public class QueryPartId : TypedGuid {
    public QueryPartId ( Guid id ) : base(id) { }
}
