namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// This object contains WITH statements to refresh a cube in Essbase
    /// </summary>
    public class RefreshCubeStatement : IMdxObject
    {
        private IMdxObject _cubeName;

        public RefreshCubeStatement()
        {
        }

        public RefreshCubeStatement(IMdxObject newCubeName)
        {
            _cubeName = newCubeName;
        }

        public IMdxObject CubeName
        {
            get { return _cubeName; }
        }

        #region IMdxObject Members

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
