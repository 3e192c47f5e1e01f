using System;
using ObmeDor.GrammarParsing.Parsing.Grammar;

namespace ObmeDor.SqlParser.Grammar
{
    public abstract class NamedNonTerminalBase : NonTerminal
    {
        private readonly Lazy<BnfExpression> _rule;

        protected abstract BnfExpression StatementDefinition();

        protected NamedNonTerminalBase(string name)
            : base(name)
        {
            // Deferred so StatementDefinition runs after derived constructors have set their
            // fields, and only once.
            _rule = new Lazy<BnfExpression>(StatementDefinition);
        }

        public override BnfExpression Rule
        {
            get => _rule.Value;
            // Assignments are dropped on purpose; the rule always comes from StatementDefinition.
            set
            {
            }
        }
    }
}
