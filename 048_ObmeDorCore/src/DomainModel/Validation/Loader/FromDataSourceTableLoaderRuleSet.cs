/*
 * Builds the validation rules for loaders that read tables from a data source. The base class gets
 * the shared timestamp, partitioning, auto-load and key rule sets, and this class adds two kinds
 * of rules. SourceFilterRules builds filter-clause rules from the loader's data supplier schemas.
 * DerivativeRules yields the table, supplier-schema, key, incremental and similarity rules. Every
 * list is produced lazily with yield, so no rule is built until the caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.DomainModel.Validation.Partitioning;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
	/// <summary>
	/// Validation of autoloaders
	/// </summary>
	public class FromDataSourceTableLoaderRuleSet : FromDataSourceLoaderRuleSet<IFromDataSourceTableLoader>
	{
		/// <summary>
		/// Passed into every per-supplier SourceTableMaterializationSchemas, together with a
		/// transform that _streamTransformFactory builds for the loader.
		/// </summary>
		private readonly FromDataSourceLoaderInitialStreamTransform _fromDataSourceLoaderInitialStreamTransform;
		private readonly VirtualDataSuppliersProvider _virtualDataSuppliersProvider;
		/// <summary>
		/// Holds the sourceFilterRuleSet constructor argument and is used only by
		/// SourceFilterRules.
		/// </summary>
		private readonly SourceFilterRuleSet _fromQueryLoaderSourceFilterRuleSet;
		private readonly DataSuppliersLoaderFilterClauseRuleSet _dataSuppliersLoaderFilterClauseRuleSet;
		private readonly FromDataSourceTableLoaderPrimaryKeyColumnRuleSet  _fromDataSourceTableLoaderPrimaryKeyColumnRuleSet;
		private readonly IReadOnlyDataSourceHelper _readOnlyDataSourceHelper;
		private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;

		/// <summary>Constructor</summary>
		public FromDataSourceTableLoaderRuleSet(
			FromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform,
			VirtualDataSuppliersProvider virtualDataSuppliersProvider,
			TimestampColumnSettingsRuleSet timestampColumnSettingsRuleSet,
			BulkIncrementalPartitioningRuleSet bulkIncrementalPartitioningRuleSet,
			PartitioningSettingsRuleSet partitioningSettingsRuleSet,
			AutoSourceLoadRuleSet autoSourceLoadRuleSet,
			SourceFilterRuleSet sourceFilterRuleSet,
			DataSuppliersLoaderFilterClauseRuleSet dataSuppliersLoaderFilterClauseRuleSet,
			FromDataSourceTableLoaderPrimaryKeyColumnRuleSet fromDataSourceTableLoaderPrimaryKeyColumnRuleSet,
			LoaderKeysRuleSet loaderKeysRuleSet, 
			IDataSourceVersionChecker dataSourceVersionChecker,
			IReadOnlyDataSourceHelper readOnlyDataSourceHelper, 
			IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory)
			: base(
				timestampColumnSettingsRuleSet, 
				bulkIncrementalPartitioningRuleSet, 
				partitioningSettingsRuleSet, 
				autoSourceLoadRuleSet, 
				loaderKeysRuleSet, 
				dataSourceVersionChecker)
		{
			// Only the dependencies this class uses are kept here; the other rule sets and the
			// version checker go to the base constructor.
			_fromDataSourceLoaderInitialStreamTransform = fromDataSourceLoaderInitialStreamTransform;
			_virtualDataSuppliersProvider = virtualDataSuppliersProvider;
			_fromQueryLoaderSourceFilterRuleSet = sourceFilterRuleSet;
			_dataSuppliersLoaderFilterClauseRuleSet = dataSuppliersLoaderFilterClauseRuleSet;
			_fromDataSourceTableLoaderPrimaryKeyColumnRuleSet = fromDataSourceTableLoaderPrimaryKeyColumnRuleSet;
			_readOnlyDataSourceHelper = readOnlyDataSourceHelper;
			_streamTransformFactory = streamTransformFactory;
		}

		/// <inheritdoc/>
		protected override IEnumerable<IValidationRule> SourceFilterRules(ValidationContext validationContext, IFromDataSourceTableLoader loader, IParameterResolver parameterResolver)
		{
			// The factory gets the loader's data supplier schemas, so filter-clause rules can be
			// tied to each supplier's schema; the source filter rule set decides which rules to
			// draw from it.
			var factory = new FromDataSourceTableLoaderFilterClauseRuleSetFactory(loader, parameterResolver, loader.DataSupplierSourceTablesSchemas.Schemas, _dataSuppliersLoaderFilterClauseRuleSet);
			return _fromQueryLoaderSourceFilterRuleSet.GetRules(validationContext, loader, factory);
		}

		/// <inheritdoc/>
		protected override IEnumerable<IValidationRule> DerivativeRules(ValidationContext validationContext, IFromDataSourceTableLoader loader, IParameterResolver parameterResolver)
		{
			// These two rules are yielded for every loader, whether or not a primary source table
			// is set.
			yield return new FromDataSourceTableLoaderSourceSchemaIsFreshValidationRule(validationContext, loader, _readOnlyDataSourceHelper);
			yield return new RequiredSourceColumnForDeletesNotSelectedValidationRule(validationContext, loader);
			
			// Without a primary table, none of the table, supplier, key or similarity rules are
			// produced; only the rule that requires a primary table is yielded.
			if (loader.PrimarySourceTable != null)
			{
				// With additional data sources included and present, the primary table must exist
				// in the primary data source, while explicitly selected tables may come from any
				// of the loader's data sources.
				if (loader.IncludeTablesFromAdditionalDataSources && loader.DataSource.Resolve().AdditionalDataSources.Any())
				{
					yield return new PrimarySourceTableExistsInPrimaryDataSourceValidationRule(validationContext, loader);
					
					foreach (var tableId in loader.AdditionalSourceTables.ExplicitTableSelection)
					{
						yield return new TableExistsInLoaderDataSourcesValidationRule(validationContext, tableId, loader);
					}
				}
				else
				{
					// Otherwise every explicitly selected table, plus the primary table appended
					// at the end, is checked against the single loader data source; for example,
					// tables A and B with primary P yield three rules.
					foreach (var tableId in loader.AdditionalSourceTables.ExplicitTableSelection.Concat(loader.PrimarySourceTable.ToEnumerableOrEmpty()))
					{
						yield return new TableExistsInDataSourceValidationRule(validationContext, tableId, loader.DataSource);
					}
				}

				yield return new FromDataSourceTableLoaderDataSupplierSchemasExistValidationRule(validationContext, loader, _virtualDataSuppliersProvider);

				// Looked up once, before the loop, from the pipeline loader in the validation
				// context rather than from the loader argument. A null result skips the key rules
				// for every supplier.
				var loaderPrimaryKeyColumn = GetLoaderPrimaryKeyColumn(validationContext);

				foreach (var dataSupplierAndSchema in loader.DataSupplierSourceTablesSchemas.Schemas)
				{
					// A new materialization-schema object is built for each supplier and shared by
					// that supplier's key rules and incremental rules.
					var dataSupplierSchemas = CreateDataSupplierSchemas(loader, dataSupplierAndSchema);

					if (loaderPrimaryKeyColumn != null)
					{
						foreach (var rule in GetDataSupplierLoaderKeysRules(validationContext, dataSupplierAndSchema, loaderPrimaryKeyColumn, dataSupplierSchemas))
						{
							yield return rule;
						}
					}
					
					// Incremental rules are added only when the loader's source load type is
					// Incremental.
					if (loader.SourceLoadType == SourceLoadType.Incremental)
					{
						foreach (var rule in GetDataSupplierIncrementalRules(validationContext, loader, dataSupplierAndSchema, dataSupplierSchemas))
						{
							yield return rule;
						}
					}
				}

				// Similarity rules run after the per-supplier loop and compare every other
				// supplier against the primary one.
				foreach (var rule in GetDataSupplierSimilaritySchemaRules(validationContext, loader))
				{
					yield return rule;
				}
			}
			else
			{
				yield return new FromDataSourceTableLoaderHasPrimarySourceTableValidationRule(validationContext, loader);
			}
		}

		/// <summary>
		/// If no schema is found for the primary data source and table, no similarity rules are
		/// yielded. A supplier is left out of the comparison only when both its data source id
		/// matches the loader's and its table equals the primary table.
		/// </summary>
		private static IEnumerable<IValidationRule> GetDataSupplierSimilaritySchemaRules(IValidationContext validationContext, IFromDataSourceTableLoader loader)
		{
			var primarySchema = GetPrimaryDataSupplierSchema(loader.DataSupplierSourceTablesSchemas, loader);

			if (primarySchema != null)
			{
				foreach (var dataSupplierAndSchema in loader.DataSupplierSourceTablesSchemas.Schemas.Where(s => !s.DataSupplier.DataSource.Id.Equals(loader.DataSource.Id) || !s.DataSupplier.TableId.Equals(loader.PrimarySourceTable)))
				{
					yield return new LoaderDataSupplierSchemasAreSimilarValidationRule(validationContext, primarySchema, dataSupplierAndSchema);
				}
			}
		}

		private IEnumerable<IValidationRule> GetDataSupplierLoaderKeysRules(ValidationContext validationContext, DataSupplierSourceTableSchema dataSupplierAndSchema, IColumn loaderPrimaryKeyColumn, ISourceTableMaterializationSchemas dataSupplierSchemas)
		{
			return _fromDataSourceTableLoaderPrimaryKeyColumnRuleSet.GetRules(validationContext, loaderPrimaryKeyColumn, dataSupplierAndSchema, dataSupplierSchemas);
		}

		/// <summary>
		/// With overridden settings, the timestamp column from the loader's configured settings
		/// must exist in the supplier. Otherwise the data source's incremental column must be
		/// selected, checked against the source and staging schemas.
		/// </summary>
		private IEnumerable<IValidationRule> GetDataSupplierIncrementalRules(ValidationContext validationContext, IFromDataSourceTableLoader loader, DataSupplierSourceTableSchema dataSupplierAndSchema, ISourceTableMaterializationSchemas sourceTableMaterializationSchemas)
		{
			if (loader.OverrideSourceIncrementalSettings)
			{
				yield return new TimestampColumnExistsInDataSupplierSourceValidationRule(validationContext, loader.ConfiguredSourceIncrementalSettings, dataSupplierAndSchema);
			}
			else
			{
				yield return new FromDataSourceTableLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule(validationContext, dataSupplierAndSchema.DataSupplier, sourceTableMaterializationSchemas.SourceSchema, sourceTableMaterializationSchemas.StagingSchema);
			}
		}

		[CanBeNull]
		private static IColumn GetLoaderPrimaryKeyColumn(IValidationContext validationContext)
		{
			// Maps the pipeline loader's primary key column id to its staging-schema column; the
			// result can be null.
			return validationContext.Pipeline.Loader.PrimaryKeyColumnId.Safe(id => validationContext.Pipeline.Loader.StagingSchema[id]);
		}

		[CanBeNull]
		private static ISourceSchema GetPrimaryDataSupplierSchema(IDataSupplierSourceTableSchemas schemas, IFromDataSourceTableLoader loader)
		{
			// HasSchema is checked before GetSchema, so a missing primary schema returns null
			// instead of reaching GetSchema.
			var dataSource = loader.DataSource.Resolve();
			
			if (!schemas.HasSchema(dataSource, loader.PrimarySourceTable))
			{
				return null;
			}

			return schemas.GetSchema(dataSource, loader.PrimarySourceTable).SourceTableSchema;
		}

		private ISourceTableMaterializationSchemas CreateDataSupplierSchemas(IFromDataSourceTableLoader loader,  DataSupplierSourceTableSchema dataSupplierAndSchema)
		{
			// Pairs the supplier's source table schema with the loader's staging schema and two
			// transforms; the factory creates a new stream schema transform on every call.
			return new SourceTableMaterializationSchemas(dataSupplierAndSchema.SourceTableSchema, loader.StagingSchema, loader, _fromDataSourceLoaderInitialStreamTransform, _streamTransformFactory.CreateStreamSchemaTransform(loader));
		}
	}
}
