/*
 * Error rule that fails when another mapping of the same relationship resolves to the same
 * primary-key column as the mapping in the validation context.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	internal class PrimaryKeyColumnUniqueValidationRule : IValidationRule
	{
		private readonly ICubeRelationship _relationship;

		public PrimaryKeyColumnUniqueValidationRule(IValidationContext validationContext,
			ICubeRelationship relationship)
		{
			_relationship = relationship;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipPkColumnNotUnique;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue)
				.Add(ValidationContext.CubeRelationshipMapping.PrimaryKey.Name);

		public bool? Validate()
		{
			// Without a valid primary-key reference there is no schema to resolve columns against,
			// so no verdict.
			if (_relationship.PrimaryKeyReference == null ||
				_relationship.PrimaryKeyReference.IsValid == false)
			{
				return null;
			}

			var pkSchema = _relationship.ResolvePrimaryKey().Schema;
			var pkColumn = ValidationContext.CubeRelationshipMapping.PrimaryKey.Resolve(pkSchema);

			if (pkColumn == null) return null;

			// Except drops the current mapping, then None checks the rest. Example: mappings A and
			// B both resolve to column Id; validating A finds B, so the result is false.
			return _relationship.Mappings.Except(ValidationContext.CubeRelationshipMapping.ToEnumerable())
				.None(m => pkColumn.Equals(m.PrimaryKey.Resolve(pkSchema)));
		}
	}
}
