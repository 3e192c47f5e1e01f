/*
 * Error rule that checks whether the mapping's chosen foreign-key column can be found in the
 * supplied foreign-key schema. When no column is chosen it gives no verdict, and Validator reports
 * only a false result.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	internal class ForeignKeyColumnExistsValidationRule : IValidationRule
	{
		private readonly ICubeRelationship _relationship;
		private readonly IPipelineTableSchema _foreignKeySchema;

		public ForeignKeyColumnExistsValidationRule(IValidationContext validationContext,
			ICubeRelationship relationship, IPipelineTableSchema foreignKeySchema)
		{
			_relationship = relationship;
			_foreignKeySchema = foreignKeySchema;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipFkColumnMissing;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// Built anew on every read, in the order relationship name, foreign-key name, pipeline
		/// display name.
		/// </summary>
		public IStringFormatArguments MessageArguments =>
			new StringFormatArguments(
				_relationship.Name.DefaultCultureValue)
				.Add(ValidationContext.CubeRelationshipMapping.ForeignKey.Name)
				.Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

		public bool? Validate()
		{
			// A chosen column id that no longer resolves against the schema is what makes this
			// false.
			return ValidationContext.CubeRelationshipMapping.ForeignKey.ColumnId == null
				? (bool?) null
				: ValidationContext.CubeRelationshipMapping.ForeignKey.Resolve(_foreignKeySchema) != null;
		}
	}
}
