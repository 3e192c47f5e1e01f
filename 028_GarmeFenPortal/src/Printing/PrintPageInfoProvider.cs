/*
 * Picks page settings for any object. Objects carrying print settings get page info built from
 * them, and all others get the default page info.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
    [SingleInstance(As = new[] { typeof(IPrintPageInfoProvider) })]
    public class PrintPageInfoProvider : IPrintPageInfoProvider
    {
        public IPrintPageInfo Get(object value)
        {
            // A null value also falls through to the default.
            var hasPrintSettings = value as IHasPrintSettings;
            if (hasPrintSettings == null)
            {
                return PrintPageInfo.Default;
            }

            IPrintPageInfo printPageInfo = new PrintPageInfo(hasPrintSettings.PrintSettings);
            return printPageInfo;
        }
    }
}
