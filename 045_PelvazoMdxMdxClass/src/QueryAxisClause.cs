/*
 * Pairs a set expression with a numeric axis position and optional properties for one SELECT axis.
 * The axis comes either from a string parsed in a constructor or from SetAxis.
 * SelectStatement.Select creates these with consecutive positions starting at 0.
 */
using System;
using System.Globalization;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The QueryAxisClause contains an object such as a Set which will need to be printed on an axis position.
    /// </summary>
    public class QueryAxisClause : IMdxObject
    {
        private IMdxObject _setExpression;

        private int _axis;

        private IMdxObject _properties;

        public QueryAxisClause()
        {
        }

        /// <summary>
        /// The axis string is parsed with Convert.ToInt32 under the current culture: "1" gives axis
        /// 1, a null string gives 0, and non-numeric text throws FormatException.
        /// </summary>
        public QueryAxisClause(IMdxObject newSetExpression, string newAxis)
        {
            _setExpression = newSetExpression;
            _axis = Convert.ToInt32(newAxis, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Without an axis argument the axis stays 0 until SetAxis changes it.
        /// </summary>
        public QueryAxisClause(IMdxObject newSetExpression)
        {
            _setExpression = newSetExpression;
        }

        public QueryAxisClause(IMdxObject newSetExpression, string newAxis, IMdxObject newQueryProperties)
        {
            _setExpression = newSetExpression;
            _axis = Convert.ToInt32(newAxis, CultureInfo.CurrentCulture);
            _properties = newQueryProperties;
        }

        public void SetAxis(int newAxis)
        {
            _axis = newAxis;
        }

        public IMdxObject SetStatement
        {
            get { return _setExpression; }
        }

        public IMdxObject Properties
        {
            get { return _properties; }
        }

        public int Axis
        {
            get { return _axis; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
