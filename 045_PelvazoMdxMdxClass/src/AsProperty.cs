/*
 * Tree node wrapping a single representation child and passing itself to a visitor; the child can
 * only be set through the constructor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class AsProperty : IMdxObject
	{
		#region Private members
		
		IMdxObject _representation;
		
		#endregion
		
		#region Constructors
		
		public AsProperty()
		{
			// optional item defaulted
		}
		
		public AsProperty(IMdxObject newRepresentation)
		{
			_representation = newRepresentation;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public IMdxObject Representation {
			get {
				return _representation;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor)
		{
			visitor.Visit(this);
		}
		
		#endregion
	}
}
