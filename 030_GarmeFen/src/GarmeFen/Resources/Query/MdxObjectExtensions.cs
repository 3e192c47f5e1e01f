/*
 * Renders an MDX object to text by running an MdxPrinter visitor over it and returning its result.
 */
using Pelvazo.Mdx.MdxClass;

namespace GarmeFen.Resources.Query;

public static class MdxObjectExtensions
{
    public static string Print(this IMdxObject mdxObject)
    {
        var mdxPrinter = new MdxPrinter();
        mdxObject.AcceptVisitor(mdxPrinter);
        return mdxPrinter.Result;
    }
}
