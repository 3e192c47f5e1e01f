/*
 * Warning rule that flags a mapping whose two column types are compatible but are not the same
 * concrete type, such as a date key mapped to a date-time column. It gives no verdict when
 * anything fails to resolve, when the types are incompatible, or when the mapping matches its
 * original source column mapping as judged by the factory's judge.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	public class RelationshipColumnMappingDataTypesSameValidationRule : IValidationRule
	{
		private readonly ICubeRelationship _cubeRelationship;
		/// <summary>
		/// Creates a judge for each Validate call, bound to that call's two schemas.
		/// </summary>
		private readonly IRelationshipMappingMatchesSourceMappingJudgeFactory _relationshipMappingMatchesSourceMappingJudgeFactory;
		private readonly IPipelineTableSchema _foreignKeySchema;

		public RelationshipColumnMappingDataTypesSameValidationRule(IValidationContext validationContext,
			ICubeRelationship relationship,
			IRelationshipMappingMatchesSourceMappingJudgeFactory relationshipMappingMatchesSourceMappingJudgeFactory, IPipelineTableSchema foreignKeySchema)
		{
			_cubeRelationship = relationship;
			_relationshipMappingMatchesSourceMappingJudgeFactory = relationshipMappingMatchesSourceMappingJudgeFactory;
			_foreignKeySchema = foreignKeySchema;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipMappingContainsDifferentDataTypes;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Warning;

		public IStringFormatArguments MessageArguments => new StringFormatArguments(_cubeRelationship.Name.DefaultCultureValue)
				.Add(ValidationContext.CubeRelationshipMapping.PrimaryKey.Name)
				.Add(ValidationContext.CubeRelationshipMapping.ForeignKey.Name);

		public bool? Validate()
		{
			var primaryKeyPipeline = _cubeRelationship.ResolvePrimaryKey();
			if (primaryKeyPipeline == null) return null;

			var primaryKeySchema = primaryKeyPipeline.Schema;
			var primaryKeyColumn = ValidationContext.CubeRelationshipMapping.PrimaryKey.Resolve(primaryKeySchema);
			if (primaryKeyColumn == null) return null;

			var foreignKeyColumn = ValidationContext.CubeRelationshipMapping.ForeignKey.Resolve(_foreignKeySchema);
			if (foreignKeyColumn == null) return null;
			// Incompatible pairs are the ones RelationshipColumnMappingDataTypesMatchRule reports
			// as errors, so this rule stays silent on them instead of adding a warning.
			if (!CompatibleDataTypesForCubeRelationship.IsCompatible(primaryKeyColumn.DataType, foreignKeyColumn.DataType))
			{
				return null;
			}

			// The foreign-key schema is passed first and the primary-key schema second, the order
			// the factory's Create takes them in.
			var judge = CreateRelationshipMappingMatchesSourceMappingJudge(
				_foreignKeySchema,
				primaryKeySchema);

			// A mapping that matches the original source mapping is not warned about, even when
			// its types differ.
			if (MatchesSourceMapping(judge, primaryKeyColumn, foreignKeyColumn))
			{
				return null;
			}
			// Compares runtime classes. Example: a picklist key mapped to an integer column may
			// pass the compatibility check through MatchKind, but the classes differ, so the
			// result is false and a warning follows.
			return primaryKeyColumn.DataType.GetType() == foreignKeyColumn.DataType.GetType();
		}

		private IRelationshipMappingMatchesSourceMappingJudge CreateRelationshipMappingMatchesSourceMappingJudge(
			IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema)
		{
			return _relationshipMappingMatchesSourceMappingJudgeFactory.Create(fkSchema, pkSchema);
		}

		private bool MatchesSourceMapping(
			IRelationshipMappingMatchesSourceMappingJudge judge,
			Relational.IColumn pkColumn, Relational.IColumn fkColumn)
		{
			// When there is no original source mapping, the && skips the judge and the result is
			// false. The judge receives the foreign-key column before the primary-key column.
			return ValidationContext.CubeRelationshipMapping.OriginalSourceColumnMapping != null &&
				   judge.MappingMatchesSourceMapping(fkColumn, pkColumn,
					   ValidationContext.CubeRelationshipMapping.OriginalSourceColumnMapping);
		}
	}
}
