/*
 * Holds one WHEN branch by pairing a condition node with its result node. Both values come from
 * the two-argument constructor and stay null otherwise. AcceptVisitor routes the node to the
 * WhenStatement overload, so a visitor handles condition and result together.
 */
namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for WhenStatement.
    /// </summary>
    public class WhenStatement : IMdxObject
    {
        private IMdxObject _condition;
        private IMdxObject _result;

        public WhenStatement()
        {
            return;
        }

        public WhenStatement(IMdxObject newCondition, IMdxObject newResult)
        {
            this._condition = newCondition;
            this._result = newResult;
        }

        #region properties

        public IMdxObject Condition
        {
            get { return this._condition; }
        }

        public IMdxObject Result
        {
            get { return this._result; }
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
