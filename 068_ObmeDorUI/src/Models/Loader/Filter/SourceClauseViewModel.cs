/*
 * Exposes one loader filter clause to the front end. Every property reads and writes the wrapped
 * LoaderClause directly, so edits here change the clause itself. The value side is a union of
 * column, literal or parameter: ExpressionType reports which case is present, and ValueExpression
 * reads or writes the text of that case.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.Filter;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Models.Loader.Filter
{
	[UsedInTypeScript]
	public class SourceClauseViewModel
	{
		private readonly LoaderClause _clause;

		internal SourceClauseViewModel(LoaderClause clause, IReadOnlyList<Guid> path)
		{
			Path = path;
			_clause = clause;
		}

		public Guid Id => _clause.Id;
		/// <summary>
		/// Ids of the enclosing groups, supplied by the creator and set only in the constructor.
		/// </summary>
		public IReadOnlyList<Guid> Path { get; private set; }

		public string ColumnName
		{
			get => _clause.ColumnName;
			set => _clause.ColumnName = value;
		}

		public bool Not
		{
			get => _clause.Not;
			set => _clause.Not = value;
		}

		public OperatorType Operator
		{
			get => _clause.Operator;
			set => _clause.Operator = value;
		}

		public ClauseExpressionType ExpressionType
		{
			// A null ValueExpression is reported as Empty.
			get => _clause.ValueExpression?.Match(
				column => ClauseExpressionType.Column,
				literal => ClauseExpressionType.Literal,
				parameter => ClauseExpressionType.Parameter)
			       ?? ClauseExpressionType.Empty;
			set
			{
				// Setting the type that is already present does nothing, so the existing text is
				// kept. Any other type replaces the expression with a new one from the factory,
				// and the old text is dropped.
				if (value == ExpressionType)
				{
					return;
				}

				_clause.ValueExpression = new SourceClauseExpressionFactory().CreateClauseExpression(value);
			}
		}

		public string ValueExpression
		{
			get => _clause.ValueExpression?.Match(
				column => column.ColumnName,
				literal => literal.Value,
				parameter => parameter.Name.Value);
			// When no expression exists the setter silently does nothing, so ExpressionType must
			// be set before a value can be stored. A parameter value is wrapped in a new
			// ParameterName.
			set => _clause.ValueExpression?.Switch(
				column => { column.ColumnName = value; },
				literal => { literal.Value = value; },
				parameter => { parameter.Name = new ParameterName(value); });
		}
	}
}
