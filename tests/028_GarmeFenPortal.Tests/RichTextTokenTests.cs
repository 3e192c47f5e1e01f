/*
 * Checks two rich text token paths. The evaluator factory, resolved from the portal container,
 * swaps an executed-on span's placeholder text for the current time in the span's own format. The
 * image token evaluator scales an embedded image down to the context's maximum width. Both tests
 * replace the static ResourceTypeInfoManager.Instance and put the old value back in finally, so
 * other tests in the PortalStatics collection still see the original.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Blobs;
using GarmeFen.Resources.RichTextObjects;
using HtmlAgilityPack;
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
            // Set from the same container before Run, so the token evaluators and the resources
            // they touch share one set of type infos. The finally puts the old value back even if
            // an assertion throws.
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
            // The format attribute decides how the time is written. The bracketed inner text is
            // the placeholder that must not survive evaluation.
            var text = new RichTextObject { ContentHtml = "<p>Printed <span class=\"PelvazoExecutedOn\" format=\"yyyy-MM\">[Executed on]</span></p>" };

            var html = scope.Resolve<IRichTextEvaluatorFactory>().Create(text, null).Evaluate();

            // Only year and month are compared. The value computed here therefore matches the one
            // computed inside Evaluate unless the month changes between the two calls.
            Assert.Contains(">" + DateTime.Now.ToString("yyyy-MM") + "</span>", html);
            Assert.DoesNotContain("[Executed on]", html);
        }

        [Fact]
        public void AnImageWiderThanTheMaximumWidthIsScaledDownKeepingItsAspectRatio()
        {
            var previousTypes = ResourceTypeInfoManager.Instance;
            // Every type name resolves to ImageBlob with its type info, so any type lookup the
            // evaluator makes lands on the image type.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m =>
                m.GetType(It.IsAny<string>()) == typeof(ImageBlob) && m.GetTypeInfo(typeof(ImageBlob)) == new ImageBlobTypeInfo());
            var node = HtmlNode.CreateNode("<img class=\"PelvazoResourceReference\" />");
            try
            {
                // Worked example: width 800 is above MaxImageWidth 500, so the scale is 500 / 800
                // = 0.625. The height becomes 600 × 0.625 = 375, which keeps the 4:3 ratio.
                var image = new ImageBlob { Width = 800, Height = 600 };

                new ImageBlobTokenEvaluator(Mock.Of<IResourceContentUrlHelper>())
                    .Evaluate(node, new RichTextContext { EmbedImages = true, MaxImageWidth = 500 }, image);
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
            }

            // Read after the finally: the evaluator has already written the attributes into the
            // node, so restoring the static first doesn't change them.
            Assert.Equal("500", node.GetAttributeValue("width", null));
            Assert.Equal("375", node.GetAttributeValue("height", null));
        }
    }
}
