using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources;
using GarmeFen.Resources.RichTextObjects;
using Moq;
using Pelvazo.DependencyInjection;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A rich text's tokens (titles, printed rich texts, the rich text editor): the portal's evaluator factory runs
    // the token evaluators over the text; the "executed on" token shows the time of the run in the token's format.
    [Collection("PortalStatics")]
    public class RichTextTokenTests
    {
        [Fact]
        public void TheExecutedOnTokenOfARichTextShowsTheRunsDateInItsFormat()
        {
            using var container = AdminPageScriptsTests.BuildPortalContainer(b => b.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>());
            using var scope = container.BeginLifetimeScope();
            var previousTypes = ResourceTypeInfoManager.Instance;
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                Run(scope);
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
            }
        }

        private static void Run(ILifetimeScope scope)
        {
            var text = new RichTextObject { ContentHtml = "<p>Printed <span class=\"PelvazoExecutedOn\" format=\"yyyy-MM\">[Executed on]</span></p>" };

            var html = scope.Resolve<IRichTextEvaluatorFactory>().Create(text, null).Evaluate();

            Assert.Contains(">" + DateTime.Now.ToString("yyyy-MM") + "</span>", html);
            Assert.DoesNotContain("[Executed on]", html);
        }
    }
}
