/*
 * Error rule that resolves the primary-key pipeline, its column and the foreign-key column of one
 * mapping, then fails when CompatibleDataTypesForCubeRelationship rejects the pair.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	internal class RelationshipColumnMappingDataTypesMatchRule : IValidationRule
	{
		private readonly ICubeRelationship _cubeRelationship;
		private readonly IPipelineTableSchema _foreignKeySchema;

		public RelationshipColumnMappingDataTypesMatchRule(IValidationContext validationContext,
			ICubeRelationship relationship, IPipelineTableSchema foreignKeySchema)
		{
			_cubeRelationship = relationship;
			_foreignKeySchema = foreignKeySchema;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipMappingContainsUnmatchedDataTypes;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		public IStringFormatArguments MessageArguments => new StringFormatArguments(_cubeRelationship.Name.DefaultCultureValue)
				.Add(ValidationContext.CubeRelationshipMapping.PrimaryKey.Name)
				.Add(ValidationContext.CubeRelationshipMapping.ForeignKey.Name);

		public bool? Validate()
		{
			var pkPipeline = _cubeRelationship.ResolvePrimaryKey();
			// Each unresolved piece ends the check with null, no verdict, rather than a failure.
			if (pkPipeline == null) return null;

			var pkColumn = ValidationContext.CubeRelationshipMapping.PrimaryKey.Resolve(pkPipeline.Schema);
			if (pkColumn == null) return null;

			var fkColumn = ValidationContext.CubeRelationshipMapping.ForeignKey.Resolve(_foreignKeySchema);
			if (fkColumn == null) return null;
			// The primary-key type goes first because the first argument's type chooses the
			// compatibility branch.
			return CompatibleDataTypesForCubeRelationship.IsCompatible(pkColumn.DataType, fkColumn.DataType);
		}
	}
}
