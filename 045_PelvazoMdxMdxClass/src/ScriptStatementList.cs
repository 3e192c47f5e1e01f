using System.Collections.ObjectModel;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The StatementList object contains a collection of objects which will be used to print the MDX Statement Strings for that collection of objects.
    /// </summary>
    public class ScriptStatementList : IMdxObject
    {
        private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();

        public ScriptStatementList()
        {
        }

        public ScriptStatementList(IMdxObject item)
        {
            _expressionList.Add(item);
        }

        /// <summary>
        /// The given collection is used directly, not copied, so caller changes show here.
        /// </summary>
        public ScriptStatementList(Collection<IMdxObject> newList)
        {
            _expressionList = newList;
        }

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
