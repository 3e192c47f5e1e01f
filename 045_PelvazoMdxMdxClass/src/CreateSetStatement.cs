/*
 * Stores the four parts of a set definition (name, AS expression, attribute list and optional
 * properties list) as IMdxObject nodes and exposes them through get-only properties. The parts can
 * only be set through a constructor. A visitor reaches the node through AcceptVisitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class CreateSetStatement : INamedExpression, IMdxObject
    {
        private IMdxObject _setName = null;
        private IMdxObject _asExpression = null;
        private IMdxObject _propertiesList = null;
        private IMdxObject _attributesList = null;

        /// <summary>
        /// Leaves all four parts null, so every getter returns null.
        /// </summary>
        public CreateSetStatement() { }

        /// <summary>
        /// Passes null as the properties list, so Properties returns null for statements built this
        /// way.
        /// </summary>
        public CreateSetStatement(IMdxObject newSetName, IMdxObject newAsExpression, IMdxObject newAttributeList)
            : this(newSetName, newAsExpression, newAttributeList, null)
        {
        }

        public CreateSetStatement(IMdxObject newSetName, IMdxObject newAsExpression, IMdxObject newAttributeList, IMdxObject newPropertiesList)
        {
            _setName = newSetName;
            _asExpression = newAsExpression;
            _attributesList = newAttributeList;
            _propertiesList = newPropertiesList;
        }

        public IMdxObject Name
        {
            get
            {
                return _setName;
            }
        }

        public IMdxObject AsExpression
        {
            get
            {
                return _asExpression;
            }
        }

        public IMdxObject Attributes
        {
            get
            {
                return _attributesList;
            }
        }

        public IMdxObject Properties
        {
            get
            {
                return _propertiesList;
            }
        }

        /// <summary>
        /// Passes this node to the visitor, which decides how to process it.
        /// </summary>
        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
