using System.Collections.ObjectModel;
using System.Linq;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This MemberKeyList class contains a collection of MemberKey objects which are used to define a whole or partial key from a set of member key (aka member property) values.
    /// </summary>
    public class MemberKeyList : IMemberElement
    {
        private Collection<MemberElement> _keyExpressionList = new Collection<MemberElement>();

        public MemberKeyList()
        {
        }

        public void Add(MemberElement newExpression)
        {
            _keyExpressionList.Add(newExpression);
        }

        public Collection<MemberElement> ElementList
        {
            get { return _keyExpressionList; }
        }

        public IMemberElement Clone()
        {
            var newElement = new MemberKeyList();

            foreach (MemberElement expression in _keyExpressionList)
            {
                // Each part is deep-copied, so the clone shares no MemberElement with the
                // original.
                newElement.Add(expression.Clone() as MemberElement);
            }
            return newElement;
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
