/*
 * Represents a binary MDX operation as an operator string plus a left and a right operand. Either
 * the three-argument constructor sets all three, or a fluent method such as Add or Or overwrites
 * all three and returns the same instance. Calling a second fluent method therefore replaces the
 * first one's operator and operands. The type implements both ITupleObject and IMemberObject, so
 * it can stand where tuples or members are expected, for example inside MdxSet.AddTuple's
 * wrapping.
 */
using System;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The Operation class contains a pair of MdxObjects and an operator which are used to create an Operation object as interpretted by the MDX Specifications.
    /// </summary>
    public class Operation : ITupleObject, IMemberObject
    {
        private string _operator;
        private IMdxObject _leftHandValue;
        private IMdxObject _rightHandValue;

        /// <summary>
        /// The operator stays null until a fluent method or the other constructor supplies one.
        /// </summary>
        public Operation()
        {
        }

        /// <summary>
        /// The operator text is stored without any check, so tokens other than those the fluent
        /// methods set can be used.
        /// </summary>
        public Operation(string newOperator, IMdxObject newLeftHandExpression, IMdxObject newRightHandExpression)
        {
            _operator = newOperator;
            _leftHandValue = newLeftHandExpression;
            _rightHandValue = newRightHandExpression;
        }

        public string Operator
        {
            get { return _operator; }
        }

        public IMdxObject LeftHandExpression
        {
            get { return _leftHandValue; }
        }

        public IMdxObject RightHandExpression
        {
            get { return _rightHandValue; }
        }

        /// <summary>
        /// Each fluent method sets one fixed operator token and both operands, then returns this.
        /// For example, new Operation().Add(a, b) gives Operator "+", left a and right b.
        /// </summary>
        public Operation Add(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "+";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Minus(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "-";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Multiply(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "*";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Div(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "/";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Pow(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "^";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        /// <summary>
        /// This two-argument instance method builds an "=" operation; it compares nothing and does
        /// not override object.Equals.
        /// </summary>
        public Operation Equals(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "=";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Range(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = ":";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        /// <summary>
        /// Not still takes and stores two operands, with "NOT" as the operator.
        /// </summary>
        public Operation Not(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "NOT";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Is(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "IS";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation And(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "AND";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Xor(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "XOR";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation Or(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "OR";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation LessThan(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "<";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation GreaterThan(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = ">";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation LesserOrEqual(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "<=";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation GreaterOrEqual(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = ">=";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        public Operation NotEqual(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "<>";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }
        /// <summary>
        /// Uses the same "*" token as Multiply, so a cross join and a multiplication produce
        /// identical objects and cannot be told apart afterwards.
        /// </summary>
        public Operation CrossJoin(IMdxObject leftHandValue, IMdxObject rightHandValue)
        {
            _operator = "*";
            _leftHandValue = leftHandValue;
            _rightHandValue = rightHandValue;
            return this;
        }

        /// <summary>
        /// Reading this always throws InvalidOperationException, so code handling an IMemberObject
        /// must not read it when the object is an Operation.
        /// </summary>
        public IMdxObject IntrinsicMemberProperties
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion
    }
}
