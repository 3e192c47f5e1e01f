/*
 * Wraps one MDX object as a member name so that visitors can treat member definitions through
 * their own Visit overload; the name is fixed at construction.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class MemberDefinition : IMdxObject
    {
        private IMdxObject _memberName;

        public MemberDefinition(IMdxObject newMemberName)
        {
            _memberName = newMemberName;
        }

        public IMdxObject MemberName
        {
            get { return _memberName; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
