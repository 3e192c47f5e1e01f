/*
 * Tree node naming a cube and a cell calculation as strings, with a session flag, all set by the
 * constructor and passed to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropCellCalculationStatement : IMdxObject
	{
		#region Private members
		
		string _cubeName;
		string _cellCalculationName;
		bool _isSession;
		
		#endregion
		
		#region Constructors
		
		public DropCellCalculationStatement()
		{
		}
		
		public DropCellCalculationStatement(string newCubeName, string newCellCalculationName, bool newIsSession)
		{
			_cubeName = newCubeName;
			_cellCalculationName = newCellCalculationName;
			_isSession = newIsSession;
		}
		
		#endregion
		
		#region IMdxObject Members

		public string CubeName {
			get {
				return _cubeName;
			}
		}

		public string CellCalculationName {
			get {
				return _cellCalculationName;
			}
		}

		/// <summary>
		/// False after the parameterless constructor, since a bool field defaults to false.
		/// </summary>
		public bool IsSession {
			get {
				return _isSession;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
