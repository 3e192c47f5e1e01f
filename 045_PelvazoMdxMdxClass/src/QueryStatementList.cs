/*
 * Holds an ordered list of MDX statements, which may include other QueryStatementList objects, for
 * visitors to walk through ExpressionList.
 */
using System.Collections.ObjectModel;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This object can contained other types (including other QueryStatementList objects which are then broken out when printed).
    /// </summary>
    public class QueryStatementList : IMdxObject
    {
        private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();

        public QueryStatementList()
        {
        }

        public QueryStatementList(IMdxObject item)
        {
            _expressionList.Add(item);
        }

        /// <summary>
        /// Keeps the caller's collection itself instead of copying it, so later changes made
        /// through either reference show up in both.
        /// </summary>
        public QueryStatementList(Collection<IMdxObject> newList)
        {
            _expressionList = newList;
        }

        /// <summary>
        /// Appends without a null check.
        /// </summary>
        public void AddExpression(IMdxObject newExpression)
        {
            _expressionList.Add(newExpression);
        }

        public Collection<IMdxObject> ExpressionList
        {
            get { return _expressionList; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
