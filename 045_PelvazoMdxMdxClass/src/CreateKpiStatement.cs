/*
 * Tree node naming a cube and a KPI as strings and holding a KPI expression and parameters as
 * IMdxObject children; the constructor sets all four and AcceptVisitor passes the node to a
 * visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateKpiStatement : IMdxObject
	{
		#region Private members
		
		string _cubeName;
		string _kpiName;
		IMdxObject _kpiExpression;
		IMdxObject _parameters;
		
		#endregion
		
		#region Constructors
		
		public CreateKpiStatement()
		{
		}
		
		/// <summary>
		/// Cube name comes first, then the KPI name; both are strings, so the compiler cannot catch
		/// a swap.
		/// </summary>
		public CreateKpiStatement(string newCubeName, string newKpiName, IMdxObject newKpiExpression, IMdxObject newParameters)
		{
			_cubeName = newCubeName;
			_kpiName = newKpiName;
			_kpiExpression = newKpiExpression;
			_parameters = newParameters;
		}
		
		#endregion
		
		#region IMdxObject Members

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

		public IMdxObject KpiExpression {
			get {
				return _kpiExpression;
			}
		}

		public IMdxObject Parameters {
			get {
				return _parameters;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
