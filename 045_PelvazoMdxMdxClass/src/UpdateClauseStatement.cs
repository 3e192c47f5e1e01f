/*
 * Describes an update clause through four parts: an arguments expression, a data set list, an AS
 * expression and a property list. All four are fixed at construction and exposed read-only for
 * visitors. The parameterless form leaves every part null.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class UpdateClauseStatement : IMdxObject
    {
        private IMdxObject _arguments;

        private IMdxObject _dataSetList;

        private IMdxObject _asExpression;

        private IMdxObject _propertyList;

        public UpdateClauseStatement()
        {
        }

        /// <summary>
        /// Every parameter is an IMdxObject, so swapped arguments compile without error. The stored
        /// order is arguments, data set list, AS expression, then property list.
        /// </summary>
        public UpdateClauseStatement(IMdxObject newArguments, IMdxObject newDataSetList, IMdxObject newAsExpression, IMdxObject newPropertyList)
        {
            _arguments = newArguments;
            _dataSetList = newDataSetList;
            _asExpression = newAsExpression;
            _propertyList = newPropertyList;
        }

        public IMdxObject Arguments
        {
            get { return _arguments; }
        }

        public IMdxObject DataSetList
        {
            get { return _dataSetList; }
        }

        public IMdxObject AsExpression
        {
            get { return _asExpression; }
        }

        public IMdxObject PropertyList
        {
            get { return _propertyList; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
