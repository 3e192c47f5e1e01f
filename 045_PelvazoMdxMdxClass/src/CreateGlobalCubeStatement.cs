/*
 * Tree node holding a cube name, storage location, from expression and parameter list as
 * IMdxObject children; it stores them as passed and dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateGlobalCubeStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _cubeName;
		IMdxObject _storageLocation;
		IMdxObject _fromExpression;
		IMdxObject _parameterList;
		
		#endregion
		
		#region Constructors
		
		public CreateGlobalCubeStatement()
		{
		}
		
		/// <summary>
		/// Four same-typed parameters map positionally to CubeName, StorageLocation, FromExpression
		/// and Parameters.
		/// </summary>
		public CreateGlobalCubeStatement(IMdxObject newCubeName, IMdxObject newStorageLocation, IMdxObject newFromExpression, IMdxObject newParameterList)
		{
			_cubeName = newCubeName;
			_storageLocation = newStorageLocation;
			_fromExpression = newFromExpression;
			_parameterList = newParameterList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeName {
			get {
				return _cubeName;
			}
		}

		public IMdxObject StorageLocation {
			get {
				return _storageLocation;
			}
		}

		public IMdxObject FromExpression {
			get {
				return _fromExpression;
			}
		}

		/// <summary>
		/// Named Parameters, but backed by _parameterList.
		/// </summary>
		public IMdxObject Parameters {
			get {
				return _parameterList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
