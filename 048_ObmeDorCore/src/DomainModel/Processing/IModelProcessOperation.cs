/*
 * Start returns an IDisposable, so callers can scope the operation with a using block.
 */
using System;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IModelProcessOperation
    {
        IDisposable Start();
    }
}
