/*
 * Holds an update-cube statement: a target expression, an update-clause list, and whether the cube
 * token appeared. The node has no setters, and visitors receive it through the UpdateCubeStatement
 * overload.
 */
using System;

namespace Pelvazo.Mdx.MdxClass
{
	public class UpdateCubeStatement : IMdxObject
	{
		private IMdxObject _tupleExpression;
		private bool _cubeToken = false;
		private IMdxObject _updateClauseList;

		public UpdateCubeStatement()
		{
			return;
		}

        public UpdateCubeStatement(IMdxObject newCubeName, IMdxObject newUpdateClauseList, Boolean newCubeToken)
        {
            // The first constructor argument becomes TupleExpression. The parameterless
            // constructor leaves all three fields unset and the token false.
            _tupleExpression = newCubeName;
            _updateClauseList = newUpdateClauseList;
            _cubeToken = newCubeToken;
        }

		#region properties

		public IMdxObject TupleExpression
		{
			get { return _tupleExpression; }
		}

        public IMdxObject UpdateClauseList
        {
            get { return _updateClauseList; }
        }

        public Boolean CubeTokenPresent
        {
            get { return this._cubeToken; }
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
