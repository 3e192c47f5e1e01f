/*
 * Holds an ordered list of expression nodes with a flag telling whether separators are shown
 * between them; items come from a constructor, AddExpression or the ExpressionList collection.
 * MdxFunction.AddParameter spreads a List's items into its own parameters instead of adding the
 * List itself.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for List.
    /// </summary>
    public class List : IMdxObject
    {
        private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();
        private Boolean _showSeparator = true;

        public List()
        {

        }

        public List(IMdxObject item)
        {
            _expressionList.Add(item);
        }

        public List(Boolean showSeparator)
        {
            _showSeparator = showSeparator;
        }

        public List(IMdxObject item, Boolean showSeparator)
        {
            _expressionList.Add(item);
            _showSeparator = showSeparator;
        }

        /// <summary>
        /// Wraps the given list without copying, so changes to it show here; a read-only list makes
        /// later adds throw NotSupportedException, and ShowSeparator stays true.
        /// </summary>
        public List(IList<IMdxObject> newList)
        {
            _expressionList = new Collection<IMdxObject>(newList);
        }

        public Boolean ShowSeparator
        {
            set { _showSeparator = value; }
            get { return _showSeparator; }
        }

        public void AddExpression(IMdxObject newExpression)
        {
            _expressionList.Add(newExpression);
        }

        public Collection<IMdxObject> ExpressionList
        {
            get { return _expressionList; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
