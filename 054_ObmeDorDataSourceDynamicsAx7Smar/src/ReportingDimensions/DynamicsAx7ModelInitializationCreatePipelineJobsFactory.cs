/*
 * Builds, for one configured data source, the ordered list of jobs that create the source
 * pipelines behind AX 7 financial dimensions and organisation hierarchies. CreateJobs draws on
 * three injected factories: plain source-table jobs, one financial-tag job and one org-hierarchies
 * job. It is an iterator, so no factory runs until the sequence is enumerated, and enumerating it
 * twice builds a fresh set of jobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions
{
    public class DynamicsAx7ModelInitializationCreatePipelineJobsFactory
    {
        private readonly ICreateDimensionFinancialTagPipelineJobFactory _createDimensionFinancialTagPipelineJobFactory;
        private readonly ICreateOrgHierarchiesPipelineJobFactory _createOrgHierarchiesPipelineJobFactory;
        private readonly ICreateSourcePipelineJobFactory _createSourcePipelineJobFactory;

        public DynamicsAx7ModelInitializationCreatePipelineJobsFactory(ICreateDimensionFinancialTagPipelineJobFactory createDimensionFinancialTagPipelineJobFactory, ICreateOrgHierarchiesPipelineJobFactory createOrgHierarchiesPipelineJobFactory, ICreateSourcePipelineJobFactory createSourcePipelineJobFactory)
        {
            this._createDimensionFinancialTagPipelineJobFactory = createDimensionFinancialTagPipelineJobFactory;
            this._createOrgHierarchiesPipelineJobFactory = createOrgHierarchiesPipelineJobFactory;
            this._createSourcePipelineJobFactory = createSourcePipelineJobFactory;
        }

        /// <summary>
        /// Yields ten jobs in a fixed order. The four dimension-attribute tables come first, then
        /// the financial-tag job, then the main account, level value and value combination tables,
        /// then the hierarchy dependencies, and the org-hierarchies job comes last.
        /// </summary>
        public IEnumerable<ICreatePipelineJob> CreateJobs(IConfiguredDataSource dataSource)
        {
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeTable.TableId, dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeValueTable.TableId, dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeDirCategoryTable.TableId, dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeValueSetTable.TableId, dataSource);
            yield return this._createDimensionFinancialTagPipelineJobFactory.CreatePipelineJob(dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxMainAccountTable.TableId, dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeLevelValueTable.TableId, dataSource);
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(DynamicsAxDimensionAttributeValueCombinationTable.TableId, dataSource);
            // Listing the dependency jobs before the org-hierarchies job puts them earlier in the
            // sequence. There is currently one, for DirPartyTable.
            foreach (var job in CreateJobsForOrgHierarchiesDependencies(dataSource))
            {
                yield return job;
            }
            
            yield return this._createOrgHierarchiesPipelineJobFactory.CreatePipelineJob(dataSource);
        }
        
        private IEnumerable<ICreatePipelineJob> CreateJobsForOrgHierarchiesDependencies(IConfiguredDataSource dataSource)
        {
            // Unlike the other tables, whose TableId is passed as is, this id comes from the
            // common AX 6/7 schema and is turned into a virtual table id with ToVirtual().
            yield return this._createSourcePipelineJobFactory.CreatePipelineJob(Ax6And7CommonSchema.DirPartyTable.Id.ToVirtual(), dataSource);
        }
    }
}
