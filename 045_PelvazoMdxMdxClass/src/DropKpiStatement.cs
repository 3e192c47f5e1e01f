/*
 * Tree node naming a cube and a KPI as strings, fixed by the constructor and dispatched to a
 * visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropKpiStatement : IMdxObject
	{
		#region Private members
		
		string _kpiName;
		string _cubeName;
		
		#endregion
		
		#region Constructors
		
		public DropKpiStatement()
		{
		}
		
		/// <summary>
		/// Cube name comes first, KPI name second.
		/// </summary>
		public DropKpiStatement(string newCubeName, string newKpiName)
		{
			_cubeName = newCubeName;
			_kpiName = newKpiName;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public string CubeName {
			get {
				return _cubeName;
			}
		}

		public string KpiName {
			get {
				return _kpiName;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
