/*
 * Describes one level as a tree node made of a level name, a level type, an alias name, a content
 * definition and an expression list. The four single parts are fixed by the constructor and only
 * read afterwards, while the expression list starts empty and is filled through the collection its
 * getter returns. AcceptVisitor passes the whole node to a visitor, which reads the parts through
 * the getters.
 */
#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for LevelDefinition.
    /// </summary>
    public class LevelDefinition : IMdxObject
    {
        private IMdxObject _levelName;
        private IMdxObject _levelType;
        private IMdxObject _asLevelName;
        private IMdxObject _levelContentDefinition;
        private Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();

        /// <summary>
        /// All four single parts stay null when the object is built this way.
        /// </summary>
        public LevelDefinition()
        {

        }

        public LevelDefinition(IMdxObject newLevelName, IMdxObject newLevelType, IMdxObject newAsLevelName, IMdxObject newLevelContentDefinition)
        {
            _levelName = newLevelName;
            _levelType = newLevelType;
            _asLevelName = newAsLevelName;
            _levelContentDefinition = newLevelContentDefinition;
        }

        public IMdxObject LevelName
        {
            get { return _levelName; }
        }

        public IMdxObject LevelType
        {
            get { return _levelType; }
        }

        public IMdxObject AsLevelName
        {
            get { return _asLevelName; }
        }

        public IMdxObject LevelContentDefinition
        {
            get { return _levelContentDefinition; }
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
