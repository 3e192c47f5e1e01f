/*
 * Holds one update-cube clause: a tuple expression, the new value, an attribute, and whether the
 * value token was present. Values are set only through the four-argument constructor, and there
 * are no setters. AcceptVisitor hands the node to the visitor's UpdateCubeClause overload.
 */
using System;

namespace Pelvazo.Mdx.MdxClass
{
    public class UpdateCubeClause : IMdxObject
    {
        private IMdxObject _tupleExpression;
        private IMdxObject _newValue;
        private IMdxObject _attribute;
        /// <summary>
        /// Starts as false, which the parameterless constructor leaves unchanged.
        /// </summary>
        private Boolean _valueToken = false;

        public UpdateCubeClause()
        {
            return;
        }

        public UpdateCubeClause(IMdxObject newTupleExpression, IMdxObject newValue, IMdxObject newAttribute, Boolean newValueToken)
        {
            _tupleExpression = newTupleExpression;
            _newValue = newValue;
            _attribute = newAttribute;
            _valueToken = newValueToken;
        }

        #region properties

		public IMdxObject TupleExpression
		{
			get { return _tupleExpression; }
		}

		public IMdxObject NewValue
		{
			get { return _newValue; }
		}

		public IMdxObject Attribute
		{
			get { return _attribute; }
		}

        public Boolean ValueTokenPresent
        {
            get { return this._valueToken; }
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
