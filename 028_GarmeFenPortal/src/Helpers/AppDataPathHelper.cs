using System;
using System.IO;
using System.Web.Hosting;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Files the portal keeps beside itself go into the application's App_Data folder (created when missing); outside
    /// a hosted application, App_Data under the application base directory.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAppDataPathHelper) })]
    public class AppDataPathHelper : IAppDataPathHelper
    {
        public string GetFilePath(string fileName)
        {
            string appData = HostingEnvironment.MapPath("~/App_Data")
                             ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(appData);
            return Path.Combine(appData, fileName);
        }
    }
}
