using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Controllers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ModellerPluginStartTests
    {
        // The container as Application_Start builds it (PortalContainerBuilderFactory over the [PublishedByPelvazo]
        // assemblies in bin, here the test's bin with the plug-ins laid out as start.sh lays them out): the modeller
        // plug-in's controller resolves and answers, and the connectors' content sources register with the plug-in's.
        [Fact]
        public void TheStartsContainerResolvesAModellerControllerAndTheConnectorsContentSources()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            var container = builder.Build();

            var stepTypes = container.Resolve<ModellerController>().StepTypes().Data;
            var sources = container.Resolve<IEnumerable<IContentSource>>().Select(s => s.GetType()).ToArray();

            Assert.Contains(stepTypes, s => s.StepType == StepType.Basic);
            Assert.Contains(typeof(ObmeDor.DataSource.DynamicsAx.Smart.DynamicsAxSmartContentSource), sources);
            Assert.Contains(typeof(ObmeDor.DataSource.DynamicsNav.Smart.DynamicsNavSmartContentSource), sources);
            Assert.Contains(typeof(ObmeDor.DataSource.SageX3.Smart.SageX3SmartContentSource), sources);
            Assert.Contains(typeof(ObmeDor.UI.ModellerUIContentSource), sources);
        }
    }
}
