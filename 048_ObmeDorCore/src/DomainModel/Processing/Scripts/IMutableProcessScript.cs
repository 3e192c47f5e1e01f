/*
 * Declares a process script whose name, type, explicit pipeline dependencies, script dependencies
 * and flags can be changed in place, while its id can only be read.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public interface IMutableProcessScript : IDomainObject, IHasDomainId
    {
        string Name { get; set; }
        IProcessScriptSqlStatement Statement { get; }
        ProcessScriptId ProcessScriptId { get; }
        /// <summary>
        /// The only way this interface offers to change ProcessScriptId.
        /// </summary>
        void RegenerateId();
        ScriptType ScriptType { get; set; }
        IReadOnlyList<IProcessScriptPipelineReference> ExplicitPipelineDependencies { get; set; }
        bool DependsOnAllPipelines { get; set; }
        IReadOnlyList<IMutableProcessScriptReference> ScriptDependencies { get; set; }
        bool IsEnabled { get; set; }
        bool ShowInLog { get; set; }
    }
}
