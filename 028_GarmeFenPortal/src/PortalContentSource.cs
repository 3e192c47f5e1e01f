/*
 * Registered as a single shared IContentSource that supplies fixed base and runtime paths for
 * portal content.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    [SingleInstance(As = new[] { typeof (IContentSource) })]
    public class PortalContentSource : IContentSource
    {
        public string BasePath { get { return @"BI/Portal"; } }
        public string RuntimePath { get { return ""; }}
    }
}
