/*
 * Wraps one MDX expression as a non-empty clause that visitors handle through a dedicated Visit
 * overload. The parameterless form leaves Expression null.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class NonemptyClause : IMdxObject
    {
        private IMdxObject _expression;

        public NonemptyClause()
        {
        }

        public NonemptyClause(IMdxObject newObject)
        {
            _expression = newObject;
        }

        public IMdxObject Expression
        {
            get { return _expression; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
