/*
 * Tree node holding cell property names as plain strings in insertion order, grown through Add and
 * dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;

	public class CellPropertyList : IMdxObject
	{
		#region Private members
		
		Collection<string> _propertyList = new Collection<string>();
		
		#endregion
		
		#region Constructors
		
		public CellPropertyList()
		{
		}
		
		#endregion
		
		#region Public methods
		
		/// <summary>
		/// Duplicates and null are stored as given; nothing is checked.
		/// </summary>
		public void Add(string newProperty)
		{
			_propertyList.Add(newProperty);
		}
		
		#endregion
		
		#region IMdxObject Members

		public Collection<string> PropertyList {
			get {
				return _propertyList;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor)
		{
			visitor.Visit(this);
		}
		
		#endregion
	}
}
