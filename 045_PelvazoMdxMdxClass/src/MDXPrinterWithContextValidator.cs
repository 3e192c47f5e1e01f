/*
 * Prints MDX through the base MdxPrinter and also raises RequiresContext when it visits a function
 * that needs an evaluation context.
 */
namespace Pelvazo.Mdx.MdxClass
{
    public class MDXPrinterWithContextValidator : MdxPrinter
    {
        public bool RequiresContext { get; set; }

        public override void Visit(MdxFunction functionObject)
        {
            base.Visit(functionObject);

            // The flag is only ever set to true and never cleared, so it reports whether any
            // function visited so far was CurrentMember, Current or CurrentOrdinal, matched by
            // exact, case-sensitive enum name.
            if (functionObject.FunctionName == FunctionName.CurrentMember.ToString() ||
                functionObject.FunctionName == FunctionName.Current.ToString() ||
                functionObject.FunctionName == FunctionName.CurrentOrdinal.ToString())
                RequiresContext = true;
        }
    }
}
