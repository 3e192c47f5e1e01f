/*
 * Reports the installed IIS version by reading HttpRuntime.IISVersion on each access, registered
 * as the single IIisVersion instance.
 */
using System;
using System.Web;
using Autofac.AttributeExtensions;
using Pelvazo.IisManager;

namespace GarmeFen.Portal
{
    [SingleInstance(As = [typeof(IIisVersion)])]
    public class HttpRuntimeIisVersion : IIisVersion
    {
        public Version InstalledVersion => HttpRuntime.IISVersion;
    }
}
