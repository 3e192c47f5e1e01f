/*
 * Creates the three kinds of union mapping: a column only on the host side, a column on both
 * sides, and a column only in the union pipeline. Mappings that add an output column get a display
 * name that is made unique against the union step's current schema, and they take their data type
 * from the union pipeline's column.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
	[SingleInstance(As = new[] { typeof(IUnionMappingFactory) })]
	public class UnionMappingFactory : IUnionMappingFactory
	{
		private readonly IUniqueNameGenerator _uniqueNameGenerator;

		public UnionMappingFactory(IUniqueNameGenerator uniqueNameGenerator)
		{
			_uniqueNameGenerator = uniqueNameGenerator;
		}

		// A host-side-only mapping needs no new name or type, so it is built from the input column
		// id alone.
		public IHostSideOnlyUnionMapping CreateHostSideOnly(ColumnId inColumnId) => new HostSideOnlyUnionMapping(inColumnId);

		public IBothSideUnionMapping CreateBothSide(IUnionStep unionStep, ColumnId inColumnId, ColumnId unionColumnId)
		{
			// The output name starts from the input column's display name, while the data type
			// below comes from the union column.
			var outColumnName = GetOutColumnDisplayNameFromInColumn(unionStep, inColumnId);
			var unionSchemaColumn = GetUnionColumn(unionStep, unionColumnId);

			return new BothSideUnionMapping(inColumnId, unionColumnId, outColumnName, unionSchemaColumn.DataType);
		}

		public IUnionSideOnlyUnionMapping CreateUnionSideOnly(IUnionStep unionStep, ColumnId unionColumnId)
		{
			var outColumnName = GetOutColumnDisplayNameFromUnionColumn(unionStep, unionColumnId);
			var unionSchemaColumn = GetUnionColumn(unionStep, unionColumnId);

			// The union step's id is stored with the mapping, which the other two kinds do not
			// carry.
			return new UnionSideOnlyUnionMapping(unionStep.Id, unionColumnId, outColumnName, unionSchemaColumn.DataType);
		}

		private DisplayName GetOutColumnDisplayNameFromInColumn(IUnionStep unionStep, ColumnId inColumn) => 
			GetUniqueColumnName(unionStep, GetInColumn(unionStep, inColumn).Name.Display);

		private DisplayName GetOutColumnDisplayNameFromUnionColumn(IUnionStep unionStep, ColumnId unionColumnId) => 
			GetUniqueColumnName(unionStep, GetUnionColumn(unionStep, unionColumnId).Name.Display);

		private static IColumn GetInColumn(IUnionStep unionStep, ColumnId inColumnId) =>
			unionStep.InputSchema.GetColumnOrThrow(inColumnId);

		private static IColumn GetUnionColumn(IUnionStep unionStep, ColumnId unionColumnId) =>
			GetUnionPipeline(unionStep).Schema.GetColumnOrThrow(unionColumnId);

		private static IPipeline GetUnionPipeline(IUnionStep unionStep) =>
			unionStep.UnionSettings.UnionPipeline ?? throw new InvalidOperationException("Could not resolve union pipeline from settings");

		private DisplayName GetUniqueColumnName(IUnionStep unionStep, string desiredName)
		{
			var existingColumns = unionStep.GetSchema().Columns;
			// Both display and database names are taken, so a new name must not clash with either;
			// for example, with an existing column "Amount", a desired "Amount" becomes "Amount
			// 2".
			var existingColumnNames = existingColumns.Select(c => c.Name.Display.Value)
				.Concat(existingColumns.Select(c => c.Name.Database.Value));

			return new DisplayName(_uniqueNameGenerator.MakeUniqueWithSpaces(desiredName, existingColumnNames));
		}
	}
}
