/*
 * Holds a numeric literal as text rather than a parsed number, so its content passes through
 * unchanged. Value starts as an empty string and can be replaced.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class Number : IMdxObject
    {
        private string _value = string.Empty;

        public Number()
        {
        }

        public Number(string newValue)
        {
            _value = newValue;
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
