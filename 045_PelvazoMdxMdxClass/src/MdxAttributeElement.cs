/*
 * Wraps one piece of raw MDX text as both a member element and a tree node;
 * MdxFunction.Parameter(String) uses it to add text parameters.
 */
#region Using Directives

using System;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for MdxAttributeElement.
    /// </summary>
    public class MdxAttributeElement : IMemberElement, IMdxObject
    {
        private String _mdxString = String.Empty;

        public MdxAttributeElement()
        {

        }

        public MdxAttributeElement(String value)
        {
            _mdxString = value;
        }

        public String ElementName
        {
            get { return _mdxString; }
            set { _mdxString = value; }
        }

        public IMemberElement Clone()
        {
            // String.Clone returns the same instance, which is fine because strings are immutable;
            // a null ElementName makes this throw.
            return new MdxAttributeElement((String)_mdxString.Clone());
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
