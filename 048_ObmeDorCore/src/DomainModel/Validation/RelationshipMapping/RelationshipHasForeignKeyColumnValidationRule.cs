/*
 * Error rule that fails when the mapping has no foreign-key column chosen. Unlike its neighbours
 * it always returns true or false, never null.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	public class RelationshipHasForeignKeyColumnValidationRule : IValidationRule
	{
		private readonly ICubeRelationship _cubeRelationship;

		public RelationshipHasForeignKeyColumnValidationRule(IValidationContext validationContext,
			ICubeRelationship relationship)
		{
			_cubeRelationship = relationship;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipHasNoFkColumn;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// Names the relationship and the context pipeline's display name, since there is no column
		/// name to show.
		/// </summary>
		public IStringFormatArguments MessageArguments => new StringFormatArguments(_cubeRelationship.Name.DefaultCultureValue)
			.Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

		public bool? Validate()
		{
			return ValidationContext.CubeRelationshipMapping.ForeignKey.ColumnId != null;
		}
	}
}
