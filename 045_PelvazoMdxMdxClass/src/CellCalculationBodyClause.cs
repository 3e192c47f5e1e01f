/*
 * Tree node holding a calculation name, a set expression, an MDX expression and a property list as
 * four IMdxObject children, and dispatching itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CellCalculationBodyClause : IMdxObject
	{
		#region Private members
		
		IMdxObject _calculationName;
		IMdxObject _setExpression;
		IMdxObject _mdxExpression;
		IMdxObject _propertyList;
		
		#endregion
		
		#region Constructors
		
		public CellCalculationBodyClause()
		{
		}
		
		/// <summary>
		/// All four parameters share the IMdxObject type, so the compiler will not catch them
		/// passed in the wrong order; each maps to the property of matching name.
		/// </summary>
		public CellCalculationBodyClause(IMdxObject newCalculationName, IMdxObject setExpression, IMdxObject mdxExpression, IMdxObject newPropertyList)
		{
			_calculationName = newCalculationName;
			_setExpression = setExpression;
			_mdxExpression = mdxExpression;
			_propertyList = newPropertyList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CalculationName {
			get {
				return _calculationName;
			}
		}

		public IMdxObject SetExpression {
			get {
				return _setExpression;
			}
		}

		public IMdxObject MdxExpression {
			get {
				return _mdxExpression;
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
