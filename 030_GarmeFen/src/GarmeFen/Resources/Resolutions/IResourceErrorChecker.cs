/*
 * Builds a map from each resource reference to its error text, with an option to skip connections
 * that cannot be queried.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Resolutions
{
    public interface IResourceErrorChecker
    {
        IDictionary<IResourceReference, string> BuildErrorMap(bool skipNonQueryableConnection = false);
        bool ShowConnectionSkippedWarning { get; }
    }
}
