/*
 * Holds the ordered MDX objects of one tuple. Function and Member append an object and return the
 * tuple for chaining, and MdxSet builds one-member tuples of this type when it wraps single
 * members.
 */
using System.Collections.ObjectModel;
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The Tuple class contains a collection of Mdx objects as interpretted by the MDX Specifications.
    /// </summary>
    public class Tuple : ITupleObject
    {
        private Collection<IMdxObject> _memberList = new Collection<IMdxObject>();

        public Tuple()
        {
        }

        /// <summary>
        /// Behaves like Member but accepts only an MdxFunction.
        /// </summary>
        public Tuple Function(MdxFunction newFunction)
        {
            _memberList.Add(newFunction);
            return this;
        }

        /// <summary>
        /// Accepts any IMdxObject, not only members, and appends null as given, whereas AddMember
        /// skips null.
        /// </summary>
        public Tuple Member(IMdxObject newTupleExpression)
        {
            _memberList.Add(newTupleExpression);
            return this;
        }

        public Collection<IMdxObject> ExpressionList
        {
            get { return _memberList; }
        }

        public void AddMember(IMdxObject newMemberExpression)
        {
            if (newMemberExpression != null)
            {
                _memberList.Add(newMemberExpression);
            }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion


    }
}
