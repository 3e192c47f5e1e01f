using System;
using Irony.Parsing;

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

        /// <summary>
        /// The parser reads Rule as a field, so the grammar sets it from StatementDefinition once
        /// all its parts exist; the rule always comes from StatementDefinition.
        /// </summary>
        public void DefineRule()
        {
            Rule = _rule.Value;
        }
    }
}
