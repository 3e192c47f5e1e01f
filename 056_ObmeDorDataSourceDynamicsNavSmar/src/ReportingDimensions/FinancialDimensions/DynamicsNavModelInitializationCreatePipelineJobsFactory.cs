/*
 * Produces the create-pipeline jobs for NAV financial dimensions in two forms. CreateJobs yields a
 * fixed pair of jobs, one for dimension values and one for dimension sets. CreateLegacyJobs
 * fetches the data source's dimension table mappings and keeps a mapping's dimension table only if
 * one of its entry tables already has a pipeline in the model. It puts the Dimension Value table
 * ahead of the kept tables and turns each table into a source pipeline job. The model pipeline
 * search is used by the dimension-set job and by the legacy filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Factory for <see cref=CreateNavDimensionValuesPipelineJob/> and <see  cref=CreateNavDimensionSetPipelineJob/>.
/// </summary>
public class DynamicsNavModelInitializationCreatePipelineJobsFactory
{
	private IModel _model;

	/// <summary>
	/// Shared by both jobs that CreateJobs yields.
	/// </summary>
	private IOldPipelineFactory _pipelineFactory;

	private IQuerySqlGenerator _querySqlGenerator;

	private IPipelineColumnSearch _pipelineColumnSearch;

	private IPipelineCompanyColumnProvider _companyColumnProvider;

	private IRelationshipImporter _relationshipImporter;

	private IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

	/// <summary>
	/// Used in two places: it is passed to the dimension-set job, and the legacy filter uses it to
	/// test whether an entry table already has a pipeline.
	/// </summary>
	private IModelPipelineSearch _modelPipelineSearch;

	private ICreateSourcePipelineJobFactory _createSourcePipelineJobFactory;

	private IDimensionTableMappingsProvider _dimensionTableMappingsProvider;

	/// <summary>
	/// New instance of <see cref=DynamicsNavModelInitializationCreatePipelineJobsFactory/>.
	/// </summary>
	/// <param name="model">Model being updated.</param>
	/// <param name="pipelineFactory">Pipeline factory.</param>
	/// <param name="querySqlGenerator">SQL query generator.</param>
	/// <param name="pipelineColumnSearch">Pipeline column search.</param>
	/// <param name="companyColumnProvider">Pipeline company column provider.</param>
	/// <param name="relationshipImporter">Relationship importer.</param>
	/// <param name="pipelineReferenceStateFactory">Pipeline reference state factory.</param>
	/// <param name="modelPipelineSearch">Model search for pipelines.</param>
	/// <param name="createSourcePipelineJobFactory">Create source pipeline job factory.</param>
	/// <param name="dimensionTableMappingsProvider">Provider for NAV <c>Default Dimensions</c> master tables.</param>
	public DynamicsNavModelInitializationCreatePipelineJobsFactory(IModel model, IOldPipelineFactory pipelineFactory,  IQuerySqlGenerator querySqlGenerator, IPipelineColumnSearch pipelineColumnSearch, IPipelineCompanyColumnProvider companyColumnProvider, IRelationshipImporter relationshipImporter, IPipelineReferenceStateFactory pipelineReferenceStateFactory, IModelPipelineSearch modelPipelineSearch, ICreateSourcePipelineJobFactory createSourcePipelineJobFactory, IDimensionTableMappingsProvider dimensionTableMappingsProvider)
	{
		_model                      = model;
		_pipelineFactory            = pipelineFactory;
		_querySqlGenerator          = querySqlGenerator;
		_pipelineColumnSearch       = pipelineColumnSearch;
		_companyColumnProvider      = companyColumnProvider;
		_relationshipImporter       = relationshipImporter;
		_pipelineReferenceStateFactory = pipelineReferenceStateFactory;
		_modelPipelineSearch        = modelPipelineSearch;
		_createSourcePipelineJobFactory = createSourcePipelineJobFactory;
		_dimensionTableMappingsProvider = dimensionTableMappingsProvider;
	}

	/// <summary>
	/// Create the jobs.
	/// </summary>
	/// <param name="dataSource">Data source.</param>
	/// <returns>Jobs.</returns>
	public IEnumerable<ICreatePipelineJob> CreateJobs(IConfiguredDataSource dataSource)
	{
		// As an iterator, jobs are built only when the result is enumerated, and a fresh pair is
		// built on each enumeration. The values job always comes before the set job.
		yield return new CreateNavDimensionValuesPipelineJob(_model, dataSource, _pipelineFactory);
		yield return new CreateNavDimensionSetPipelineJob(_model, dataSource, _pipelineFactory, _querySqlGenerator, _pipelineColumnSearch, _companyColumnProvider, _relationshipImporter, _pipelineReferenceStateFactory, _modelPipelineSearch);
	}

	/// <summary>
	/// (Previously) create the jobs for the Finance Dimensions module.
	/// </summary>
	/// <param name="dataSource">Data source to build jobs for.</param>
	/// <param name="cancellationToken">Cancellation.</param>
	/// <returns>Legacy jobs for finance dimension management system module.</returns>
	public async Task<IEnumerable<ICreatePipelineJob>> CreateLegacyJobs(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
	{
		// The mappings are awaited here, but the filtering on them is deferred until the returned
		// sequence is enumerated.
		var dimensionEntryTablesIds = await DimensionTablesForCreatedEntryTables(dataSource, cancellationToken)
			.ConfigureAwait(false);

		// Concat puts the default tables first. Distinct applies only to the mapped tables, so a
		// mapped table equal to a default one would appear twice. Select is lazy, so
		// CreatePipelineJob runs again on each enumeration. Example: mappings whose dimension
		// tables are A, B, A, each with an existing entry pipeline, give jobs for Dimension Value,
		// A and B.
		return DefaultTablesIds.Concat(dimensionEntryTablesIds)
			.Select(t => _createSourcePipelineJobFactory.CreatePipelineJob(t, dataSource));
	}

	#region Dynamics NAV Legacy

	private async Task<IEnumerable<VirtualTableId>> DimensionTablesForCreatedEntryTables(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var allDimensionMappings = await _dimensionTableMappingsProvider.GetAllMappings(dataSource, cancellationToken)
	        .ConfigureAwait(false);

        // The model check runs when the caller enumerates, so it reflects the model at that
        // moment. Distinct collapses mappings that share a dimension table.
        return allDimensionMappings
	        .Where(mapping => EntryTableExistsInModel(dataSource, mapping))
	        .Select(mapping => mapping.DimensionTable)
	        .Distinct();
    }

    private bool EntryTableExistsInModel(IConfiguredDataSource dataSource, IDimensionTableMapping mapping)
    {
	    // Match picks the branch by mapping shape. An individual mapping has one entry table. NAV
	    // 6 entries carry a TableId. NAV 7 entries are table ids. Any stops at the first table
	    // with a pipeline, and an empty entry list yields false, so the mapping is dropped.
	    return mapping.Match(
		    individual => PipelineExistsInModel(dataSource, individual.EntryTable),
		    nav6       => nav6.EntryTables.Any(t => PipelineExistsInModel(dataSource, t.TableId)),
		    nav7       => nav7.EntryTables.Any(t => PipelineExistsInModel(dataSource, t))
	    );
    }

    /// <summary>
    /// True when the search finds at least one pipeline for the table in this data source; Any
    /// stops after the first.
    /// </summary>
    private bool PipelineExistsInModel(IConfiguredDataSource dataSource, VirtualTableId virtualTableId)
		=> _modelPipelineSearch.FindExistingPipelines(dataSource, virtualTableId).Any();

    #endregion
    #region Default Tables

    /// <summary>
    /// A new array is built on each access. The Dimension Value table is always included, whatever
    /// the model holds.
    /// </summary>
    private static IEnumerable<VirtualTableId> DefaultTablesIds => new[]
    {
	    DynamicsNavSchema.DimensionValues.TableId
    };

    #endregion
}
