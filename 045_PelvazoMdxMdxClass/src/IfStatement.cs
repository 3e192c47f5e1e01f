/*
 * Pairs a condition node with the assignment node it guards, both fixed at construction and
 * read-only afterwards, and passes itself to a visitor through AcceptVisitor.
 */
#region Using Directives


#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for IfStatement.
    /// </summary>
    public class IfStatement : IMdxObject
    {
        private IMdxObject _condition;
        private IMdxObject _assignment;

        /// <summary>
        /// Condition and assignment stay null for good, as no setters exist.
        /// </summary>
        public IfStatement()
        {

        }

        public IfStatement(IMdxObject newCondition, IMdxObject newAssignment)
        {
            _condition = newCondition;
            _assignment = newAssignment;
        }

        public IMdxObject Condition
        {
            get { return _condition; }
        }

        public IMdxObject Assignment
        {
            get { return _assignment; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
