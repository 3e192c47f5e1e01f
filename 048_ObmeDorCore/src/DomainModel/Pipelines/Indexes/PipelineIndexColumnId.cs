/*
 * Typed GUID id for an index column; New returns a fresh random GUID on every call.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public class PipelineIndexColumnId : TypedGuid
{
    public PipelineIndexColumnId(Guid value) : base(value)
    {
    }

    public static PipelineIndexColumnId New()
    {
        return new PipelineIndexColumnId(Guid.NewGuid());
    }
}
