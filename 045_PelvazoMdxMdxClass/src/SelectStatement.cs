/*
 * Builds an MDX SELECT statement from three parts: a list of WITH definitions, a list of axis
 * clauses, and a FromExpression holding the cube and the slicer. The fluent With, Select, From and
 * Where methods each update one part and return the statement for chaining. Select numbers axes in
 * call order through a private counter. Visitors read the parts through WithExpressionList,
 * SelectExpressionList and FromStatement.
 */
using System.Collections.ObjectModel;
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The SelectStatement object contains an SelectExpression object, WithExpression object, and FromExpression object for specifying SELECT statements in Mdx.
    /// </summary>
    public class SelectStatement : IMdxObject
    {
        /// <summary>
        /// Holds the next axis number for Select. It starts at 0, grows by one for each non-null
        /// expression, and is not touched by AddSelectExpression.
        /// </summary>
        private int _selectInsertPosition;

        private FromExpression _fromExpression = new FromExpression();

        private Collection<IMdxObject> _withExpressionList = new Collection<IMdxObject>();

        private Collection<IMdxObject> _selectExpressionList = new Collection<IMdxObject>();

        public SelectStatement()
        {
        }

        /// <summary>
        /// With this constructor, From and Where write into the caller's FromExpression object.
        /// </summary>
        public SelectStatement(FromExpression newFromExpression)
        {
            _fromExpression = newFromExpression;
        }

        public SelectStatement With(ExpressionType type, Member memberName, IMdxObject expression)
        {
            _withExpressionList.Add(new WithExpression(type, memberName, expression));
            return this;
        }

        public SelectStatement With(ExpressionType type, Member memberName, IMdxObject expression, IMdxObject propertyList)
        {
            _withExpressionList.Add(new WithExpression(type, memberName, expression, propertyList));
            return this;
        }

        /// <summary>
        /// Select(a).Select(null).Select(b) puts a on axis 0 and b on axis 1, because null is
        /// skipped without using up a number. The counter is formatted as a string here and parsed
        /// back by QueryAxisClause.
        /// </summary>
        public SelectStatement Select(IMdxObject expression)
        {
            if (expression != null)
            {
                _selectExpressionList.Add(new QueryAxisClause(expression, _selectInsertPosition.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                _selectInsertPosition++;
            }
            return this;
        }

        public SelectStatement Select(IMdxObject expression, IMdxObject propertiesList)
        {
            if (expression != null)
            {
                _selectExpressionList.Add(new QueryAxisClause(expression, _selectInsertPosition.ToString(System.Globalization.CultureInfo.CurrentCulture), propertiesList));
                _selectInsertPosition++;
            }
            return this;
        }

        /// <summary>
        /// Replaces only the sub-cube clause, so a slicer set by Where survives whichever order the
        /// two are called in. The name goes through MemberElement parsing, so "[Sales]" is stored
        /// as Sales with ForceBrackets set.
        /// </summary>
        public SelectStatement From(string cubeName)
        {
            _fromExpression.SubCubeClause = new MemberElement(cubeName);
            return this;
        }

        /// <summary>
        /// A null slicer leaves any earlier slicer in place rather than clearing it.
        /// </summary>
        public SelectStatement Where(IMdxObject slicerAxis)
        {
            if (slicerAxis != null)
            {
                _fromExpression.SlicerAxisClause = slicerAxis;
            }
            return this;
        }

        public void AddWithExpression(IMdxObject newExpression)
        {
            if (newExpression != null)
            {
                _withExpressionList.Add(newExpression);
            }
        }

        public Collection<IMdxObject> WithExpressionList
        {
            get { return _withExpressionList; }
        }

        /// <summary>
        /// Keeps the clause's own axis and does not advance the counter, so mixing this with Select
        /// can give two clauses the same axis number.
        /// </summary>
        public void AddSelectExpression(QueryAxisClause newExpression)
        {
            if (newExpression != null)
            {
                _selectExpressionList.Add(newExpression);
            }
        }

        public Collection<IMdxObject> SelectExpressionList
        {
            get { return _selectExpressionList; }
        }

        public FromExpression FromStatement
        {
            get { return _fromExpression; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
