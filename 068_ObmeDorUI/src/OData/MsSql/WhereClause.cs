/*
 * Translates a parsed OData $filter tree into a SQL Server WHERE clause, plus the SqlParameter
 * list that its constants need. Build walks the tree once, so ToString and Parameters are complete
 * whenever they are read. AppendQueryNode dispatches on node kind to one writer per kind. Each
 * writer appends SQL text to a shared StringBuilder and recurses into child nodes. Unsupported
 * node kinds, operators, functions and constant types throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Pelvazo.Collections;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
	public class WhereClause
	{
		private readonly IEdmModelMapping _mapping;
		private readonly EdmEntityType _entityType;
		private readonly FilterClause _filter;
		private string _clause;
		private readonly List<SqlParameter> _parameters = new List<SqlParameter>();

		private WhereClause(IEdmModelMapping mapping, EdmEntityType entityType, FilterClause filter)
		{
			_mapping = mapping;
			_entityType = entityType;
			_filter = filter;
		}

		/// <summary>
		/// The constructor is private, so this is the only way to get an instance, and the clause
		/// is always built before use.
		/// </summary>
		public static WhereClause Build(
			IEdmModelMapping mapping,
			EdmEntityType entityType,
			FilterClause filter)
		{
			var whereClause = new WhereClause(mapping, entityType, filter);
			whereClause.Build();
			return whereClause;
		}

		/// <summary>
		/// With a null filter, the clause stays an empty string and no WHERE keyword is written.
		/// </summary>
		private void Build()
		{
			var queryBuilder = new StringBuilder();
			if (_filter != null)
			{
				queryBuilder.Append("WHERE ");
				AppendQueryNode(queryBuilder, _filter.Expression);
			}
			_clause = queryBuilder.ToString();
		}

		/// <summary>
		/// All supported functions, which can be handled in server side.
		/// </summary>
		public static readonly string[] SupportedFunctions =
		{
			// String functions
			"contains",
			"endswith",
			"startswith",
			"indexof",
			"trim",

			// Date functions
			"hour",
			"minute",
			"second",
			"date",
			"time",
			"totaloffsetminutes",
			"totalseconds",

			"length",
			"substring",
			"tolower",
			"toupper",
			"concat",
			"year",
			"month",
			"day",
			"now",
			"round",
			"floor",
			"ceiling"
		};

		public override string ToString()
		{
			return _clause;
		}

		public IReadOnlyList<SqlParameter> Parameters => _parameters;

		private void AppendQueryNode(StringBuilder builder, QueryNode node)
		{
			// A Convert node adds no CAST: its source is written as is, and any conversion is left
			// to SQL Server.
			switch (node.Kind)
			{
				case QueryNodeKind.Convert:
					AppendQueryNode(builder, ((ConvertNode) node).Source);
					break;
				case QueryNodeKind.Constant:
					AppendConstantNode(builder, (ConstantNode) node);
					break;
				case QueryNodeKind.BinaryOperator:
					AppendBinaryOperatorNode(builder, (BinaryOperatorNode) node);
					break;
				case QueryNodeKind.UnaryOperator:
					AppendUnaryOperatorNode(builder, (UnaryOperatorNode) node);
					break;
				case QueryNodeKind.SingleValuePropertyAccess:
					AppendSingleValuePropertyAccessNode(builder, (SingleValuePropertyAccessNode) node);
					break;
				case QueryNodeKind.SingleValueFunctionCall:
					AppendSingleValueFunctionCallNode(builder, (SingleValueFunctionCallNode) node);
					break;
				default:
					throw new ODataException("The '" + node.GetType().Name + "' node is not supported.");
			}
		}

		private void AppendConstantNode(StringBuilder builder, ConstantNode node)
		{
			if (node.Value == null)
			{
				builder.Append("NULL");
			}
			else
			{
				var parameterName = $"@p{_parameters.Count}";
				builder.Append(parameterName);
				_parameters.Add(new SqlParameter(parameterName,
						ToSqlType(node.TypeReference.PrimitiveKind()))
					{
						Value = ToClrValue(node.Value)
					});
			}
		}

		/// <summary>
		/// Date and TimeOfDay are OData library types, so they become a midnight DateTime and a
		/// TimeSpan; every other value passes through unchanged.
		/// </summary>
		private static object ToClrValue(object odataValue)
		{
			switch (odataValue)
			{
				case Date date:
					return new DateTime(date.Year, date.Month, date.Day);
				case TimeOfDay timeOfDay:
					return new TimeSpan(0,
						timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds,
						(int) timeOfDay.Milliseconds);
			}

			return odataValue;
		}

		/// <summary>
		/// Every binary node is wrapped in parentheses, so nesting keeps the OData precedence.
		/// leftStart records where the left operand begins, so a CASE WHEN can be inserted before
		/// it afterwards.
		/// </summary>
		private void AppendBinaryOperatorNode(StringBuilder builder, BinaryOperatorNode node)
		{
			builder.Append("(");
			var leftStart = builder.Length;
			AppendQueryNode(builder, node.Left);

			// contains, endswith and startswith already emit their own LIKE comparison, so a
			// comparison such as "eq true" after them compares a 1 or 0 made from that predicate
			// with the ordinary operator and skips the null handling.
			if (!IsMethodCall(node.Left))
			{
				var constantNode = GetConstantNode(node.Right);
				// Equal and NotEqual against a null constant become IS NULL and IS NOT NULL,
				// because = NULL yields unknown rather than true in SQL.
				if (constantNode != null && constantNode.Value == null)
				{
					if (node.OperatorKind == BinaryOperatorKind.Equal)
					{
						builder.Append(" IS ");
					}
					else if (node.OperatorKind == BinaryOperatorKind.NotEqual)
					{
						builder.Append(" IS NOT ");
					}
				}
				else
				{
					builder.Append(" " + ToSqlOperator(node.OperatorKind) + " ");
				}

				AppendQueryNode(builder, node.Right);
			}
			else
			{
				// contains(Name,'a') eq true becomes (CASE WHEN col LIKE ('%' + @p0 + '%') THEN 1
				// ELSE 0 END = @p1), with @p1 a bit. Other operators, such as and, follow the bare
				// predicate.
				if (node.OperatorKind == BinaryOperatorKind.Equal || node.OperatorKind == BinaryOperatorKind.NotEqual)
				{
					builder.Insert(leftStart, "CASE WHEN ");
					builder.Append(" THEN 1 ELSE 0 END");
				}
				builder.Append(" " + ToSqlOperator(node.OperatorKind) + " ");
				AppendQueryNode(builder, node.Right);
			}

			builder.Append(")");
		}

		/// <summary>
		/// NOT is the only accepted unary operator, and its operand is written right after it.
		/// </summary>
		private void AppendUnaryOperatorNode(StringBuilder builder, UnaryOperatorNode node)
		{
			builder.Append(ToSqlOperator(node.OperatorKind) + " ");
			AppendQueryNode(builder, node.Operand);
		}

		private void AppendSingleValuePropertyAccessNode(StringBuilder builder, SingleValuePropertyAccessNode node)
		{
			builder.Append(ODataHelper.SqlColumn(_mapping, _entityType, node.Property));
		}

		/// <summary>
		/// Each case writes the SQL Server form of one OData function and reads the arguments it
		/// needs by position.
		/// </summary>
		private void AppendSingleValueFunctionCallNode(StringBuilder builder, SingleValueFunctionCallNode node)
		{
			var parameters = node.Parameters.ToList();
			switch (node.Name)
			{
				// The value is joined to % wildcards with +, so contains(Name,'ab') becomes col
				// LIKE ('%' + @p0 + '%').
				case "contains":
					AppendQueryNode(builder, parameters[0]);
					builder.Append(" LIKE ('%' + ");
					AppendQueryNode(builder, parameters[1]);
					builder.Append(" + '%')");
					break;
				case "endswith":
					AppendQueryNode(builder, parameters[0]);
					builder.Append(" LIKE ('%' + ");
					AppendQueryNode(builder, parameters[1]);
					builder.Append(")");
					break;
				case "startswith":
					AppendQueryNode(builder, parameters[0]);
					builder.Append(" LIKE (");
					AppendQueryNode(builder, parameters[1]);
					builder.Append(" + '%')");
					break;
				// CHARINDEX takes the search value first and counts from 1, returning 0 when the
				// value is absent. So the arguments are swapped and 1 is subtracted:
				// indexof('abc','b') gives 2 - 1 = 1, and a missing value gives -1.
				case "indexof":
					builder.Append("(CHARINDEX(");
					AppendQueryNode(builder, parameters[1]);
					builder.Append(", ");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(") - 1)");
					break;
				case "trim":
					builder.Append("LTRIM(RTRIM(");
					AppendQueryNode(builder, parameters[0]);
					builder.Append("))");
					break;
				// The OData function name is used directly as the DATEPART unit.
				case "hour":
				case "minute":
				case "second":
					builder.Append("DATEPART(" + node.Name + ", ");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(")");
					break;
				// The OData function name is used directly as the SQL Server target type.
				case "date":
				case "time":
					builder.Append("CAST(");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(" AS " + node.Name + ")");
					break;
				// DATEPART with TZoffset gives the offset in minutes.
				case "totaloffsetminutes":
					builder.Append("DATEPART(TZoffset, ");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(")");
					break;
				// Counts seconds from SQL Server's zero date, written as 0.
				case "totalseconds":
					builder.Append("DATEDIFF(second, 0, ");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(")");
					break;
				// OData offsets start at 0 and SQL Server's start at 1, so 1 is added:
				// substring(Name, 2) starts at the third character.
				case "substring":
					builder.Append("SUBSTRING(");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(", ");
					AppendQueryNode(builder, parameters[1]);
					builder.Append(" + 1, ");
					if (parameters.Count > 2)
					{
						AppendQueryNode(builder, parameters[2]);
					}
					else
					{
						// With no length given, DATALENGTH counts bytes, which are never fewer
						// than the characters that remain, and SUBSTRING stops at the end of the
						// string.
						builder.Append("DATALENGTH(");
						AppendQueryNode(builder, parameters[0]);
						builder.Append(")");
					}
					builder.Append(")");
					break;
				// ROUND with 0 decimal places rounds to a whole number.
				case "round":
					builder.Append("ROUND(");
					AppendQueryNode(builder, parameters[0]);
					builder.Append(", 0)");
					break;
				// Each of these maps to a SQL Server function through ToSqlFunction, with its
				// arguments separated by commas. concat(A,B) becomes CONCAT(x, y), and now, which
				// has no arguments, becomes GETUTCDATE().
				case "tolower":
				case "toupper":
				case "ceiling":
				case "year":
				case "length":
				case "concat":
				case "month":
				case "floor":
				case "day":
				case "now":
					builder.Append(ToSqlFunction(node.Name) + "(");
					var i = 0;
					while (i < parameters.Count)
					{
						AppendQueryNode(builder, parameters[i]);
						if (i < parameters.Count - 1)
						{
							builder.Append(", ");
						}
						++i;
					}
					builder.Append(")");
					break;
				default:
					throw new ODataException("The function '" + node.Name + "' is not supported.");
			}
		}

		/// <summary>
		/// Only these three functions are written as bare LIKE predicates rather than values, which
		/// AppendBinaryOperatorNode checks for.
		/// </summary>
		private static bool IsMethodCall(SingleValueNode node)
		{
			return
				node is SingleValueFunctionCallNode call &&
				(call.Name == "contains" || call.Name == "endswith" || call.Name == "startswith");
		}

		/// <summary>
		/// Looks through any number of Convert wrappers, so a converted null still counts as a null
		/// constant; gives null for any node that is not a constant.
		/// </summary>
		private static ConstantNode GetConstantNode(SingleValueNode node)
		{
			return
				node is ConvertNode convertNode
					? GetConstantNode(convertNode.Source)
					: node as ConstantNode;
		}

		/// <summary>
		/// Any kind not listed here, such as Has, throws.
		/// </summary>
		private static string ToSqlOperator(BinaryOperatorKind operatorKind)
		{
			switch (operatorKind)
			{
				case BinaryOperatorKind.Or:
					return "OR";
				case BinaryOperatorKind.And:
					return "AND";
				case BinaryOperatorKind.Equal:
					return "=";
				case BinaryOperatorKind.NotEqual:
					return "<>";
				case BinaryOperatorKind.GreaterThan:
					return ">";
				case BinaryOperatorKind.GreaterThanOrEqual:
					return ">=";
				case BinaryOperatorKind.LessThan:
					return "<";
				case BinaryOperatorKind.LessThanOrEqual:
					return "<=";
				case BinaryOperatorKind.Add:
					return "+";
				case BinaryOperatorKind.Subtract:
					return "-";
				case BinaryOperatorKind.Multiply:
					return "*";
				case BinaryOperatorKind.Divide:
					return "/";
				case BinaryOperatorKind.Modulo:
					return "%";
				default:
					throw new ODataException(string.Format("The operator '{0}' is not supported.", operatorKind));
			}
		}

		private static string ToSqlOperator(UnaryOperatorKind operatorKind)
		{
			if (operatorKind != UnaryOperatorKind.Not)
			{
				throw new ODataException(string.Format("The operator '{0}' is not supported.", operatorKind));
			}
				
			return "NOT";
		}

		/// <summary>
		/// now maps to GETUTCDATE, so comparisons with it use UTC time.
		/// </summary>
		private static string ToSqlFunction(string functionName)
		{
			switch (functionName)
			{
				case "length":
					return "LEN";
				case "tolower":
					return "LOWER";
				case "toupper":
					return "UPPER";
				case "now":
					return "GETUTCDATE";
				// Names such as YEAR, MONTH, FLOOR, CEILING and CONCAT are the same in SQL Server,
				// so they are only upper-cased.
				default:
					// This is generally the same
					return functionName.ToUpperInvariant();
			}
		}

		/// <summary>
		/// Byte and SByte both map to TinyInt. Any kind not listed, such as Duration, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private SqlDbType ToSqlType(EdmPrimitiveTypeKind edmType)
		{
			switch (edmType)
			{
				case EdmPrimitiveTypeKind.Binary:
					return SqlDbType.Binary;
				case EdmPrimitiveTypeKind.Boolean:
					return SqlDbType.Bit;
				case EdmPrimitiveTypeKind.Byte:
					return SqlDbType.TinyInt;
				case EdmPrimitiveTypeKind.DateTimeOffset:
					return SqlDbType.DateTimeOffset;
				case EdmPrimitiveTypeKind.Decimal:
					return SqlDbType.Decimal;
				case EdmPrimitiveTypeKind.Double:
					return SqlDbType.Float;
				case EdmPrimitiveTypeKind.Guid:
					return SqlDbType.UniqueIdentifier;
				case EdmPrimitiveTypeKind.Int16:
					return SqlDbType.SmallInt;
				case EdmPrimitiveTypeKind.Int32:
					return SqlDbType.Int;
				case EdmPrimitiveTypeKind.Int64:
					return SqlDbType.BigInt;
				case EdmPrimitiveTypeKind.SByte:
					return SqlDbType.TinyInt;
				case EdmPrimitiveTypeKind.Single:
					return SqlDbType.Real;
				case EdmPrimitiveTypeKind.String:
					return SqlDbType.NVarChar;
				case EdmPrimitiveTypeKind.TimeOfDay:
					return SqlDbType.Time;
				case EdmPrimitiveTypeKind.Date:
					return SqlDbType.Date;
			}

			throw new ArgumentOutOfRangeException(nameof(edmType), edmType, null);
		}
	}
}
