/*
 * Resolves pipeline domain ids into reference states or full pipeline references, using the
 * model's pipeline resource properties as the lookup table. An id with no matching resource still
 * yields a result that carries the id, an empty resource id and no name, so callers always get an
 * object back. Full references wrap a repository-backed persisted reference together with the
 * hydrater and reference factories this class holds.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Autofac builds a new instance for each dependency that asks for one.
/// </summary>
[InstancePerDependency]
public class PipelineProvider : IPipelineProvider
{
	private IRepository repository;
	private IPipelineHydrater pipelineHydrater;
	private IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider;
	private IPipelineReferenceFactory pipelineReferenceFactory;
	private IDataSourceReferenceFactory dataSourceReferenceFactory;
	private IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
	private ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
	private IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

	public PipelineProvider(
		IRepository repository,
		IPipelineHydrater pipelineHydrater,
		IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
		IPipelineReferenceFactory pipelineReferenceFactory,
		IDataSourceReferenceFactory dataSourceReferenceFactory,
		IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
		ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
		IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
	{
		this.repository = repository;
		this.pipelineHydrater = pipelineHydrater;
		this.modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
		this.pipelineReferenceFactory = pipelineReferenceFactory;
		this.dataSourceReferenceFactory = dataSourceReferenceFactory;
		this.processScriptReferenceFactory = processScriptReferenceFactory;
		this.templateReferenceHydrater = templateReferenceHydrater;
		this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
	}

	/// <summary>
	/// A found pipeline gives its domain id, resource id and default-culture name. Otherwise the
	/// requested id is kept, with Guid.Empty as the resource id and a null name.
	/// </summary>
	public IPipelineReferenceState FindPipelineStateById(DomainObjectId id)
	{
		var propertyId = (Guid) id;
		var pipelineProperty = GetPipelineResourcePropertyById(propertyId);

		if (pipelineProperty is not null)
		{
			return new PipelineReferenceState(
				pipelineProperty.GetDomainObjectId(),
				pipelineProperty.Id,
				pipelineProperty.Name.DefaultCultureValue
				);
		}
		else
		{
			return new PipelineReferenceState(
				id,
				Guid.Empty,
				null
			);
		}
	}

	public IPipelineReference FindPipelineById(DomainObjectId id)
	{
		var propertyId = (Guid) id;
		var pipelineProperty = GetPipelineResourcePropertyById(propertyId);

		// Both branches build the same persisted reference type and differ only in where the state
		// comes from: the found resource properties, or a state built from the bare id with
		// Guid.Empty.
		var pipelineReference = pipelineProperty is null
			? new PersistedPipelineReference<PipelineResource>(
				repository, 
				new PipelineReferenceState(id, Guid.Empty, null)) 
			: new PersistedPipelineReference<PipelineResource>(repository, pipelineProperty);

		return new PipelineReference<PipelineResource>(
								pipelineReference,
								pipelineHydrater,
								pipelineReferenceFactory,
								dataSourceReferenceFactory,
								processScriptReferenceFactory,
								templateReferenceHydrater,
								optimizeForWarehouseReportingProvider
								);
	}

	/// <summary>
	/// Each call searches all pipeline properties one by one and returns null when no domain id
	/// matches.
	/// </summary>
	private ResourceProperties? GetPipelineResourcePropertyById(Guid domainId)
	{
		var pipelineProperty = modelSubResourcePropertiesProvider
			.Pipelines
			.FirstOrDefault(p => p.GetDomainObjectId() == domainId);
		return pipelineProperty;
	}
}
