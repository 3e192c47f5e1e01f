/*
 * Describes a statement that moves a dimension under a parent. It holds the moved dimension, the
 * parent name, a skipped-levels expression and a descendants flag, all fixed at construction and
 * exposed read-only for visitors.
 */
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
    public class MoveDimensionStatement : IMdxObject
    {
        private IMdxObject _movedDimension;

        private IMdxObject _parentName;

        private IMdxObject _skippedLevels;

        private bool _descendants;

        /// <summary>
        /// Leaves all three expressions null and Descendents false, and nothing can set them
        /// afterwards.
        /// </summary>
        public MoveDimensionStatement()
        {
        }

        public MoveDimensionStatement(IMdxObject newMovedDimension, IMdxObject newParentName, IMdxObject newSkippedLevels, bool newDescendentsValue)
        {
            _movedDimension = newMovedDimension;
            _parentName = newParentName;
            _skippedLevels = newSkippedLevels;
            // The bool argument is stored as it is and is read back through Descendents.
            _descendants = newDescendentsValue;
        }

        public IMdxObject MovedDimension
        {
            get { return _movedDimension; }
        }

        public IMdxObject ParentName
        {
            get { return _parentName; }
        }

        public IMdxObject SkippedLevels
        {
            get { return _skippedLevels; }
        }

        public bool Descendents
        {
            get { return _descendants; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
