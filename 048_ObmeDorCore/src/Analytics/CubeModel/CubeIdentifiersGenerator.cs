/*
 * Builds valid cube identifiers by passing every name through INameChecker.GetValidName. The
 * Generate methods first pick a source name: a column's database name, the pipeline's derived
 * database name or a hierarchy's default-culture name. The Sanitize methods pass an already typed
 * name straight through, so every name is validated by the same rules.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;


namespace ObmeDor.Core.Analytics.CubeModel
{
	public class CubeIdentifiersGenerator : ICubeIdentifiersGenerator
	{
		/// <summary>
		/// Protected, so derived generators can reuse the same checker.
		/// </summary>
		protected readonly INameChecker NameChecker;

		public CubeIdentifiersGenerator(INameChecker nameChecker)
		{
			NameChecker = nameChecker;
		}

		public string GenerateHierarchyName(IHierarchyAnalytics hierarchy)
		{
			// Only the default-culture value is used; other translations of the hierarchy name
			// never reach the identifier.
			return NameChecker.GetValidName(hierarchy.Name.DefaultCultureValue);
		}

		public string GenerateHierarchyLevelName(string name)
		{
			return NameChecker.GetValidName(name);
		}

		public string GenerateDimensionAttributeName(IColumn column)
		{
			return NameChecker.GetValidName(column.Name.Database);
		}

		public string SanitizeDimensionAttributeName(AttributeName attributeName)
		{
			return NameChecker.GetValidName(attributeName);
		}

		public string SanitizeColumnName(CColumnName columnName)
		{
			return NameChecker.GetValidName(columnName);
		}

		public string SanitizeHierarchyName(HierarchyName name)
		{
			return NameChecker.GetValidName(name);
		}

		public string SanitizeRoleName(string roleName)
		{
			return NameChecker.GetValidName(roleName);
		}

		public string SanitizeCubeDimensionName(CubeDimensionName cubeDimensionName)
		{
			return NameChecker.GetValidName(cubeDimensionName);
		}

		public string GenerateMeasureGroupName(IPipeline pipeline)
		{
			// Uses the same source as GenerateDimensionName, so one pipeline's measure group and
			// dimension receive identical names.
			return NameChecker.GetValidName(pipeline.DerivedPipelineName.Database);
		}

		public string SanitizeMeasureGroupName(MeasureGroupName measureGroupName)
		{
			return NameChecker.GetValidName(measureGroupName);
		}

		public string GenerateDimensionName(IPipeline pipeline)
		{
			return NameChecker.GetValidName(pipeline.DerivedPipelineName.Database);
		}

		public string SanitizeMeasureName(CMeasureName measureName)
		{
			return NameChecker.GetValidName(measureName);
		}
	}
}
