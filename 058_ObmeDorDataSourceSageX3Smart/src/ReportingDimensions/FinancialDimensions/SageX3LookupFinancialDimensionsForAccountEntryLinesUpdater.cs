/*
 * Adds dimension lookups to GACCENTRYD pipelines from the GACCENTRYA pipeline. It joins the two on
 * document number, entry type, ledger type and line number.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
	public class SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater : SageX3LookupFinancialDimensionFkColumnsFromOtherPipelinesUpdaterBase
	{
		public SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater(ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator, IRelationshipImporter relationshipImporter, IAddLookupUpdater addLookupUpdater, IModelPipelineSearch pipelineSearch, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
			: base(sourceNameGenerator, relationshipImporter, addLookupUpdater, pipelineSearch, pipelineReferenceStateFactory)
		{
		}

		/// <summary>
		/// The target pipeline is the one built on this table, and it must carry the dimension
		/// calculation columns.
		/// </summary>
		protected override string LookupSourceTableName => "GACCENTRYA";

		/// <summary>
		/// Only pipelines whose primary source table is exactly GACCENTRYD are handled.
		/// </summary>
		protected override bool IsLookupFkTableName(string tableName)
			=> tableName == "GACCENTRYD";

		protected override IReadOnlyList<IRelationshipClauseState> GetRelationshipClauses(IPipeline pipeline, IConfiguredDataSource dataSource, IPipeline targetPipeline)
		{
			var pipelineSchema = pipeline.Schema;
			var targetPipelineSchema = targetPipeline.Schema;

			// Each of the four clauses is an equality between an AccountingEntryLines column in
			// this pipeline and the matching AnalyticalAccountingLine column in the target. If any
			// column is missing from either schema, its entry is null and no relationship is
			// created.
			return
			[
				ColumnMapping(GetColumn(pipelineSchema, dataSource, SageX3LegacySchema.AccountingEntryLines.Columns.DocumentNo), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLine.Columns.DocumentNo)),
				ColumnMapping(GetColumn(pipelineSchema, dataSource, SageX3LegacySchema.AccountingEntryLines.Columns.EntryType), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLine.Columns.EntryType)),
				ColumnMapping(GetColumn(pipelineSchema, dataSource, SageX3LegacySchema.AccountingEntryLines.Columns.LedgerType), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLine.Columns.LedgerType)),
				ColumnMapping(GetColumn(pipelineSchema, dataSource, SageX3LegacySchema.AccountingEntryLines.Columns.LineNumber), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLine.Columns.LineNumber)),
			];
		}
	}
}
