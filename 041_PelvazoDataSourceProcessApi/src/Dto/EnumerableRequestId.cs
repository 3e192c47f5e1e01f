/*
 * Typed Guid naming one prepared read; PrepareGetData returns it, GetBatchOfRows and FinishGetData
 * take it.
 */
using System;
using Pelvazo.Primitives;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class EnumerableRequestId : TypedGuid
    {
        public static EnumerableRequestId New() => new EnumerableRequestId(Guid.NewGuid());
        
        public EnumerableRequestId(Guid value) : base(value)
        {
        }
    }
}
