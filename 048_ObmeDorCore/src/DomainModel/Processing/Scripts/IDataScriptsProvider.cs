/*
 * Declares resolving mutable script references into a read-only list of data scripts.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public interface IDataScriptsProvider
    {
        IReadOnlyList<IDataScript> DataScripts(IReadOnlyList<IMutableProcessScriptReference> scriptReferences);
    }
}
