/*
 * Wraps a resource looked up by id; the result is marked CanBeNull and may be null.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionImportResourceFactory
    {
        [CanBeNull]
        ISolutionImportResourceWrapper Create(Guid resourceId);
    }
}
