/*
 * Exposes a process script resource for editing from TypeScript. The constructor hydrates the
 * resource data into a mutable process script using the reference factories. The scalar properties
 * read and write that script directly. The statement and collection properties wrap its current
 * contents in new view models on every access.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Models.ProcessScript;

[UsedInTypeScript]
public class ProcessScriptViewModel : ResourceViewModel<ProcessScriptResource>
{
    private readonly IMutableProcessScript _processScript;
    
    public ProcessScriptViewModel(ProcessScriptResource processScriptResource, IProcessScriptHydrater hydrater, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IPipelineReferenceFactory pipelineReferenceFactory) 
        : base(processScriptResource)
    {
        _processScript = hydrater.Hydrate(processScriptResource.Data, processScriptReferenceFactory, pipelineReferenceFactory);
    }
    
    /// <summary>
    /// The setter writes both the resource name and the script name, which keeps the two in step.
    /// </summary>
    public override string Name {
        get => base.Name;
        set
        {
            base.Name = value;
            _processScript.Name = value;
        }
    }

    public Guid Id => _processScript.ProcessScriptId;
    
    public ScriptType ScriptType {
        get => _processScript.ScriptType;
        set => _processScript.ScriptType = value;
    }

    public bool IsEnabled {
        get => _processScript.IsEnabled;
        set => _processScript.IsEnabled = value;
    }

    public bool ShowInLog {
        get => _processScript.ShowInLog;
        set => _processScript.ShowInLog = value;
    }

    /// <summary>
    /// A new wrapper is created on each read, and the lasting state stays in the script's
    /// statement.
    /// </summary>
    public ProcessScriptSqlStatementViewModel SqlStatement => new(_processScript.Statement);

    public IEnumerable<ProcessScriptPipelineReferenceViewModel> ExplicitPipelineDependencies => _processScript.ExplicitPipelineDependencies.Select(p => new ProcessScriptPipelineReferenceViewModel(p));
    
    /// <summary>
    /// This is read-only here because the view model has no setter for it.
    /// </summary>
    public bool DependsOnAllPipelines => _processScript.DependsOnAllPipelines;

    public IEnumerable<ProcessScriptReferenceViewModel> ProcessScriptDependencies => _processScript.ScriptDependencies.Select(s => new ProcessScriptReferenceViewModel(s));
}
