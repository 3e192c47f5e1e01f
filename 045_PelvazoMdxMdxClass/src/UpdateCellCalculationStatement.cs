/*
 * Describes an update cell calculation statement through four parts: calculation name, data set
 * list, AS expression and property list. All four are set once by the four-argument constructor
 * and are read-only afterwards. The parameterless form leaves all four null, and visitors reach
 * the object through its own Visit overload.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class UpdateCellCalculationStatement : IMdxObject
    {
        private IMdxObject _calculationName;

        private IMdxObject _dataSetList;

        private IMdxObject _asExpression;

        private IMdxObject _propertyList;

        public UpdateCellCalculationStatement()
        {
        }

        /// <summary>
        /// All four parameters share the IMdxObject type, so arguments given in the wrong order
        /// still compile and are stored in the wrong slots.
        /// </summary>
        public UpdateCellCalculationStatement(IMdxObject newCalculationName, IMdxObject newDataSetList, IMdxObject newAsExpression, IMdxObject newPropertyList)
        {
            _calculationName = newCalculationName;
            _dataSetList = newDataSetList;
            _asExpression = newAsExpression;
            _propertyList = newPropertyList;
        }

        public IMdxObject CalculationName
        {
            get { return _calculationName; }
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
