/*
 * Wrapper node holding one inner definition statement as an IMdxObject child and dispatching
 * itself, not the child, to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DataDefinitionStatement : IMdxObject
	{
		IMdxObject _dataDefinitionStatement;
		
		public DataDefinitionStatement()
		{
		}
		
		public DataDefinitionStatement(IMdxObject newDataDefinitionStatement)
		{
			_dataDefinitionStatement = newDataDefinitionStatement;
		}

		public IMdxObject DefinitionStatement {
			get {
				return _dataDefinitionStatement;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
