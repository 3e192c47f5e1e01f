/*
 * Evaluates a single formula against a cube connection and returns one formatted cell. The formula
 * is first validated against the connection. A valid formula becomes a query with one column axis
 * holding the formula as a member, plus the supplied external filters. The diagnostic evaluator
 * gets two callbacks: one builds the MDX and executes it, the other refreshes dimensionality and
 * diagnoses the query. The first cell of the returned cell set is the answer, and validation
 * failures and OLAP errors come back as cells carrying an error message.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Olap.Mdx;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Events.QueryConditionEvents
{
	/// <summary>
	/// Registered through Autofac as one shared instance exposed as IFormulaQueryEvaluator; its
	/// only state is the injected evaluator.
	/// </summary>
	[SingleInstance(As = new[] {typeof (IFormulaQueryEvaluator)})]
	public class FormulaQueryEvaluator : IFormulaQueryEvaluator
	{
		private readonly IDiagnosticQueryEvaluator _diagnosticQueryEvaluator;

		public FormulaQueryEvaluator(IDiagnosticQueryEvaluator diagnosticQueryEvaluator)
		{
			_diagnosticQueryEvaluator = diagnosticQueryEvaluator;
		}

		public IFormattedCell Evaluate(Formula formula, IEnumerable<IFilterProvider> externalFilters, ICubeConnectionInfo connection)
		{
			// Without a connection no query can run, so an empty cell with a default number format
			// is returned.
			if (connection == null)
			{
				return new FormattedCell(new PelvazoCell(), new NumberFormat());
			}

			var cell = GetResult(formula, externalFilters, connection);

			return new FormattedCell(cell, new NumberFormat());
		}

		private PelvazoCell GetResult(Formula formula, IEnumerable<IFilterProvider> externalFilters, ICubeConnectionInfo connection)
		{
			// The formula is validated against the connection and if it fails, it returns a failing cell.
			FormulaValidationReport report = new FormulaValidator(formula).Validate(connection);
			if (!report.IsValid)
			{
				return new PelvazoCell {ErrorMessage = report.Message};
			}
			return RunQuery(formula, externalFilters, connection);
		}

		private PelvazoCell RunQuery(Formula formula, IEnumerable<IFilterProvider> externalFilters, ICubeConnectionInfo connection)
		{
			AnalysisQuery query;
			try
			{
				query = BuildQuery(formula, externalFilters);

				IPelvazoCellSet cellSet = _diagnosticQueryEvaluator.Evaluate<IPelvazoCellSet>(query, connection, () =>
				{
					return ExecuteQuery(query, connection);
				},
				() => RunDiagnostics(query, connection)
				);

				// The query has one column axis with one member, so the value sits in the first
				// cell.
				return cellSet.Cells[0][0];
			}
			catch (OlapException e)
			{
				// Only OlapException becomes an error cell; other exceptions from building or
				// executing reach the caller.
				return new PelvazoCell {ErrorMessage = e.Message};
			}
		}

		private static AnalysisQuery BuildQuery(Formula formula, IEnumerable<IFilterProvider> externalFilters)
		{
			AnalysisQuery query = new AnalysisQuery
			{
				Axes =
				{
					new Axis(AxisEnum.Columns)
				}
			};
			QueryPartBuilder.AddToSetListWithoutValidation(query.Axes[0].Sets, QueryPart.ToSet(new FormulaMember(formula)), -1);
			query.ExternalFilterProviders.AddRange(externalFilters);
			return query;
		}

		private static IPelvazoCellSet ExecuteQuery(AnalysisQuery query, ICubeConnectionInfo connection)
		{
			CacheableCellSetMdx mdx = query.GetMdx(connection, Array.Empty<string>(), PagingRectangle.None);
			//We catch the exception and returns a PelvazoCell instead
			return StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection).Execute(mdx, null);
		}

		private static void RunDiagnostics(AnalysisQuery query, ICubeConnectionInfo connection)
		{
			query.RefreshDimensionalityAndDiagnose(connection);
		}
	}
}
