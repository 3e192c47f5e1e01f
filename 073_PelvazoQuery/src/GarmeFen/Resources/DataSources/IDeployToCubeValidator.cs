/*
 * Returns the errors that stop an OLAP resource being deployed, and duplicate unique-name errors
 * checked against a name-to-resource dictionary.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.DataSources
{
    public interface IDeployToCubeValidator
    {
        IReadOnlyList<string> GetNonDeployableErrors(Pelvazo.Query.OlapResource olapResource);
        IEnumerable<string> GetDuplicateUniqueNameError(Pelvazo.Query.OlapResource resource, Dictionary<string, Pelvazo.Query.OlapResource> uniqueNames);
    }
}
