/*
 * Links a pipeline under update to the chart of accounts when its LEDGERDIMENSION column is
 * selected. AddAccount relates that column to the RECID of an existing dimension attribute value
 * combination pipeline. It then adds a MAINACCOUNTID lookup through that relationship and relates
 * the pipeline to an existing chart of accounts pipeline on account id plus company. Relationships
 * and lookups are written into candidate.Pipeline directly, while the new lookup column reaches
 * the candidate through a clone. On a failure that is caught, the original candidate object is
 * returned, but changes already made to its pipeline are not undone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts
{
    public class DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater
    {
        private readonly IPipelineColumnSearch pipelineColumnSearch;
        private readonly ILookupSettingsFactory lookupSettingsFactory;
        private readonly IRelationshipImporter relationshipImporter;
        private readonly IAddLookupUpdater addLookupUpdater;
        private readonly IModelPipelineSearch modelPipelineSearch;
        private readonly IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory;
        private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;

        public DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater(ILookupSettingsFactory lookupSettingsFactory, IRelationshipImporter relationshipImporter, IPipelineColumnSearch pipelineColumnSearch, IAddLookupUpdater addLookupUpdater, IModelPipelineSearch modelPipelineSearch, IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            this.lookupSettingsFactory = lookupSettingsFactory;
            this.relationshipImporter = relationshipImporter;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.addLookupUpdater = addLookupUpdater;
            this.modelPipelineSearch = modelPipelineSearch;
            this.companyMappingProviderFactory = companyMappingProviderFactory;
            this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        /// <summary>
        /// Returns a candidate that may include a new MAINACCOUNTID lookup column. The same
        /// candidate comes back when LEDGERDIMENSION isn't selected, or when no combination
        /// pipeline or RECID column exists.
        /// </summary>
        public async Task<IDataSourcePipelineUpdaterCandidate> LinkToChartOfAccounts(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            try
            {
                if (!ShouldUpdatePipeline(candidate))
                {
                    return candidate;
                }

                candidate = await AddAccount(candidate, dataSource, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                // Exceptions for which AlwaysThrow returns true propagate. Every other exception
                // is logged as a warning, and the candidate from before AddAccount is returned.
                Log.Logger.Warning(ex, "Failed to relate {PipelineName} to the Chart of Accounts pipeline", candidate.Pipeline.Name.Display);
            }

            return candidate;
        }

        /// <summary>
        /// True only when the pipeline has a LEDGERDIMENSION column and the candidate includes it
        /// among its selected columns, so a pipeline without that column is never linked.
        /// </summary>
        public bool ShouldUpdatePipeline(IDataSourcePipelineUpdaterCandidate candidate)
        {
            var ledgerDimension = pipelineColumnSearch.GetColumn(candidate.Pipeline, "LEDGERDIMENSION");
            return ledgerDimension != null && candidate.IncludesColumn(ledgerDimension.Id);
        }

        private async Task<IDataSourcePipelineUpdaterCandidate> AddAccount(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // Only the first existing combination pipeline is used. If there is none, nothing is
            // linked, and the chart of accounts relationship isn't attempted either.
            var dimensionAttributeValueCombinationPipeline = modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeValueCombinationTable.TableId).FirstOrDefault();
            if (dimensionAttributeValueCombinationPipeline != null)
            {
                var dimensionAttributeValueCombinationRecId = pipelineColumnSearch.GetColumn(dimensionAttributeValueCombinationPipeline, "RECID");
                if (dimensionAttributeValueCombinationRecId != null)
                {
                    // Maps this pipeline's LEDGERDIMENSION to the combination pipeline's RECID.
                    // The column's Id is read without a null check, relying on
                    // ShouldUpdatePipeline having found it before AddAccount runs.
                    var newCubeRelationship = relationshipImporter.Import(candidate.Pipeline, CreateCubeRelationship(candidate.Pipeline, dimensionAttributeValueCombinationPipeline, pipelineColumnSearch.GetColumn(candidate.Pipeline, "LEDGERDIMENSION").Id, dimensionAttributeValueCombinationRecId.Id));

                    // Calls the private overload that takes the combination pipeline and its
                    // relationship, not the public method.
                    var newColumn = await LinkToChartOfAccounts(candidate, dataSource, dimensionAttributeValueCombinationPipeline, newCubeRelationship, cancellationToken).ConfigureAwait(false);

                    // Cloning leaves the input candidate object as it is. The returned clone
                    // carries the new lookup column if one was created.
                    return candidate.CloneAndAdd(newColumn.ToEnumerableOrEmpty());
                }
            }

            return candidate;
        }

        /// <summary>
        /// The chart of accounts relationship is attempted even when no new column was made, for
        /// example when a MAINACCOUNTID lookup already exists.
        /// </summary>
        private async Task<ColumnId> LinkToChartOfAccounts(IDataSourcePipelineUpdaterCandidate candidate,  IConfiguredDataSource dataSource, IPipeline dimensionAttributeValueCombinationPipeline, IRelationshipState dimensionAttributeValueCombinationRelationship, CancellationToken cancellationToken)
        {
            // Runs before CreateDimensionRelationship, which looks for a MAINACCOUNTID column on
            // this pipeline; the lookup is created under that display name.
            var newColumn = CreateAccountColumnIfNotPresent(candidate, dimensionAttributeValueCombinationPipeline, dimensionAttributeValueCombinationRelationship);
            await CreateDimensionRelationship(candidate, dataSource, cancellationToken).ConfigureAwait(false);

            return newColumn;
        }

        /// <summary>
        /// Returns the new lookup's output column id. It returns null when a MAINACCOUNTID lookup
        /// from the combination pipeline already exists, or when that pipeline has no MAINACCOUNTID
        /// column.
        /// </summary>
        private ColumnId CreateAccountColumnIfNotPresent(IDataSourcePipelineUpdaterCandidate candidate, IPipeline dimensionAttributeValueCombinationPipeline, IRelationshipState dimensionAttributeValueCombinationRelationship)
        {
            var accountDisplayName = new DisplayName("MAINACCOUNTID");
            var mainAccountColumn = pipelineColumnSearch.GetLookup(candidate.Pipeline, dimensionAttributeValueCombinationPipeline, (string)accountDisplayName);
            if (mainAccountColumn == null)
            {
                var dimensionAttributeValueCombinationMainAccountColumn = pipelineColumnSearch.GetColumn(dimensionAttributeValueCombinationPipeline, (string)accountDisplayName);
                if (dimensionAttributeValueCombinationMainAccountColumn != null)
                {
                    // The lookup attaches to the pipeline's first step. First throws on a pipeline
                    // with no steps, and LinkToChartOfAccounts handles that like any other
                    // failure.
                    IStep step = candidate.Pipeline.Steps.First();
                    ILookupSettings lookupSettings = lookupSettingsFactory.Create(dimensionAttributeValueCombinationRelationship, dimensionAttributeValueCombinationMainAccountColumn, accountDisplayName);
                    addLookupUpdater.AddLookup(candidate.Pipeline, step.Id, lookupSettings);

                    return lookupSettings.OutputColumnId;
                }
            }

            return null;
        }

        /// <summary>
        /// Relates this pipeline to the first existing chart of accounts pipeline on two column
        /// pairs: account id to account id, and company to company as found by the company mapping.
        /// A missing pipeline ends the step silently. A missing mapping or account column ends it
        /// with an information log rather than an exception.
        /// </summary>
        private async Task CreateDimensionRelationship(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var chartOfAccountPipeline = modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsAxChartOfAccountsTable.TableId).FirstOrDefault();
            if (chartOfAccountPipeline != null)
            {
                // A company mapping provider is created for the data source on each call. Its
                // ForeignKey is used as this pipeline's company column and its PrimaryKey as the
                // chart of accounts one.
                var columnMapping = await companyMappingProviderFactory.Create(dataSource).GetCompanyMapping(candidate.Pipeline, chartOfAccountPipeline, cancellationToken).ConfigureAwait(false);
                if (columnMapping == null)
                {
                    Log.Logger.Information("Failed to relate {PipelineName} to the Chart of Accounts pipeline: couldn't find a company mapping", candidate.Pipeline.Name.Display);
                    return;
                }

                var financialDimensionAccountName = this.pipelineColumnSearch.GetColumn(candidate.Pipeline, "MAINACCOUNTID");
                var chartOfAccountAccountName = this.pipelineColumnSearch.GetColumn(chartOfAccountPipeline, "MAINACCOUNTID");
                if (financialDimensionAccountName == null || chartOfAccountAccountName == null)
                {
                    Log.Logger.Information("Failed to relate {PipelineName} to the Chart of Accounts pipeline: couldn't find account id columns", candidate.Pipeline.Name.Display);
                    return;
                }

                ColumnId financialDimensionAccountCompany = columnMapping.ForeignKey.Id;
                ColumnId chartOfAccountAccountCompany = columnMapping.PrimaryKey.Id;

                // Both pairs go into one relationship, so rows match only when account id and
                // company both agree. For example, account 1100 of company A won't join to account
                // 1100 of company B.
                relationshipImporter.Import(candidate.Pipeline, CreateCubeRelationship(candidate.Pipeline, chartOfAccountPipeline, new[]
                {
                    (financialDimensionAccountName.Id, chartOfAccountAccountName.Id),
                    (financialDimensionAccountCompany, chartOfAccountAccountCompany)
                }));
            }
        }

        /// <summary>
        /// Convenience overload for a relationship on a single column pair.
        /// </summary>
        private ICubeRelationshipState CreateCubeRelationship(IPipeline fkPipeline, IPipeline pkPipeline, ColumnId fkId, ColumnId pkId)
        {
            return CreateCubeRelationship(fkPipeline, pkPipeline, (fkId, pkId).ToEnumerable());
        }

        /// <summary>
        /// References the primary-key pipeline through a reference state. Each pair maps to a local
        /// column on the foreign-key side and a remote column on the primary-key side.
        /// </summary>
        private ICubeRelationshipState CreateCubeRelationship(IPipeline fkPipeline, IPipeline pkPipeline, IEnumerable<(ColumnId fk, ColumnId pk)> columns)
        {
            var fkSchema = fkPipeline.Schema;
            var pkSchema = pkPipeline.Schema;

            // The Select is lazy, so schema lookups for each pair run whenever the mapping
            // sequence is enumerated, not here.
            return new CubeRelationshipState(pipelineReferenceStateFactory.CreateReferenceState(pkPipeline), columns.Select(c =>
            {
                return CreateCubeRelationshipMapping(fkSchema, pkSchema, c.fk, c.pk);
            }), null);
        }

        private static RelationshipMapping CreateCubeRelationshipMapping(IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema, ColumnId fkId, ColumnId pkId)
        {
            return new RelationshipMapping(new LocalColumnReference(fkSchema[fkId]), new RemoteColumnReference(pkSchema[pkId]));
        }
    }
}
