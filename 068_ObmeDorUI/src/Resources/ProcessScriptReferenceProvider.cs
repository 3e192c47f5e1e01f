/*
 * Collects the resource pointers that a process-script state depends on: the pipeline of each
 * token in its statement, then the pipeline of each explicit dependency, then the script
 * dependencies themselves. Nothing removes duplicates, so a pipeline referenced both ways appears
 * twice.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources
{
    public class ProcessScriptReferenceProvider
    {
        public IEnumerable<IResourcePointer> GetResourcePointers(IMutableProcessScriptState mutableProcessScript)
        {
            return mutableProcessScript.Statement.PipelineTokens.Concat(mutableProcessScript.ExplicitPipelineDependencies)
                                       .Select(r => r.Pipeline)
                                       .AsEnumerable<IResourcePointer>()
                                       .Concat(mutableProcessScript.ScriptDependencies);
        }
    }
}
