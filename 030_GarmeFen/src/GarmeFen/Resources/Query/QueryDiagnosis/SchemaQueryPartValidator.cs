/*
 * Flags query parts that the cube definition does not contain, and builds the user-facing and
 * internal messages for them. Diagnose calls SchemaQueryPartExistsInCube and, on failure, passes
 * the nearest enclosing ISet from the ancestry so the message can name that set.
 * CreateNotInCubeDiagnosis is public and static, and every diagnosis it builds carries
 * QueryPartParityFailure.
 */
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;


#nullable enable


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	public class SchemaQueryPartValidator : QueryDiagnosisValidator
	{
		private ICubeDefinition CubeDef { get; }


		public SchemaQueryPartValidator(ICubeDefinition cubeDef)
		{
			CubeDef = cubeDef;
		}


		public override QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry)
		{
			if (!queryPart.SchemaQueryPartExistsInCube(CubeDef))
			{
				return CreateNotInCubeDiagnosis(queryPart, ancestry.OfType<ISet>().FirstOrDefault());
			}

			return null;
		}


		public static QueryPartDiagnosis CreateNotInCubeDiagnosis(IQueryPart missingQueryPart, ISet? containingSet = null)
		{
			string? simpleErrorMessage = null;
			string? detailedInternalErrorMessage = null;

			if (missingQueryPart is IHasAUniqueName hasAUniqueName)
			{
				// The first arm the part matches picks the template, so for a type matching
				// several arms the order decides. A unique-named type with no arm falls back to
				// Error_Query below.
				string? errorMsgFormatDetailed = missingQueryPart switch
				{
					Measure => QueryText.Error_MeasureNotFound,
					Member => QueryText.Error_MemberNotFound,
					DimensionAttribute => QueryText.Error_DimensionAttributeNotFound,
					Hierarchy => QueryText.Error_HierarchyNotFound,
					Level => QueryText.Error_LevelNotFound,
					NamedSet => QueryText.Error_NamedSetNotFound,
					Dimension => QueryText.Error_DimensionNotFound,
					_ => null
				};

				simpleErrorMessage = errorMsgFormatDetailed;
				// A containing set that is a QueryPartWrapper is treated as a named set and left
				// out of both messages.
				bool isInNamedSet = containingSet is QueryPartWrapper;
				string withinSet = containingSet is null || isInNamedSet ? string.Empty : QueryText.Error_WithinTheSet.FormatWith(containingSet.Caption);
				string atWithinSet = containingSet is null || isInNamedSet ? string.Empty : $", in set '{containingSet.Caption}'";

				if (simpleErrorMessage != null)
				{
					simpleErrorMessage = simpleErrorMessage.FormatWith(hasAUniqueName.UniqueName, withinSet);
				}

				// A Member with unique name [Product].[Color].&[Red] inside set Top Sellers gives
				// "Member with unique name [Product].[Color].&[Red], in set 'Top Sellers' wasn't
				// found in the cube."
				detailedInternalErrorMessage = $"{missingQueryPart.GetType().Name} with unique name {hasAUniqueName.UniqueName}{atWithinSet} wasn't found in the cube.";
			}
			else if (missingQueryPart is MeasureGroup measureGroup)
			{
				simpleErrorMessage = QueryText.Error_MeasureGroupNotFound.FormatWith(measureGroup.MeasureGroupName);
				detailedInternalErrorMessage = $"Measure Group with name '{measureGroup.MeasureGroupName}' wasn't found in the cube.";
			}
			else if (missingQueryPart is MemberProperty memberProperty)
			{
				simpleErrorMessage = QueryText.Error_MemberPropertyNotFound.FormatWith(memberProperty.PropertyName);
				detailedInternalErrorMessage = $"Member Property with name '{memberProperty.PropertyName}' wasn't found in the cube.";
			}

			// These fallbacks cover parts of any other type, so both messages are non-null by the
			// time the diagnosis is built.
			simpleErrorMessage ??= global::Pelvazo.Query.QueryText.Error_Query;
			detailedInternalErrorMessage ??= $"QueryPart with unexpected type of {missingQueryPart.GetType().FullName} wasn't found in the cube.";

			return new QueryPartDiagnosis(missingQueryPart, detailedInternalErrorMessage, simpleErrorMessage, OlapErrorCode.QueryPartParityFailure);
		}


		/// <summary>
		/// Matches the same three kinds that get specific messages in CreateNotInCubeDiagnosis.
		/// </summary>
		public static bool QueryPartTypeIsValidatedBySchema(IQueryPart queryPart)
		{
			return queryPart is IHasAUniqueName or MemberProperty or MeasureGroup;
		}
	}
}
