/*
 * Builds, once, the list of terms that can name a table, which ColumnName and TableName both read
 * through Terms(). A brace-delimited pipeline literal, a qualified identifier and a plain
 * identifier are always present. A $-delimited pipeline literal and an inTable choice are added
 * only when the constructor flag or the name list allows them.
 */
using System.Collections.Generic;
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;

namespace ObmeDor.SqlParser.Grammar
{
	public class TableTermsProvider
	{
		private readonly GrammarPartsFactory _grammarPartsFactory;
		private readonly bool _allowUnparsedPipelineTokens;
		private readonly IEnumerable<string> _pelvazoTableNames;
		/// <summary>
		/// Materialising the sequence once keeps every caller on the same term objects instead of
		/// building new non-terminals on each call.
		/// </summary>
		private readonly System.Lazy<IReadOnlyList<BnfTerm>> _termsLazy;

		public TableTermsProvider(GrammarPartsFactory grammarPartsFactory, bool allowUnparsedPipelineTokens, IEnumerable<string> pelvazoTableNames)
		{
			_grammarPartsFactory = grammarPartsFactory;
			_allowUnparsedPipelineTokens = allowUnparsedPipelineTokens;
			_pelvazoTableNames = pelvazoTableNames;
			_termsLazy = new System.Lazy<IReadOnlyList<BnfTerm>>(() => InnerTerms().ToList());
		}

		public IReadOnlyList<BnfTerm> Terms()
		{
			return _termsLazy.Value;
		}

		private IEnumerable<BnfTerm> InnerTerms()
		{
			yield return CreatePipelineIdentifier();
			if (_allowUnparsedPipelineTokens)
			{
				yield return CreateTokenPipelineIdentifier();
			}

			// Checked first because Aggregate throws on an empty sequence.
			if (_pelvazoTableNames.Any())
				yield return CreateInIdentifier();

			yield return CreateQualifiedTableName();
			yield return _grammarPartsFactory.Identifier;
		}

		private NonTerminal CreateQualifiedTableName()
		{
			var qualifiedTableName = _grammarPartsFactory.CreateNonTerminal<QualifiedTableNameNode>("qualifiedTableName");
			qualifiedTableName.Rule = _grammarPartsFactory.Identifier + _grammarPartsFactory.Dot + _grammarPartsFactory.Identifier;
			return qualifiedTableName;
		}

		private NonTerminal CreateInIdentifier()
		{
			var inIdentifier = new NonTerminal("inTable") { AstConfig = { NodeType = typeof(InTableNode) } };
			// Each listed name becomes a term from GetTerm, so text matching one of them yields an
			// InTableNode.
			inIdentifier.SetFlag(TermFlags.NoAstNode, false);
			inIdentifier.Rule = _pelvazoTableNames.Select(_grammarPartsFactory.GetTerm).Select(term => new BnfExpression(term)).Aggregate((agg, e) => agg | e);
			return inIdentifier;
		}

		private static StringLiteral CreatePipelineIdentifier()
		{
			var pipelineIdentifier = new StringLiteral("pipeline");
			// Matches text between { and }, e.g. {abc}, producing a PipelineTableNode.
			pipelineIdentifier.AddStartEnd("{", "}", StringOptions.None);
			pipelineIdentifier.AstConfig.NodeType = typeof(PipelineTableNode);
			pipelineIdentifier.SetFlag(TermFlags.NoAstNode, false);
			return pipelineIdentifier;
		}

		private static StringLiteral CreateTokenPipelineIdentifier()
		{
			var pipelineIdentifier = new StringLiteral("pipeline");
			// The same marker starts and ends the literal: $abc$ becomes an
			// UnparsedPipelineTableNode.
			pipelineIdentifier.AddStartEnd("$", StringOptions.None);
			pipelineIdentifier.AstConfig.NodeType = typeof(UnparsedPipelineTableNode);
			pipelineIdentifier.SetFlag(TermFlags.NoAstNode, false);
			return pipelineIdentifier;
		}
	}
}
