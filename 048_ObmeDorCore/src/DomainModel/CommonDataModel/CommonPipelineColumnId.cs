/*
 * Wraps a Guid as a typed identifier for common pipeline columns. New creates one from a freshly
 * generated random Guid.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.CommonDataModel
{
    /// <summary>
    /// A common pipeline column ID.
    /// </summary>
    public class CommonPipelineColumnId : TypedGuid
    {
        public CommonPipelineColumnId(Guid value) : base(value)
        {
        }

        public static CommonPipelineColumnId New()
        {
            return new CommonPipelineColumnId(Guid.NewGuid());
        }
    }
}
