using System.Collections;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The SelectExpression object contains an ArrayList for specifying SELECT ... ON ... statements in Mdx.  The ArrayList contains QueryExpressions.
    /// </summary>
    public class SelectExpression : IMdxObject
    {
        private ArrayList _QueryAxisClauseList = new ArrayList();

        public SelectExpression()
        {
        }

        public SelectExpression(ArrayList newList)
        {
            _QueryAxisClauseList = newList;
        }

        public ArrayList SelectStatement
        {
            get { return _QueryAxisClauseList; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            // Dispatched as a plain IMdxObject, so visitors see this through their general
            // overload.
            visitor.Visit((IMdxObject) this);
        }

        #endregion
    }
}
