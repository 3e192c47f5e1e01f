/*
 * Holds the FROM part of a query as up to three pieces: a sub-cube clause, a slicer axis clause
 * and a cell property list. Callers can supply them at construction or later through the setters,
 * and a visitor reads them after AcceptVisitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for FromExpression.
    /// </summary>
    public class FromExpression : IMdxObject
    {

        private IMdxObject _subCubeClause;
        private IMdxObject _slicerAxisClause;
        private CellPropertyList _cellPropertyList;

        public FromExpression()
        {
        }

        /// <summary>
        /// Only the sub-cube clause is set; the slicer clause and cell property list stay null
        /// until assigned.
        /// </summary>
        public FromExpression(IMdxObject newSubCubeClause)
        {
            _subCubeClause = newSubCubeClause;
        }

        public FromExpression(IMdxObject newSubCubeClause, IMdxObject newSlicerAxisClause, CellPropertyList newCellPropertyList)
        {
            _subCubeClause = newSubCubeClause;
            _slicerAxisClause = newSlicerAxisClause;
            _cellPropertyList = newCellPropertyList;
        }

        public IMdxObject SubCubeClause
        {
            set { _subCubeClause = value; }
            get { return _subCubeClause; }
        }

        public IMdxObject SlicerAxisClause
        {
            set { _slicerAxisClause = value; }
            get { return _slicerAxisClause; }
        }

        public CellPropertyList CellPropertyList
        {
            set { _cellPropertyList = value; }
            get { return _cellPropertyList; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
