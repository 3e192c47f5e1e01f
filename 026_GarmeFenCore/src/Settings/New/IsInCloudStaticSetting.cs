/*
 * Reports whether the process runs in the cloud. StaticValue is fixed when an instance is created,
 * from the WEBSITE_HOSTNAME environment variable or from an IsInCloud app setting of "true" in any
 * letter case. Value also becomes true whenever the FakeCloudMode switch is enabled, checked on
 * each read.
 */
using System;
using System.Configuration;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance(As = new[] {typeof (IIsInCloudSetting)})]
    public class IsInCloudStaticSetting : IIsInCloudSetting
    {
        public bool Value => StaticValue || CoreSwitch.FakeCloudMode.Enabled;
        
        public bool StaticValue { get; } = Environment.GetEnvironmentVariable("WEBSITE_HOSTNAME") != null
            || string.Equals(ConfigurationManager.AppSettings["IsInCloud"], "true", StringComparison.InvariantCultureIgnoreCase);
        
        // Shared static instance that callers can replace with another IIsInCloudSetting.
        public static IIsInCloudSetting Instance { get; set; } = new IsInCloudStaticSetting();

        public IsInCloudStaticSetting()
        {
        }
    }
}
