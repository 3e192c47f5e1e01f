/*
 * Models an MDX function call as a name, an ordered parameter list, an optional prefix expression
 * and optional intrinsic member properties, with a flag for whether parameter brackets are shown.
 * Parameter and the Prefix methods return the same instance, so calls can be chained while
 * building, and AddParameter flattens a List into separate parameters. PrefixMember, PrefixSet,
 * PrefixExpression and Tuple all share one field, so whichever is set last wins.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for MdxFunction.
    /// </summary>
    public class MdxFunction : ITupleObject, IMdxObject, IMemberObject
    {
        private IMdxObject _prefixExpression;
        private Boolean _displayParameters;
        private String _functionName;
        private Collection<IMdxObject> _parameterList = new Collection<IMdxObject>();
        private IMdxObject _intrinsicProperties;


        public MdxFunction()
        {
        }

        public MdxFunction(String name)
        {
            _functionName = name;
            // Brackets are shown by default only here; the other constructors leave the flag false
            // unless parametersVisible sets it.
            _displayParameters = true;
        }

        public MdxFunction(FunctionName name)
        {
            _functionName = name.ToString();
        }

        public MdxFunction(FunctionName name, Boolean parametersVisible)
        {
            _functionName = name.ToString();
            _displayParameters = parametersVisible;
        }

        public MdxFunction(FunctionName name, IMdxObject operation)
        {
            _functionName = name.ToString();
            _parameterList.Add(operation);
        }

        public MdxFunction(FunctionName name, IList<IMdxObject> operations)
        {
            _functionName = name.ToString();
            // Copies the incoming items into a new list, so later changes to the caller's list
            // don't reach the parameters; null throws ArgumentNullException.
            _parameterList = new Collection<IMdxObject>(new List<IMdxObject>(operations));
        }

        public String FunctionName
        {
            get { return _functionName.ToString(); }
        }

        public MdxFunction Parameter(IMdxObject newExpression)
        {
            _parameterList.Add(newExpression);
            return this;
        }

        public MdxFunction Parameter(String newParameter)
        {
            // Wraps the text in an MdxAttributeElement so it sits in the parameter list as a node.
            _parameterList.Add(new MdxAttributeElement(newParameter));
            return this;
        }

        public void AddParameter(IMdxObject newExpression)
        {
            // A List is spread one level only: a List holding a and b adds two parameters, while a
            // List nested inside it is added as one item.
            if (newExpression is List)
            {
                foreach (IMdxObject expression in ((List)newExpression).ExpressionList)
                {
                    _parameterList.Add(expression);
                }
            }
            else
            {
                _parameterList.Add(newExpression);
            }
        }

        public Collection<IMdxObject> ExpressionList
        {
            get { return _parameterList; }
        }

        public Boolean DisplayParameters
        {
            set { _displayParameters = value; }
            get { return _displayParameters; }
        }

        /// <summary>
        /// Has the same effect as setting DisplayParameters to true.
        /// </summary>
        public void SetParameterBracketsVisible()
        {
            _displayParameters = true;
        }

        public MdxFunction PrefixMember(ITupleObject newExpression)
        {
            _prefixExpression = newExpression;
            return this;
        }

        public MdxFunction PrefixSet(MdxSet setExpression)
        {
            _prefixExpression = setExpression;
            return this;
        }

        public IMdxObject PrefixExpression
        {
            set { _prefixExpression = value; }
            get { return _prefixExpression; }
        }
        
        public IMdxObject Tuple
        {
            set { _prefixExpression = value; }
            get { return _prefixExpression; }
        }


        public IMdxObject IntrinsicMemberProperties
        {
            set { _intrinsicProperties = value; }
            get { return _intrinsicProperties; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
