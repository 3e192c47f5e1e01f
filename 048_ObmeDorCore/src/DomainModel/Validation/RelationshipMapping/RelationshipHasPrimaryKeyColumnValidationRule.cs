/*
 * Error rule that fails when the relationship resolves a primary-key pipeline but the mapping has
 * no primary-key column chosen; with no resolved pipeline it gives no verdict.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	public class RelationshipHasPrimaryKeyColumnValidationRule : IValidationRule
	{
		private readonly ICubeRelationship _cubeRelationship;

		public RelationshipHasPrimaryKeyColumnValidationRule(IValidationContext validationContext,
			ICubeRelationship relationship)
		{
			_cubeRelationship = relationship;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipHasNoPkColumn;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// Dereferences ResolvePrimaryKey() directly. It is read only for failing results, whose
		/// Validate already found a resolved pipeline.
		/// </summary>
		public IStringFormatArguments MessageArguments => new StringFormatArguments(
			_cubeRelationship.Name.DefaultCultureValue)
			.Add(_cubeRelationship.ResolvePrimaryKey().Name.Display.DefaultCultureValue);

		public bool? Validate()
		{
			return _cubeRelationship.ResolvePrimaryKey() == null
				? (bool?) null
				: ValidationContext.CubeRelationshipMapping.PrimaryKey.ColumnId != null;
		}
	}
}
