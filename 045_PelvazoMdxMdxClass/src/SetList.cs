using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The SetList class contains an Mdx object which will need to be evaluated by the visitors to determine the type and additional information to print out.
    /// </summary>
    public class SetList : IMdxObject
    {
        private IMdxObject _expressionList;

        public SetList()
        {
        }

        public SetList(IMdxObject newList)
        {
            _expressionList = newList;
        }

        public IMdxObject ExpressionList
        {
            get { return _expressionList; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            // Dispatched as a plain IMdxObject, so visitors handle it through their general
            // overload.
            visitor.Visit((IMdxObject) this);
        }

        #endregion
    }
}
