/*
 * Wraps one cell calculation expression for a SELECT cell calculation statement, which visitors
 * reach through its own Visit overload. The parameterless form leaves the expression null and
 * gives no way to set it.
 */
namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This object contains WITH statements for Cell Calculations SELECT statements in Mdx.
    /// </summary>
    public class SelectCellCalculationStatement : IMdxObject
    {
        private IMdxObject _withCellCalculationExpression;

        public SelectCellCalculationStatement()
        {
        }

        public SelectCellCalculationStatement(IMdxObject newCellCalculationExpression)
        {
            _withCellCalculationExpression = newCellCalculationExpression;
        }

        public IMdxObject CellCalculationExpression
        {
            get { return _withCellCalculationExpression; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
