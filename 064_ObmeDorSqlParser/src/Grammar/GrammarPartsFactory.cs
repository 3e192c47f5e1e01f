/*
 * Wraps one Irony grammar and builds the literals, punctuation terms and non-terminals that other
 * grammar parts share, so every part registers its terms against the same grammar instance. The
 * constructor builds the literals first, then the type name and identifier parts, then the
 * punctuation terms. The helper methods pass list rules, operator registration and punctuation or
 * transient marking through to the wrapped grammar.
 */
using Irony.Ast;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser.Grammar
{
	using Grammar = global::Irony.Parsing.Grammar;

	public class GrammarPartsFactory
	{
		private readonly Grammar _targetGrammar;

		public GrammarPartsFactory( Grammar targetGrammar )
		{
			_targetGrammar = targetGrammar;

			Number = new NumberLiteral( "number", NumberOptions.AllowSign );
			HexNumber = new NumberLiteral( "hexNumber", NumberOptions.IntOnly | NumberOptions.Hex );
			// The 0x prefix switches scanning to hexadecimal, so 0x1F is read as an integer in
			// base 16.
			HexNumber.AddPrefix( "0x", NumberOptions.Hex );
			
			// A doubled quote stands for one quote, so 'it''s' yields it's, and with no escapes a
			// backslash stays literal.
			StringLiteral = new StringLiteral( "string", "'", StringOptions.AllowsDoubledQuote | StringOptions.AllowsLineBreak | StringOptions.NoEscapes );

			// TypeName and SqlIdentifier receive this factory while Comma, Dot and the parentheses
			// are still unset.
			TypeName = new TypeName( this );
			Identifier = new SqlIdentifier( this );

			Comma = GetPunctuationTerm( "," );
			Dot = GetPunctuationTerm( "." );
			OpenParen = GetPunctuationTerm( "(" );
			CloseParen = GetPunctuationTerm( ")" );
		}

		public NumberLiteral Number { get; private set; }
		public NumberLiteral HexNumber { get; private set; }
		public StringLiteral StringLiteral { get; private set; }
		public Terminal Empty => _targetGrammar.Empty;
		public Grammar TargetGrammar => _targetGrammar;
		public TypeName TypeName { get; private set; }
		public NamedNonTerminalBase Identifier { get; private set; }
		public Terminal Comma { get; private set; }
		public KeyTerm Dot { get; private set; }
		public Terminal OpenParen { get; private set; }
		public Terminal CloseParen { get; private set; }

		public BnfExpression DefinePlusRule( NonTerminal listNonTerminal, BnfTerm delimiter, BnfTerm listMember )
		{
			return _targetGrammar.MakePlusRule( listNonTerminal, delimiter, listMember );
		}

		public BnfExpression DefineStarRule( NonTerminal listNonTerminal, BnfTerm delimiter, BnfTerm listMember )
		{
			return _targetGrammar.MakeStarRule( listNonTerminal, delimiter, listMember );
		}

		public KeyTerm GetTerm( string text )
		{
			return _targetGrammar.ToTerm( text );
		}

		public KeyTerm GetPunctuationTerm( string text )
		{
			var term = _targetGrammar.ToTerm( text );
			// Punctuation is dropped from the parse tree, so AST nodes never receive this term as
			// a child.
			_targetGrammar.MarkPunctuation( term );
			return term;
		}

		public NonTerminal CreateNonTerminal( string name )
		{
			return new NonTerminal( name );
		}
		public NonTerminal CreateIgnoredNonTerminal( string name )
		{
			var result = new NonTerminal( name );
			// The whole non-terminal is marked as punctuation, so its subtree is left out of the
			// parent's children.
			_targetGrammar.MarkPunctuation( result );
			return result;
		}
		public NonTerminal CreateTransientNonTerminal( string name )
		{
			var result = CreateNonTerminal( name );
			// A transient node is replaced in the tree by its single child.
			_targetGrammar.MarkTransient( result );
			return result;
		}

		public NonTerminal CreateNonTerminal<T>( string name )
			where T : ISyntaxTreeNode
		{
			return new NonTerminal( name, typeof(T) );
		}

		public NonTerminal CreateNonTerminal<T>( string name, IAstNodeFactory<T> astNodeFactory )
			where T : ISyntaxTreeNode
		{
			// Each parse node gets an AST node from the supplied factory, which is then
			// initialised with the parse context.
			return new NonTerminal( name, ( context, parseNode ) =>
				{
					var node = astNodeFactory.CreateAstNode( parseNode );
					node.Init( context, parseNode );
				});
		}

		public void RegisterOperators( int precedence, params string[] opSymbols )
		{
			_targetGrammar.RegisterOperators( precedence, opSymbols );
			// Operator symbols are also treated as punctuation, so they do not appear as children
			// of expression nodes.
			_targetGrammar.MarkPunctuation( opSymbols );
		}

		public void RegisterNonGrammarTerminal( Terminal term )
		{
			_targetGrammar.NonGrammarTerminals.Add( term );
		}
	}
}
