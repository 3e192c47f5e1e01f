/*
 * Holds a WITH CELL CALCULATION definition: a set expression, an AS expression, an optional
 * property list and the calculation name. One constructor sets all four values, and the
 * parameterless constructor leaves them null. AcceptVisitor dispatches to the matching overload.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class WithCellCalculationStatement : IMdxObject
    {
        private IMdxObject _setExpression;
        private IMdxObject _asExpression;
        private IMdxObject _calculationName;
        private IMdxObject _propertyList = null;

        public WithCellCalculationStatement()
        {
        }

        /// <summary>
        /// The argument order differs from the field order: the property list comes third and the
        /// calculation name comes last.
        /// </summary>
        public WithCellCalculationStatement(IMdxObject newSetExpression, IMdxObject newAsExpression, IMdxObject newPropertyList, IMdxObject newCalculationName)
        {
            this._setExpression = newSetExpression;
            this._asExpression = newAsExpression;
            this._calculationName = newCalculationName;
            this._propertyList = newPropertyList;
        }

		#region properties


        public IMdxObject SetExpression
        {
            get { return this._setExpression; }
        }

        public IMdxObject AsExpression
        {
            get { return this._asExpression; }
        }

        public IMdxObject CalculationName
        {
            get { return this._calculationName; }
        }

        public IMdxObject PropertyList
        {
            get { return this._propertyList; }
        }

		#endregion properties

		#region methods

		public void AcceptVisitor(IMdxVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion methods
	}
}
