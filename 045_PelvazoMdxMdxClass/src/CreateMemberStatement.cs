/*
 * Tree node holding a name, an as-expression, attributes and properties as IMdxObject children,
 * also implementing INamedExpression; it dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateMemberStatement : INamedExpression, IMdxObject
	{
		#region Private members
		
		IMdxObject _memberName;
		IMdxObject _asExpression;
		IMdxObject _propertiesList;
		IMdxObject _attributesList;
		
		#endregion
		
		#region Constructors
		
		// constructors
		public CreateMemberStatement()
		{
		}
		
		/// <summary>
		/// The attribute list is third and the properties list fourth, opposite to the field order;
		/// each lands in the property of matching name.
		/// </summary>
		public CreateMemberStatement(	IMdxObject newMemberName,
									 	IMdxObject newAsExpression,
										IMdxObject newAttributeList,
									 	IMdxObject newPropertiesList)
		{
			_memberName = newMemberName;
			_asExpression = newAsExpression;
			_attributesList = newAttributeList;
			_propertiesList = newPropertiesList;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public IMdxObject Name {
			get {
				return _memberName;
			}
		}

		public IMdxObject AsExpression {
			get {
				return _asExpression;
			}
		}

		public IMdxObject Attributes {
			get {
				return _attributesList;
			}
		}

		public IMdxObject Properties {
			get {
				return _propertiesList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
