/*
 * Holds a cube name expression and a flag for whether a column part is present, both fixed at
 * construction and read-only. The parameterless form leaves the expression null and the flag
 * false.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class SessionCubeDimFromClause : IMdxObject
    {
        private IMdxObject _expression;

        private bool _column;

        public SessionCubeDimFromClause()
        {
        }

        public SessionCubeDimFromClause(IMdxObject newCubeName, bool columnPresent)
        {
            _expression = newCubeName;
            _column = columnPresent;
        }

        public IMdxObject Expression
        {
            get { return _expression; }
        }

        public bool ColumnPresent
        {
            get { return _column; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }



        #endregion
    }
}
