/*
 * Declares exposing the collected cube messages as a read-only list.
 */
using ObmeDor.Core.DomainModel.Processing.Loader;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public interface ICubeMessageProvider
    {
        IReadOnlyList<CubeMessage> Messages { get; }
    }
}
