using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;

#nullable enable

namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	/// <summary>
	/// Diagnoses a query part by running it on the cube on its own: each subclass says which query
	/// the part is tried in (GetQuery, usually GetTestMdx with its own query). A part the server
	/// refuses gets a diagnosis: the template's expected error when one matches, else the
	/// server's message. Written from its subclasses and DimensionalityCalculator.
	/// </summary>
	public abstract class QueryPartExecutionValidator : QueryDiagnosisValidator
	{
		protected QueryPartExecutionValidator(ICubeConnectionInfo connectionInfo, bool forPercolatingDynamicDimensionality)
		{
			ConnectionInfo = connectionInfo;
			ForPercolatingDynamicDimensionality = forPercolatingDynamicDimensionality;
		}

		protected ICubeConnectionInfo ConnectionInfo { get; }

		protected bool ForPercolatingDynamicDimensionality { get; }

		protected ICubeDefinition CubeDef => CubeDefinitionFactory.GetCubeDef(ConnectionInfo);

		/// <summary>The MDX that tries the part, in a filter (sub-cube) or on an axis.</summary>
		protected abstract string GetQuery(IQueryPart queryPart, bool executeInFilter);

		protected string GetTestMdx(IQueryPart queryPart, bool executeInFilter, IMdxQuery query) =>
			DimensionalityCalculator.GetTestMdx(queryPart, ConnectionInfo, query, executeInFilter, ForPercolatingDynamicDimensionality);

		/// <summary>
		/// A part counts as in a filter when one of its ancestors is the filter axis (an axis is
		/// named after its AxisEnum value).
		/// </summary>
		protected virtual bool IsInFilter(IEnumerable<IQueryPart> ancestry) =>
			ancestry.OfType<Axis>().Any(a => a.Sets.Name?.DefaultCultureValue == AxisEnum.Filter.ToString());

		/// <summary>Diagnosis of an axis whose hierarchies the other axis uses too; none by default.</summary>
		protected virtual QueryPartDiagnosis? GetDiagnosisForDimensionalityClash(IQueryPart queryPart) => null;

		public override QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry)
		{
			if (queryPart.IsNullOrEmpty())
				return null;

			if (queryPart is Axis)
				return GetDiagnosisForDimensionalityClash(queryPart);

			string mdx;
			try
			{
				mdx = GetQuery(queryPart, IsInFilter(ancestry));
				StaticAdomdDataManagerFactory.CreateAdomdDataManager(ConnectionInfo).ExecuteTest(mdx, nameof(QueryPartExecutionValidator));
			}
			catch (QueryPartDiagnosisException)
			{
				throw;
			}
			catch (Exception ex)
			{
				if (queryPart is TypedTemplateInstance typedTemplateInstance && CheckForExpectedErrors(typedTemplateInstance, ex) is { } expected)
					return expected;
				return new QueryPartDiagnosis(queryPart, ex.Message, ex.Message, OlapErrorCode.FormulaIsMalformed);
			}
			return null;
		}

		/// <summary>
		/// The template's expected error whose match text the server's message contains, as a
		/// diagnosis with the template's messages; null when none matches.
		/// </summary>
		public static QueryPartDiagnosis? CheckForExpectedErrors(TypedTemplateInstance typedTemplateInstance, Exception exception)
		{
			var template = typedTemplateInstance.TemplateResource as ExpressionTemplate;
			var expected = template?.ExpectedErrors.FirstOrDefault(e =>
				e.ErrorMatch != null && !string.IsNullOrEmpty(e.ErrorMatch.Value) &&
				exception.Message.IndexOf(e.ErrorMatch.Value, StringComparison.OrdinalIgnoreCase) >= 0);
			if (expected == null)
				return null;
			return new QueryPartDiagnosis(typedTemplateInstance, exception.Message, expected.AdvancedErrorMessage?.Value,
				OlapErrorCode.ExpectedError, expected.SimpleErrorMessage?.Value, expected.HelpLink);
		}
	}
}
