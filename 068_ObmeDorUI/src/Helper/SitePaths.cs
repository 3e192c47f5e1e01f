using System;
using System.IO;
using System.Web.Hosting;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Helper
{
    /// <summary>
    /// The package folders under the site's App_Data folder (outside a hosted application, App_Data under the
    /// application base directory, as the portal's AppDataPathHelper does). The folder names are new: no file named them.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISitePaths) })]
    public class SitePaths : ISitePaths
    {
        private static string AppData => HostingEnvironment.MapPath("~/App_Data")
                                         ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");

        public string Packages => Path.Combine(AppData, "Packages");

        public string PackageValidation => Path.Combine(AppData, "PackageValidation");
    }
}
