/*
 * Typed Guid identifier; New() wraps a fresh random Guid, and ICancellationProxy.Cancel takes this
 * type.
 */
using System;
using Pelvazo.Primitives;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class CancellationTokenId : TypedGuid
    {
        public static CancellationTokenId New() => new CancellationTokenId(Guid.NewGuid());
        
        public CancellationTokenId(Guid value) : base(value)
        {
        }
    }
}
