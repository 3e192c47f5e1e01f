/*
 * Adds dimension lookups to pipelines of the tables listed in TablesRequiringLookups, taking them
 * from the CPTANALIN pipeline. Each table's entry decides which columns join the two.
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
	public class SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater : SageX3LookupFinancialDimensionFkColumnsFromOtherPipelinesUpdaterBase
	{
		public SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater(ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator, IRelationshipImporter relationshipImporter, IAddLookupUpdater addLookupUpdater, IModelPipelineSearch pipelineSearch, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
			: base(sourceNameGenerator, relationshipImporter, addLookupUpdater, pipelineSearch, pipelineReferenceStateFactory)
		{
		}

		/// <summary>
		/// Analytical accounting lines table that holds the dimension calculation columns.
		/// </summary>
		protected override string LookupSourceTableName => "CPTANALIN";

		/// <summary>
		/// Any table that has an entry in TablesRequiringLookups qualifies.
		/// </summary>
		protected override bool IsLookupFkTableName(string tableName)
			=> SageX3AnalyticalAccountingLinesRelationshipInfo.TablesRequiringLookups.ContainsKey(tableName);

		protected override IReadOnlyList<IRelationshipClauseState> GetRelationshipClauses(IPipeline pipeline, IConfiguredDataSource dataSource, IPipeline targetPipeline)
		{
			// The indexer needs a key. The base class only reaches this after ShouldUpdatePipeline
			// has found the table in the same dictionary.
			var sx3Table = SageX3AnalyticalAccountingLinesRelationshipInfo.TablesRequiringLookups[PipelineTableId(pipeline).Table];

			var pipelineSchema = pipeline.Schema;
			var targetPipelineSchema = targetPipeline.Schema;

			// Every join pins the target's table abbreviation to the source table's abbreviation
			// literal and matches order number and line number.
			var list = new List<IRelationshipClauseState>()
			{
				LiteralMapping(sx3Table.TableAbbreviation, GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.TableAbbreviation)),
				ColumnMapping(GetColumn(pipelineSchema, dataSource, sx3Table.OrderNumberColumn), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.OrderNumber)),
				ColumnMapping(GetColumn(pipelineSchema, dataSource, sx3Table.LineNumberColumn), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.EntryLineNumber)),
			};

			// Optional clauses are added only when the table's entry defines them. If both a key
			// complement column and a key complement literal are set, the target's KeyComplement
			// gets two equality clauses.
			if (sx3Table.SequenceNumberColumn != null)
			{
				list.Add(ColumnMapping(GetColumn(pipelineSchema, dataSource, sx3Table.SequenceNumberColumn), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.DocumentSequenceNumber)));
			}

			if (sx3Table.KeyComplementColumn != null)
			{
				list.Add(ColumnMapping(GetColumn(pipelineSchema, dataSource, sx3Table.KeyComplementColumn), GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.KeyComplement)));
			}

			if (sx3Table.KeyComplementLiteral != null)
			{
				list.Add(LiteralMapping(sx3Table.KeyComplementLiteral, GetColumn(targetPipelineSchema, dataSource, SageX3LegacySchema.AnalyticalAccountingLines.Columns.KeyComplement)));
			}

			return list;
		}
	}
}
