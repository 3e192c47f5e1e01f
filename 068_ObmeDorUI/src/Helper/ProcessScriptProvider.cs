/*
 * Builds a mutable process-script reference from a domain object id. It searches the model's
 * process-script sub-resource properties for a match. If one is found, the reference is backed by
 * those persisted properties. If not, it is backed by a state holding the id and the caller's
 * fallback name. Either way, the result wraps the repository-backed reference together with the
 * hydrater and the two reference factories.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper;

public interface IProcessScriptProvider
{
    IMutableProcessScriptReference FindProcessScriptById(DomainObjectId id, string fallbackName);
}

/// <summary>
/// Autofac creates a new instance for each dependency that resolves this service.
/// </summary>
[InstancePerDependency]
public class ProcessScriptProvider : IProcessScriptProvider
{
    private IRepository _repository;
    private IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
    private IProcessScriptHydrater _processScriptHydrater;
    private IPipelineReferenceFactory _pipelineReferenceFactory;
    private IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;

    public ProcessScriptProvider(IRepository repository, IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, IProcessScriptHydrater processScriptHydrater,
        IPipelineReferenceFactory pipelineReferenceFactory, IMutableProcessScriptReferenceFactory processScriptReferenceFactory)
    {
        _repository = repository;
        _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
        _processScriptHydrater = processScriptHydrater;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _processScriptReferenceFactory = processScriptReferenceFactory;
    }

    public IMutableProcessScriptReference FindProcessScriptById(DomainObjectId id, string fallbackName)
    {
        var modelSubResourceProperties = GetProcessScriptResourcePropertyById(_modelSubResourcePropertiesProvider, id);
        var mutableProcessScriptReferenceState = new MutableProcessScriptReferenceState(id, Guid.Empty, fallbackName);
        // A null result means no process script with that id exists in the model. The fallback
        // name then gives the reference something to show.
        return new ProcessScriptReference<ProcessScriptResource>(modelSubResourceProperties is null
                                                                     ? new PersistedProcessScriptReference<ProcessScriptResource>(_repository, mutableProcessScriptReferenceState)
                                                                     : new PersistedProcessScriptReference<ProcessScriptResource>(_repository, modelSubResourceProperties),
                                                                 _processScriptHydrater, _processScriptReferenceFactory, _pipelineReferenceFactory);
    }

    private static ResourceProperties GetProcessScriptResourcePropertyById(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, Guid id)
    {
        // Returns the first match, or null when none matches. If ids repeat, only the first is
        // used.
        return modelSubResourcePropertiesProvider.ProcessScripts.FirstOrDefault(p => p.GetDomainObjectId() == id);
    }
}
