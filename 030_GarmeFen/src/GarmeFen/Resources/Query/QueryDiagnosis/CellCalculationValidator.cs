/*
 * Checks each calculation of an AnalysisQuery by running a test MDX query against the cube, and
 * turns execution errors into diagnoses for that calculation. Diagnose passes on only ICalculation
 * parts. ValidateCalculation builds a trimmed clone of Query that keeps the calculation and those
 * ahead of it, and ExecuteTestQuery sends its MDX through a fresh data manager. The first
 * calculation and the first formatting calculation get an extra check: if the query fails even
 * without calculations or formatting, no diagnosis is reported for them. On success the validator
 * marks the calculation valid itself.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Microsoft.AnalysisServices.AdomdClient;


#nullable enable


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	public class CellCalculationValidator : QueryDiagnosisValidator
	{
		public ICubeConnectionInfo ConnectionInfo { get; }
		public AnalysisQuery Query { get; }


		public CellCalculationValidator(ICubeConnectionInfo connectionInfo, AnalysisQuery query)
		{
			ConnectionInfo = connectionInfo;
			Query = query;
		}


		public override QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry)
		{
			if (queryPart is not ICalculation calculation)
			{
				return null;
			}

			return ValidateCalculation(calculation);
		}


		public QueryPartDiagnosis? ValidateCalculation(ICalculation calculation)
		{
			// Because of &&, only the first calculation pays for the extra test run. If even the
			// query stripped of sign flips, calculations and formatting calculations fails, the
			// error is not this calculation's, and null is returned.
			if (calculation.Equals(Query.Calculations.FirstOrDefault()) && FailsWithNoCalculations())
			{
				return null;
			}

			// The same rule applies to formatting: the first formatting calculation is not blamed
			// when the query already fails with every formatting calculation removed.
			if (calculation.Equals(Query.FormattingCalculations.FirstOrDefault()) && FailsWithNoCellFormatting())
			{
				return null;
			}

			return ValidateCalculationQuery(calculation, QueryWithoutSubsequentCalculations(calculation));
		}


		private bool FailsWithNoCalculations()
		{
			AnalysisQuery queryWithoutCalculations = (AnalysisQuery)Query.Clone();
			queryWithoutCalculations.SignFlips.Clear();
			queryWithoutCalculations.Calculations.Clear();
			queryWithoutCalculations.FormattingCalculations.Clear();

			return !CanExecuteTestQuery(queryWithoutCalculations);
		}


		private bool FailsWithNoCellFormatting()
		{
			AnalysisQuery queryWithoutFormattingCalculations = (AnalysisQuery)Query.Clone();
			queryWithoutFormattingCalculations.FormattingCalculations.Clear();
			return !CanExecuteTestQuery(queryWithoutFormattingCalculations);
		}


		private AnalysisQuery QueryWithoutSubsequentCalculations(ICalculation calculation)
		{
			AnalysisQuery analysisQuery = (AnalysisQuery)Query.Clone();

			// A regular calculation is tested with the calculations ahead of it and no formatting
			// calculations at all. A formatting calculation keeps every regular calculation and
			// drops only the formatting calculations that After yields for it.
			if (Query.Calculations.Contains(calculation))
			{
				analysisQuery.Calculations.RemoveRange(Query.Calculations.After(calculation));
				analysisQuery.FormattingCalculations.Clear();
			}
			else
			{
				analysisQuery.FormattingCalculations.RemoveRange(Query.FormattingCalculations.After(calculation));
			}

			return analysisQuery;
		}


		private QueryPartDiagnosis? ValidateCalculationQuery(ICalculation calculation, AnalysisQuery analysisQuery)
		{
			try
			{
				ExecuteTestQuery(analysisQuery);
			}
			catch (AdomdErrorResponseException ex)
			{
				// A missing name becomes an empty localizable string, so the localized message can
				// still be formatted.
				LocalizableString calcName = calculation.Name ?? new LocalizableString(string.Empty);
				
				if (ex.ErrorCode == -1056309167)
				{
					// -1056309167 indicates a failure to parse due to calling of an unrecognized function.
					return new QueryPartDiagnosis(
						calculation,
						technicalMessage: "Execution failed for calculation - calls an MDX function that does not exist",
						QueryText.Error_ExpressionTemplateXContainsCallsAFunctionThatDoesNotExists.FormatWith(calcName),
						errorCode: OlapErrorCode.ExpressionTemplateNotExecutable
					);
				}
				else
				{
					return new QueryPartDiagnosis(
						calculation,
						technicalMessage: "Execution failed for calculation - contains malformed MDX",
						QueryText.Error_ExpressionTemplateXContainsMalformedMdx_HasASResponse.FormatWith(calcName, ex.Message),
						errorCode: OlapErrorCode.ExpressionTemplateNotExecutable
					);
				}
			}
			catch (Pelvazo.Query.OlapException ex)
			{
				return new QueryPartDiagnosis(calculation, ex.LogMessage, ex.AdvancedErrorMessage, ex.ErrorCode, ex.SimpleErrorMessage, ex.HelpLink);
			}

			// Setting IsValid here makes QueryDiagnosisContainer skip the remaining validators for
			// this part, such as the execution validator that the factory adds after this one.
			calculation.IsValid = true;
			return null;
		}


		/// <summary>
		/// Only these two error kinds count as failure; any other exception propagates to the
		/// caller.
		/// </summary>
		private bool CanExecuteTestQuery(AnalysisQuery analysisQuery)
		{
			try
			{
				ExecuteTestQuery(analysisQuery);
			}
			catch (AdomdErrorResponseException)
			{
				return false;
			}
			catch (Pelvazo.Query.OlapException)
			{
				return false;
			}

			return true;
		}


		private void ExecuteTestQuery(AnalysisQuery analysisQuery)
		{
			IAdomdDataManager adomd = StaticAdomdDataManagerFactory.CreateAdomdDataManager(ConnectionInfo);
			// The cube name is wrapped in brackets, so a cube named Sales is written as [Sales] in
			// the generated MDX.
			string cubeAlias = $"[{ConnectionInfo.CubeName}]";
			string testMdx = analysisQuery.GetMdxCommandText(cubeAlias, ConnectionInfo);
			adomd.ExecuteTest(testMdx, string.Empty);
		}
	}
}
