/*
 * Wraps one MDX expression as a parenthesised group exposed through Bracketed. MdxSet.AddTuple
 * accepts this exact type and wraps it in a Tuple.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class Parenthesis : IMdxObject
    {
        private IMdxObject _bracketedExpression;

        public Parenthesis()
        {
        }

        public Parenthesis(IMdxObject newObject)
        {
            _bracketedExpression = newObject;
        }

        public IMdxObject Bracketed
        {
            get { return _bracketedExpression; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
