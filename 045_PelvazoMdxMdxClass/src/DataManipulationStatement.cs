/*
 * Wrapper node holding one inner statement as an IMdxObject child, exposed as
 * ManipulationStatement, and dispatching itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DataManipulationStatement : IMdxObject
	{
		IMdxObject _dataManipulationStatement;
		
		public DataManipulationStatement()
		{
		}
		
		public DataManipulationStatement(IMdxObject newMdxExpression)
		{
			_dataManipulationStatement = newMdxExpression;
		}

		public IMdxObject ManipulationStatement {
			get {
				return _dataManipulationStatement;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
