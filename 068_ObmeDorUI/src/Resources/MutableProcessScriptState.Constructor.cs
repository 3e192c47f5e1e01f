namespace ObmeDor.UI.Resources
{
    using System.Collections.Generic;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing.Scripts;

    /// <summary>
    /// The full constructor of <see cref="MutableProcessScriptState"/>, which no file held (its parameterless
    /// constructor and MutableProcessScriptConverter call it with these eight values, in this order).
    /// </summary>
    public partial class MutableProcessScriptState
    {
        public MutableProcessScriptState(
            DomainObjectId id,
            ScriptType scriptType,
            IProcessScriptSqlStatementState statement,
            bool isEnabled,
            bool showInLog,
            bool dependsOnAllPipelines,
            IReadOnlyList<IProcessScriptPipelineReferenceState> explicitPipelineDependencies,
            IReadOnlyList<IMutableProcessScriptReferenceState> scriptDependencies)
        {
            Id = id;
            ScriptType = scriptType;
            Statement = statement;
            IsEnabled = isEnabled;
            ShowInLog = showInLog;
            DependsOnAllPipelines = dependsOnAllPipelines;
            ExplicitPipelineDependencies = explicitPipelineDependencies;
            ScriptDependencies = scriptDependencies;
        }
    }
}
