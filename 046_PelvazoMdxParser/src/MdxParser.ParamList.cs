namespace Pelvazo.Mdx.Parser
{
    public static partial class MdxParser
    {
        /// <summary>The object model of a parsed statement: the translation of its syntax tree, as T.</summary>
        private static T getParamList<T>(Ast.stmt ast) => (T)Translate(ast);
    }
}
