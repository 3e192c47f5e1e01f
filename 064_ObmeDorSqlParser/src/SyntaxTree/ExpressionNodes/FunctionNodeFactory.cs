/*
 * Chooses which FunctionNode subclass to create for a function call by its name: aggregate,
 * date-part, non-deterministic, or the plain FunctionNode for anything else.
 */
using System.Collections.Generic;
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.Grammar;
using Pelvazo.Text;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
	public class FunctionNodeFactory: IAstNodeFactory<FunctionNode>
	{
		private static readonly IEnumerable<string> AggregateFunctions = new[]
		{
			"Avg",
			"Min",
			"Max",
			"StDev",
			"StDevP",
			"Sum",
			"Var",
			"VarP"
		};

		private static readonly IEnumerable<string> FunctionsWithDatePart = new[]
		{
			"DATEDIFF",
			"DATENAME",
			"DATEPART",
			"DATEADD"
		};

		private static readonly IEnumerable<string> NonDeterministicFunctions = new[]
		{
			"GetDate",
			"NewId",
			"NewSequentialId"
		};

		public FunctionNode CreateAstNode(ParseTreeNode parseNode)
		{
			// Tokens under the first child are joined with dots, so dbo.Sum stays dbo.Sum, matches
			// no list and gives a plain FunctionNode.
			var functionName = parseNode.ChildNodes.First().ChildNodes.SelectMany(n => n.ChildNodes).Select(n => n.Token.Text).Join(".");

			// The lists share no name, so the order of the checks never changes the result.
			if (AggregateFunctions.Any(p => p.EqualsIgnoreCase(functionName)))
			{
				return new AggregateFunctionNode();
			}

			if (FunctionsWithDatePart.Any(p => p.EqualsIgnoreCase(functionName)))
			{
				return new DatePartFunctionNode();
			}

			if (NonDeterministicFunctions.Any(p => p.EqualsIgnoreCase(functionName)))
			{
				return new NonDeterministicFunctionNode();
			}

			return new FunctionNode();
		}
	}
}
