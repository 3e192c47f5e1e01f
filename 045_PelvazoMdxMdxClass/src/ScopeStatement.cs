namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// The Scope object contains an Mdx object which will be used by the visitors to print the Mdx String for the Scope object.
    /// </summary>
    public class ScopeStatement : IMdxObject
    {
        private IMdxObject _subCubeExpression;

        private IMdxObject _mdxExpression;

        public ScopeStatement()
        {
        }

        public ScopeStatement(IMdxObject newSubCube)
        {
            this._subCubeExpression = newSubCube;
        }

        public ScopeStatement(IMdxObject newSubCube, IMdxObject newMdxExpression)
        {
            this._subCubeExpression = newSubCube;
            this._mdxExpression = newMdxExpression;
        }

        public IMdxObject SubCube
        {
            get { return _subCubeExpression; }
        }

        public IMdxObject MdxExpression
        {
            get { return _mdxExpression; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
