/*
 * Yields the validation rules for one primary key column of a table loader against one data
 * supplier's staging schema. These are a rule that the primary key column has a value, one such
 * rule for each other loader key, and a rule that the supplier has the loader keys.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

[SingleInstance]
public class FromDataSourceTableLoaderPrimaryKeyColumnRuleSet(IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge)
{
	public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IColumn primaryKeyColumn, DataSupplierSourceTableSchema dataSupplierSourceTableSchema, ISourceTableMaterializationSchemas sourceTableMaterializationSchemas)
	{
		// The rules are tied to the pipeline's first step and to the key column; First() throws if
		// the pipeline has no steps.
		validationContext = validationContext with { Step = validationContext.Pipeline.Steps.First(), Column = primaryKeyColumn };

		var dataSupplierStagingSchema = sourceTableMaterializationSchemas.StagingSchema;

		yield return new LoaderPrimaryKeyColumnHasValueForDataSupplierValidationRule(validationContext, validationContext.Column.Id, dataSupplierSourceTableSchema.DataSupplier, dataSupplierStagingSchema);

		foreach (var additionalKeyColumnId in GetAdditionalKeys(validationContext))
			yield return new LoaderAdditionalKeyColumnHasValueForDataSupplierValidationRule(validationContext, additionalKeyColumnId, dataSupplierSourceTableSchema.DataSupplier, dataSupplierStagingSchema);

		yield return new DataSupplierHasLoaderKeysValidationRule(validationContext, dataSupplierSourceTableSchema.DataSupplier, dataSupplierStagingSchema, isPelvazoSystemColumnJudge);
	}

	private static IEnumerable<ColumnId> GetAdditionalKeys(IValidationContext validationContext)
	{
		// Except drops the primary key's id and returns each remaining key once. Example: keys A,
		// B, C with primary key B give A and C.
		return validationContext.Pipeline.Loader.Keys.Except(validationContext.Column.Id.ToEnumerable());
	}
}
