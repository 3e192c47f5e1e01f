/*
 * Lists known web farm node names and offers an observable stream of node name lists.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers
{
    public interface IWebFarmNodesProvider
    {
        IEnumerable<string> KnownNodes { get; }

        IObservable<IEnumerable<string>> Observe();
    }
}
