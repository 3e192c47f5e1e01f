/*
 * Tree node holding a member expression, an expression, a parameter list and a flag recording
 * whether the member keyword appeared; all four are fixed by the constructor and the node
 * dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateActionBodyMember : IMdxObject
	{
		#region Private members
		
		IMdxObject _memberExpression;
		IMdxObject _createCubeAsExpression;
		IMdxObject _parameterList;
		bool _memberKeywordPresent;
		
		#endregion
		
		#region Constructors
		
		public CreateActionBodyMember()
		{
		}
		
		/// <summary>
		/// The flag is the second argument, between the two expression children.
		/// </summary>
		public CreateActionBodyMember(IMdxObject newMemberExpression, bool memberKeyword, IMdxObject newAsExpression, IMdxObject newParameterList)
		{
			_memberExpression = newMemberExpression;
			_createCubeAsExpression = newAsExpression;
			_memberKeywordPresent = memberKeyword;
			_parameterList = newParameterList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject MemberExpression {
			get {
				return _memberExpression;
			}
		}
		
		public IMdxObject MdxExpression {
			get {
				return _createCubeAsExpression;
			}
		}
		
		public IMdxObject ParameterList {
			get {
				return _parameterList;
			}
		}

		/// <summary>
		/// False after the parameterless constructor.
		/// </summary>
		public bool MemberKeywordVisible {
			get {
				return _memberKeywordPresent;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
