using System.Collections.ObjectModel;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The Property Object contains a collection of IMdxObject types which use the built-in Visitors to either parse the objects for a match or print the contained objects.
    /// </summary>
    public class PropertyList : IMdxObject
    {
        private Collection<IMdxObject> _propertyList = new Collection<IMdxObject>();

        public PropertyList()
        {
        }

        public PropertyList(IMdxObject newPropertyList)
        {
            _propertyList.Add(newPropertyList);
        }

        public int Count
        {
            get
            {
                return _propertyList.Count;
            }
        }

        public Collection<IMdxObject> Properties
        {
            get { return _propertyList; }
        }

        public void AddProperty(IMdxObject newProperty)
        {
            _propertyList.Add(newProperty);
        }

        public bool Contains(string compareValue)
        {
            foreach (IMdxObject newMdxObject in _propertyList)
            {
                if (newMdxObject.GetType() == typeof(MemberElement))
                {
                    // Case-sensitive ordinal comparison, so "Name" and "NAME" differ.
                    if (((MemberElement)newMdxObject).ElementName == compareValue)
                        return true;
                }
            }
            return false;
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
