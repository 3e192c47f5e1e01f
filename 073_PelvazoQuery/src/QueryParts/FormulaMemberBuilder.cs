namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Build formulas that join one or more query parts.
    /// </summary>
    public static class FormulaMemberBuilder
    {
        /// <summary>
        /// These parts are created once and the same instances are placed in every formula this
        /// class builds, so callers must treat them as shared and not edit them in place.
        /// </summary>
        private static readonly IQueryPart OpenBracket = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.OpenBracket);
        private static readonly IQueryPart CloseBracket = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CloseBracket);
        private static readonly IQueryPart SubtractOperator = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Subtract);
        private static readonly IQueryPart AddOperator = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Add);
        private static readonly IQueryPart DivideOperator = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Divide);

        /// <summary>
        /// Adds one integer to a valid QueryPart data value.
        /// </summary>
        /// <param name="queryPart">The query part whose value will have an integer appended to. Must be an as int queryPart.</param>
        /// <param name="valueToAdd">The integer to append.</param>
        public static FormulaMember Add(IQueryPart queryPart, int valueToAdd)
        {
            // The whole expression is wrapped in brackets so it keeps its meaning when nested in a
            // larger formula; for example a part with value 5 and 2 gives the pieces ( 5 + 2 ).
            var formula = new FormulaMember(FormulaType.Numeric, new[] {OpenBracket, queryPart, AddOperator, QueryPart.ToQueryPart(valueToAdd), CloseBracket});
            return formula;
        }

        /// <summary>
        /// Subtracts one integer from a valid QueryPart data value.
        /// </summary>
        /// <param name="queryPart">The query part whose value will have an integer subtracted from. Must be an as int queryPart.</param>
        /// <param name="valueToSubtract">The integer to subtract.</param>
        public static FormulaMember Subtract(IQueryPart queryPart, int valueToSubtract)
        {
            // Same bracketed layout as Add, with the minus operator; a part with value 5 and 2
            // gives ( 5 - 2 ).
            var formula = new FormulaMember(FormulaType.Numeric, new[] {OpenBracket, queryPart, SubtractOperator, QueryPart.ToQueryPart(valueToSubtract), CloseBracket });
            return formula;
        }

        /// <summary>
        /// Divides one QueryPart data value by another.
        /// </summary>
        /// <param name="left">The value to be divided.</param>
        /// <param name="right">The value to divide the left by.</param>
        public static FormulaMember Divide(IQueryPart left, IQueryPart right)
        {
            // Both operands are query parts, so no conversion is made; the result is ( left /
            // right ), and a zero divisor is not checked here.
            var formula = new FormulaMember(FormulaType.Numeric, new[] {OpenBracket, left, DivideOperator, right, CloseBracket});
            return formula;
        }
    }
}
