/*
 * Static factories for common MDX DOM pieces: quote and semicolon literals, null, IIf calls and
 * binary AND and plus operations. Each property get builds a new object, so no instance is shared
 * between callers.
 */
using Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Olap.Query
{
    public static class MdxDom
    {
        public static QuotedExpression DoubleQuote
        {
            get { return new QuotedExpression(new MdxString("\"")); }
        }

        public static QuotedExpression Semicolon
        {
            get { return new QuotedExpression(new MdxString(";")); }
        }

        public static MdxString Null
        {
            get { return new MdxString("null"); }
        }

        /// <summary>
        /// The parameters are added in IIf's order: the condition, then the value when true, then
        /// the value when false.
        /// </summary>
        public static MdxFunction Iif(IMdxObject condition, IMdxObject trueValue, IMdxObject falseValue)
        {
            return new MdxFunction(Pelvazo.Mdx.MdxClass.FunctionName.IIf).
                Parameter(condition).
                Parameter(trueValue).
                Parameter(falseValue);
        }

        /// <summary>
        /// Both operands must already be Operation objects, unlike Plus, which accepts any
        /// IMdxObject.
        /// </summary>
        public static Operation And(this Operation leftHand, Operation rightHand)
        {
            return new Operation("AND", leftHand, rightHand);
        }

        public static IMdxObject Plus(this IMdxObject left, IMdxObject right)
        {
            return new Operation("+", left, right);
        }

        public static MdxSet ToMdxSet (this IMdxObject o) 
        {
            return new MdxSet().MdxObject(o);
        }
    }
}
