/*
 * Pairs a function type string with the function node it applies to, as one read-only node of the
 * IMdxObject tree that a visitor walks through AcceptVisitor.
 */
#region Using Directives

using System;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for ExternalFunctionIdentifier.
    /// </summary>
    public class ExternalFunctionIdentifier : IMdxObject
    {
        private String _functionType;
        private IMdxObject _function;

        /// <summary>
        /// Both fields stay null here, since the class has no setters.
        /// </summary>
        public ExternalFunctionIdentifier()
        {

        }

        public ExternalFunctionIdentifier(String newFunctionType, IMdxObject newFunction)
        {
            _functionType = newFunctionType;
            _function = newFunction;
        }

        public String FunctionType
        {
            get { return _functionType; }
        }

        public IMdxObject Function
        {
            get { return _function; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
