namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This class wraps a plain string in a format that can be visited by MDXPrinter.
    /// </summary>
    public class MdxString : IMdxObject
    {
        private string _mdxString = string.Empty;

        public MdxString(string newValue)
        {
            _mdxString = newValue;
        }

        public string String
        {
            get { return _mdxString; }
            set { _mdxString = value; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
