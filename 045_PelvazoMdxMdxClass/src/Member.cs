using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The Member class contains a collection of MemberElement objects which comprise an MDX MemberElement Object as defined in the MDX Specification.
    /// </summary>
    public class Member : IMemberObject
    {
        // At any given moment there can be at most one Intrinsic member property (technically.. 
        // it can also be blank - e.g. [Time].CurrentMember)

        private IMdxObject _intrinsicProperties;

        private Collection<IMemberElement> _nameList = new Collection<IMemberElement>();

        public Member()
        {
        }

        /// <summary>
        /// The given elements are copied into a new list, so later changes to the caller's
        /// collection do not affect this member; the elements themselves are shared.
        /// </summary>
        public Member(ICollection<IMemberElement> nameList)
        {
            _nameList = new Collection<IMemberElement>(nameList.ToList());
        }

        public Member Dimension(string newName)
        {
            _nameList.Add(new MemberElement(newName)
                              {ForceBrackets = true});
            return this;
        }

        public Member Dimension(string newName, string guid)
        {
            _nameList.Add(new MemberElement(newName)
                              {ForceBrackets = true}.SetGuid(guid));
            return this;
        }


        public Member Key(string newKey)
        {
            _nameList.Add(new MemberElement(newKey, true));
            return this;
        }

        /// <summary>
        /// A plain MemberElement whose name, upper-cased, matches an IntrinsicMemberProperty value
        /// is stored as the intrinsic property instead of as a path element. Bracketed elements are
        /// never treated this way. A second such element throws.
        /// </summary>
        public void Add(IMemberElement newExpression)
        {
            var me = newExpression as MemberElement;

            // A MemberElement with a null ElementName throws here.
            if (me != null && !me.ForceBrackets && System.Enum.IsDefined(typeof(IntrinsicMemberProperty), me.ElementName.ToUpperInvariant()))
            {
                if (IntrinsicMemberProperties == null)
                {
                    IntrinsicMemberProperties = me;
                    return;
                }
                else
                {
                    throw new System.InvalidOperationException("Can't add two intrinsic properties to one member");
                }
            }
            _nameList.Add(newExpression);
        }

        public Collection<IMemberElement> ExpressionList
        {
            get { return _nameList; }
        }


        /// <summary>
        /// Creates a copy of the current Member
        /// </summary>
        /// <returns>A copy of the current Member</returns>
        public Member Clone()
        {
            Member newMember = new Member();

            foreach (var element in _nameList)
            {
                newMember._nameList.Add(element.Clone());
            }
            newMember.IntrinsicMemberProperties = IntrinsicMemberProperties;
            return newMember;
        }

        public IMdxObject IntrinsicMemberProperties
        {
            get
            {
                return (_intrinsicProperties);
            }
            set
            {
                _intrinsicProperties = value;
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
