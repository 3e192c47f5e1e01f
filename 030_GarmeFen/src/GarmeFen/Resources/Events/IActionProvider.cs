/*
 * Exposes a collection of IAction instances as a read-only enumerable.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events
{
    public interface IActionProvider
    {
        IEnumerable<IAction> Actions { get; }
    }
}
