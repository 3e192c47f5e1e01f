/*
 * Wraps a single key node, set only by the constructor and read through Key, so a visitor can
 * treat the key as its own node.
 */
namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Summary description for KeyExpression.
    /// </summary>
    public class KeyExpression : IMdxObject
    {
        private IMdxObject _keyExpression;

        public KeyExpression()
        {
        }

        public KeyExpression(IMdxObject newKeyStatement)
        {
            _keyExpression = newKeyStatement;
        }

        public IMdxObject Key
        {
            get { return _keyExpression; }
        }

        public void AcceptVisitor(IMdxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
