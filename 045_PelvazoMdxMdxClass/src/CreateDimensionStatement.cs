/*
 * Tree node holding a member name and a property list as IMdxObject children, fixed by the
 * constructor and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateDimensionStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _memberName;
		IMdxObject _propertyList;
		
		#endregion
		
		#region Constructors
		
		public CreateDimensionStatement()
		{
		}
		
		/// <summary>
		/// First argument becomes MemberName, second PropertyList; the parameterless constructor
		/// leaves both null.
		/// </summary>
		public CreateDimensionStatement(IMdxObject newMemberName, IMdxObject newPropertyList)
		{
			_memberName = newMemberName;
			_propertyList = newPropertyList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject MemberName {
			get {
				return _memberName;
			}
		}

		public IMdxObject PropertyList {
			get {
				return _propertyList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
