/*
 * Maps a process script's mutable domain state to SProcessScript and back, field by field, and
 * hands the statement, the script type and each dependency entry to injected sub-converters. The
 * ID goes out as its raw Value and comes back wrapped in a new DomainObjectId. Both dependency
 * lists are rebuilt element by element into new lists, so the two models never share a collection.
 */
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
  public class MutableProcessScriptConverter : ReferenceTypeConverter<IMutableProcessScriptState, SProcessScript>, IMutableProcessScriptConverter
  {
    private IProcessScriptSqlStatementConverter _sqlStatementConverter;
    private IScriptTypeConverter _scriptTypeConverter;
    private IProcessScriptPipelineReferenceConverter _processScriptPipelineReferenceConverter;
    private IPersistedProcessScriptReferenceConverter _persistedProcessScriptReferenceConverter;

    public MutableProcessScriptConverter(IProcessScriptSqlStatementConverter sqlStatementConverter, 
      IScriptTypeConverter scriptTypeConverter, 
      IProcessScriptPipelineReferenceConverter processScriptPipelineReferenceConverter, 
      IPersistedProcessScriptReferenceConverter persistedProcessScriptReferenceConverter)
    {
      _sqlStatementConverter = sqlStatementConverter;
      _scriptTypeConverter = scriptTypeConverter;
      _processScriptPipelineReferenceConverter = processScriptPipelineReferenceConverter;
      _persistedProcessScriptReferenceConverter = persistedProcessScriptReferenceConverter;
    }

    /// <summary>
    /// Both dependency collections are dereferenced directly, so a null collection makes Select
    /// throw ArgumentNullException, while empty collections give empty lists. The domain ScriptType
    /// is stored under the ExecutionPhase name.
    /// </summary>
    protected override SProcessScript ToSerializationModelWhenNotNull(IMutableProcessScriptState domainModel)
    {
      return new SProcessScript
      {
        Statement = _sqlStatementConverter.ToSerializationModel(domainModel.Statement),
        Id = domainModel.Id.Value,
        ExecutionPhase = _scriptTypeConverter.ToSerializationModel(domainModel.ScriptType),
        IsEnabled = domainModel.IsEnabled,
        ShowInLog = domainModel.ShowInLog,
        ExplicitPipelineDependencies = domainModel.ExplicitPipelineDependencies.Select(d => _processScriptPipelineReferenceConverter.ToSerializationModel(d)).ToList(),
        ProcessScriptDependencies = domainModel.ScriptDependencies.Select(d => _persistedProcessScriptReferenceConverter.ToSerializationModel(d)).ToList(),
        DependsOnAllPipelines = domainModel.DependsOnAllPipelines
      };
    }

    /// <summary>
    /// Arguments are positional and must follow the MutableProcessScriptState constructor's
    /// parameter order: ID, script type, statement, the three flags ending with
    /// DependsOnAllPipelines, then explicit pipeline dependencies and script dependencies. Swapping
    /// two bool flags would still compile but would silently exchange their values.
    /// </summary>
    protected override IMutableProcessScriptState ToDomainModelWhenNotNull(SProcessScript serializationModel)
    {
      return new MutableProcessScriptState(
        new DomainObjectId(serializationModel.Id), 
        _scriptTypeConverter.ToDomainModel(serializationModel.ExecutionPhase),
        _sqlStatementConverter.ToDomainModel(serializationModel.Statement),
        serializationModel.IsEnabled,
        serializationModel.ShowInLog,
        serializationModel.DependsOnAllPipelines,
        serializationModel.ExplicitPipelineDependencies.Select(d => _processScriptPipelineReferenceConverter.ToDomainModel(d)).ToList(),
        serializationModel.ProcessScriptDependencies.Select(d => _persistedProcessScriptReferenceConverter.ToDomainModel(d)).ToList());
    }
  }
}
