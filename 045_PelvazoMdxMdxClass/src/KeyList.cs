/*
 * Keeps an ordered collection of key expression nodes that grows through AddExpression or direct
 * use of KeyExpressionList, and passes itself to a visitor.
 */
#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for KeyList.
    /// </summary>
    public class KeyList : IMdxObject
    {
        private Collection<IMdxObject> _keyExpressionList = new Collection<IMdxObject>();

        public KeyList()
        {
        }

        public KeyList(IMdxObject newKeyExpressionList)
        {
            _keyExpressionList.Add(newKeyExpressionList);
        }

        public KeyList(Collection<IMdxObject> newList)
        {
            // Keeps the caller's collection, not a copy, so adds through either reference show in
            // both; passing null makes AddExpression throw NullReferenceException.
            _keyExpressionList = newList;
        }

        public void AddExpression(IMdxObject newExpression)
        {
            _keyExpressionList.Add(newExpression);
        }

        public Collection<IMdxObject> KeyExpressionList
        {
            get { return _keyExpressionList; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
