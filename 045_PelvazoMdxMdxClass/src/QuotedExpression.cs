/*
 * Wraps an expression together with the quotation mark used around it. The mark defaults to a
 * single quote when none is given, and both values are read-only after construction.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class QuotedExpression : IMdxObject
    {
        private IMdxObject _expression;

        private string _quotationMark = "'";

        public QuotedExpression()
        {
        }

        /// <summary>
        /// The mark comes first and the expression second; passing null as the mark replaces the
        /// default with null.
        /// </summary>
        public QuotedExpression(string newQuotationMark, IMdxObject newExpression)
        {
            _expression = newExpression;
            _quotationMark = newQuotationMark;
        }

        public QuotedExpression(IMdxObject newExpression)
        {
            _expression = newExpression;
        }

        public IMdxObject Expression
        {
            get { return _expression; }
        }

        public string QuotationMark
        {
            get { return _quotationMark; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
