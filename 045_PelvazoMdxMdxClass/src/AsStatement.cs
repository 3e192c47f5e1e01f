/*
 * Tree node pairing an item with its representation, both IMdxObject, read back through
 * GetItemName and GetRepresentation and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class AsStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _item;
		IMdxObject _representation;
		
		#endregion
		
		#region Constructors
		
		public AsStatement()
		{
		}
		
		/// <summary>
		/// First argument becomes GetItemName, second GetRepresentation.
		/// </summary>
		public AsStatement(IMdxObject newItem, IMdxObject newRepresentation)
		{
			_item = newItem;
			_representation = newRepresentation;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject GetItemName {
			get {
				return _item;
			}
		}

		public IMdxObject GetRepresentation {
			get {
				return _representation;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
