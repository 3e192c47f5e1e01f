/*
 * Builds an MDX set as an ordered list of expressions, using fluent methods that append to the
 * list and return the same set for chaining. Most entry points normalise their argument: AddTuple
 * and Member wrap single members, functions, operations and similar nodes in a new one-member
 * Tuple. Tuple, Function, Merge and the set and AS-statement branches of MdxObject store their
 * argument as it is. Visitors read the stored order through ExpressionList.
 */
using Pelvazo.Mdx.MdxClass;
using System;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The MdxSet class contains a Collection of MDX Objects which must comprise an MDX Set Object as defined in the MDX Specification.
    /// </summary>
    public class MdxSet : IMdxObject
    {
        private System.Collections.ObjectModel.Collection<IMdxObject> _expressionList = new System.Collections.ObjectModel.Collection<IMdxObject>();

        public MdxSet()
        {
        }

        /// <summary>
        /// Function stores the function directly, whereas AddTuple wraps an MdxFunction in a Tuple
        /// first.
        /// </summary>
        public MdxSet Function(MdxFunction newFunction)
        {
            _expressionList.Add(newFunction);
            return this;
        }

        /// <summary>
        /// A null tuple is skipped without error, and the set is still returned for chaining.
        /// </summary>
        public MdxSet Tuple(ITupleObject newTupleExpression)
        {
            if (newTupleExpression != null)
            {
                _expressionList.Add(newTupleExpression);
            }
            return this;
        }

        /// <summary>
        /// The member is wrapped in a fresh single-member Tuple before it is stored.
        /// </summary>
        public MdxSet Member(IMemberObject newMember)
        {
            _expressionList.Add(new Mdx.MdxClass.Tuple().Member(newMember));
            return this;
        }

        /// <summary>
        /// Appends the other set's expressions in their order, adding the same object references.
        /// The merged set itself is not changed.
        /// </summary>
        public MdxSet Merge(MdxSet mergingSet)
        {
            foreach (IMdxObject expression in mergingSet.ExpressionList)
            {
                this._expressionList.Add(expression);
            }
            return this;
        }

        /// <summary>
        /// Matching uses the exact runtime type, so subclasses fall through to AddTuple. A nested
        /// MdxSet is stored unwrapped here, whereas AddTuple would wrap it in a Tuple. A null
        /// argument throws from GetType.
        /// </summary>
        public MdxSet MdxObject(IMdxObject newTupleExpression)
        {
            if (newTupleExpression.GetType() == typeof(MdxSet))
            {
                _expressionList.Add(newTupleExpression);
            }
            else if (newTupleExpression.GetType() == typeof(AsStatement))
            {
                _expressionList.Add(newTupleExpression);
            }
            else
            {
                AddTuple(newTupleExpression);
            }
            return this;
        }

        public System.Collections.ObjectModel.Collection<IMdxObject> ExpressionList
        {
            get { return _expressionList; }
        }

        /// <summary>
        /// Same as AddTuple but discards the returned set.
        /// </summary>
        public void AddTupleWithoutReturn(IMdxObject newTupleExpression)
        {
            AddTuple(newTupleExpression);
        }

        /// <summary>
        /// Each branch compares the exact runtime type. A Tuple is stored as it is, and Member,
        /// MemberElement, MdxFunction, Operation, MdxSet, Parenthesis, CaseSearchStatement and
        /// CaseSimpleStatement are each wrapped in a new single-member Tuple. For example, passing
        /// member m stores Tuple{m}. Any other type, including subclasses, throws
        /// InvalidOperationException and leaves the list unchanged.
        /// </summary>
        public MdxSet AddTuple(IMdxObject newTupleExpression)
        {
            if (newTupleExpression.GetType() == typeof(Tuple))
            {
                _expressionList.Add((Tuple)newTupleExpression);
            }
            else if (newTupleExpression.GetType() == typeof(Member))
            {
                _expressionList.Add(new Tuple().Member((Member)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(MemberElement))
            {
                _expressionList.Add(new Tuple().Member((MemberElement)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(MdxFunction))
            {
                _expressionList.Add(new Tuple().Member((MdxFunction)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(Operation))
            {
                _expressionList.Add(new Tuple().Member((Operation)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(MdxSet))
            {
                _expressionList.Add(new Tuple().Member((MdxSet)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(Parenthesis))
            {
                _expressionList.Add(new Tuple().Member((Parenthesis)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(CaseSearchStatement))
            {
                _expressionList.Add(new Tuple().Member((CaseSearchStatement)newTupleExpression));
            }
            else if (newTupleExpression.GetType() == typeof(CaseSimpleStatement))
            {
                _expressionList.Add(new Tuple().Member((CaseSimpleStatement)newTupleExpression));
            }
            else
            {
                throw new InvalidOperationException("Attempted to add invalid MdxObject type to set");
            }
            return this;
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
