/*
 * Holds an MDX name/value pair that a visitor reaches through its own Visit overload; the pair has
 * no logic beyond holding both values.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class MdxProperty : IMdxObject
    {
        private string _name;
        private IMdxObject _value;

        /// <summary>
        /// The parameterless constructor leaves Name and Value null, and no setters exist to fill
        /// them later.
        /// </summary>
        public MdxProperty()
        {
        }

        public MdxProperty(string newName, IMdxObject newValue)
        {
            _name = newName;
            _value = newValue;
        }

        public string Name
        {
            get { return _name; }
        }

        public IMdxObject Value
        {
            get { return _value; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
