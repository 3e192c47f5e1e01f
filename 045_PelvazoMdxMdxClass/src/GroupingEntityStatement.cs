/*
 * Holds a group name, a mixed list node and an expression list as one tree node that a visitor
 * reaches through AcceptVisitor; the name and the mixed list are fixed by the constructor.
 */
#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for GroupingEntityStatement.
    /// </summary>
    public class GroupingEntityStatement : IMdxObject
    {
        private IMdxObject _groupName;
        private IMdxObject _mixedList;
        /// <summary>
        /// Created with the object, so ExpressionList never returns null; callers add to the
        /// returned collection, as there is no add method.
        /// </summary>
        private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();

        public GroupingEntityStatement()
        {

        }

        public GroupingEntityStatement(IMdxObject newGroupName, IMdxObject newMixedList)
        {
            _groupName = newGroupName;
            _mixedList = newMixedList;
        }

        public IMdxObject GroupName
        {
            get { return _groupName; }
        }

        public IMdxObject MixedList
        {
            get { return _mixedList; }
        }

        public Collection<IMdxObject> ExpressionList
        {
            get { return _expressionList; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
