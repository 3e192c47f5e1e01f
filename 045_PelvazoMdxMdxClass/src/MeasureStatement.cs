/*
 * Describes a measure statement: a name expression, a hidden flag and an optional AS expression.
 * All three are set only through the constructors and are then read by visitors.
 */
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
    public class MeasureStatement : IMdxObject
    {
        private IMdxObject _dimensionName;

        private bool _hidden;

        private IMdxObject _asExpression;

        /// <summary>
        /// Constructors without an expression leave AsExpression null, and those without the flag
        /// leave IsHidden false.
        /// </summary>
        public MeasureStatement()
        {
        }

        public MeasureStatement(IMdxObject name)
        {
            _dimensionName = name;
        }

        /// <summary>
        /// The visibility argument is stored straight into the hidden flag, so passing true makes
        /// IsHidden true.
        /// </summary>
        public MeasureStatement(IMdxObject name, bool visibility)
        {
            _dimensionName = name;
            _hidden = visibility;
        }

        public MeasureStatement(IMdxObject name, IMdxObject newAsExpression)
        {
            _dimensionName = name;
            _asExpression = newAsExpression;
        }

        public MeasureStatement(IMdxObject name, bool visibility, IMdxObject newAsExpression)
        {
            _dimensionName = name;
            _hidden = visibility;
            _asExpression = newAsExpression;
        }

        public IMdxObject DimensionName
        {
            get { return _dimensionName; }
        }

        public IMdxObject AsExpression
        {
            get { return _asExpression; }
        }

        public bool IsHidden
        {
            get { return _hidden; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
