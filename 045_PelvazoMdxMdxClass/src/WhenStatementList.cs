/*
 * Ordered, growable list of WHEN nodes kept in a Collection and visited as a whole through the
 * WhenStatementList overload.
 */
using System.Collections.ObjectModel;

namespace Pelvazo.Mdx.MdxClass
{
	/// <summary>
	/// Summary description for WhenStatementList.
	/// </summary>
	public class WhenStatementList : IMdxObject
	{
		/// <summary>
		/// Initialized inline, so both constructors and AddExpression can append right away.
		/// </summary>
		private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();

		public WhenStatementList()
		{
		}

		public WhenStatementList(IMdxObject item)
		{
            _expressionList.Add(item);
		}

		public void AddExpression(IMdxObject newExpression)
		{
            this._expressionList.Add(newExpression);
		}

		public Collection<IMdxObject> ExpressionList
		{
			get { return _expressionList; }
			// Replacing the collection discards earlier items, and a null value makes later
			// AddExpression calls throw.
			set { _expressionList = value; }
		}

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
	}
}
