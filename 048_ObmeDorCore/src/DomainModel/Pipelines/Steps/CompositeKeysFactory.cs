/*
 * Produces composite key descriptions for a pipeline: a primary key from its warehouse key
 * columns, a lite-mode primary key from hierarchy-enabled attributes plus additional keys, and
 * foreign keys from resolved cube relationships. Each primary key method yields at most one key,
 * and only when two or more columns are involved. Foreign keys come only from relationships that
 * have several mappings, a primary key marked for reporting, and mappings that satisfy the column
 * helper. The helper also supplies their column name and column order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	[SingleInstance(As = new[] { typeof(ICompositeKeysFactory) })]
	public class CompositeKeysFactory : ICompositeKeysFactory
	{
		private readonly ICompositeKeyColumnHelper _compositeKeyColumnHelper;
		private readonly IReportingRelationshipResolver _reportingRelationshipResolver;

		public CompositeKeysFactory(
			ICompositeKeyColumnHelper compositeKeyColumnHelper,
			IReportingRelationshipResolver reportingRelationshipResolver)
		{
			_compositeKeyColumnHelper = compositeKeyColumnHelper;
			_reportingRelationshipResolver = reportingRelationshipResolver;
		}

		public IEnumerable<CompositeKey> GetPkCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			var keyColumns = pipeline.WarehouseKeyColumns(pipelineSchema);
			// The regular concatenated primary key is never hashed.
			var compositeKey = CreateForPrimaryKey("Pelvazo_Concatenated_PK", keyColumns, hashed: false);

			if (compositeKey != null)
				yield return compositeKey;
		}

		public IEnumerable<CompositeKey> GetPkLiteModeCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			var keyColumns = pipeline.GetHierarchyEnabledNonKeyAttributesWithAdditionalKeys(pipelineSchema).ToArray();
			// The hashed flag follows the HashLiteModePk switch as it stands when this runs.
			var compositeKey = CreateForPrimaryKey("Pelvazo_LiteMode_PK", keyColumns, hashed: ModellerCoreSwitch.HashLiteModePk.Enabled);

			if (compositeKey != null)
				yield return compositeKey;
		}

		private static CompositeKey? CreateForPrimaryKey(string columnName, IEnumerable<IColumn> keyColumns, bool hashed)
		{
			var strings = keyColumns.Select(s => s.Name.Database.Value).ToArray();

			// CountGreaterThan(1) requires at least two columns; with one column, e.g. only Id,
			// null is returned and the caller yields nothing.
			if (!strings.CountGreaterThan(1))
				return null;

			return new CompositeKey(columnName, strings, hashed);
		}

		public IEnumerable<CompositeKey> GetFkCompositeKeys(IPipeline pipeline)
		{
			// One cube relationship may resolve to several reporting relationships, which
			// SelectMany flattens before filtering; NotNull then drops relationships that
			// BuildForeignKeyTransform rejected.
			return pipeline.CubeRelationships.SelectMany(r => _reportingRelationshipResolver.Resolve(pipeline, r))
			               .Where(relationship => relationship.Mappings.Count > 1)
			               .Where(relationship => relationship.PrimaryKey.ForReporting)
			               .Select(BuildForeignKeyTransform)
			               .NotNull();
		}

		private CompositeKey? BuildForeignKeyTransform(IResolvedReportingRelationship relationship)
		{
			var primaryKeyColumns = relationship.PrimaryKey.WarehouseKeyColumns();

			// If the helper reports the mappings do not cover the primary key columns, null is
			// returned and the relationship is skipped.
			if (_compositeKeyColumnHelper.AllMappingsPresent(relationship.Mappings, primaryKeyColumns))
			{
				var compositeForeignKeyColumnName = _compositeKeyColumnHelper.GetCompositeForeignKeyColumnName(relationship);
				var foreignKeys = _compositeKeyColumnHelper.GetOrderedForeignKeyColumnDatabaseNames(relationship.Mappings, primaryKeyColumns).ToArray();
				return new CompositeKey(compositeForeignKeyColumnName, foreignKeys, false);
			}

			return null;
		}
	}
}
