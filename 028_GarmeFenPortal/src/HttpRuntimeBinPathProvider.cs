/*
 * Supplies the web application's bin directory, as reported by HttpRuntime, through one shared
 * IBinPathProvider.
 */
using System.Web;
using Autofac.AttributeExtensions;

using Pelvazo.Reflection;

namespace GarmeFen.Portal
{
	[SingleInstance(As = new[] { typeof(IBinPathProvider) })]
	public class HttpRuntimeBinPathProvider : IBinPathProvider
	{
        public string Path => HttpRuntime.BinDirectory;
    }
}
