/*
 * Gives axis identifiers their own type by passing a Guid to the TypedGuid base constructor.
 */
using System;

using Pelvazo.Primitives;

namespace GarmeFen.Resources.CellSets.SerializationModel;

public class AxisId : TypedGuid
{
  public AxisId(Guid value) : base(value) { }
}
