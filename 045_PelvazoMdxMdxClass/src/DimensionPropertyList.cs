/*
 * Tree node wrapping a single property list child, set only by the constructor and handed to a
 * visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DimensionPropertyList : IMdxObject
	{
		#region Private members
		
		IMdxObject _propertyList;
		
		#endregion
		
		#region Constructors
		public DimensionPropertyList()
		{
			// intentionally blank
		}
		
		public DimensionPropertyList(IMdxObject newPropertyList)
		{
			_propertyList = newPropertyList;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		/// <summary>
		/// Null after the parameterless constructor.
		/// </summary>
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
