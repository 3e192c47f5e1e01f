/*
 * Tree node collecting expression children in insertion order, either seeded with one item by the
 * constructor or grown by AddExpression, and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;

	public class AttributeList : IMdxObject
	{
		#region Private members
		
		Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();
		
		#endregion
		
		#region Constructors
		
		// constructors
		public AttributeList()
		{
			// intentionally blank
		}
		
		public AttributeList(IMdxObject item)
		{
			_expressionList.Add(item);
		}
		
		#endregion
		
		#region Public methods
		
		public void AddExpression(IMdxObject newExpression)
		{
			_expressionList.Add(newExpression);
		}
		
		#endregion
		
		#region IMdxObject members
		
		/// <summary>
		/// Returns the live collection, so callers' changes alter this node directly.
		/// </summary>
		public Collection<IMdxObject> ExpressionList {
			get {
				return _expressionList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion		
	}
}
