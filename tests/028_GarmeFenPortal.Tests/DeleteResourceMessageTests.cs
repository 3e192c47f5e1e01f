/*
 * Has DeleteResourceMessageFactory build the HTML confirmation for deleting one analysis. Its
 * dependent list holds twelve dashboards plus the deleted resource itself. The test reads the list
 * items out of the HTML with a regex.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DeleteResourceMessageTests
    {
        [Fact]
        public void TheConfirmationListsTheFirstTenDependentResourcesAndMarksTheRest()
        {
            static ResourceProperties Resource(string name, string type = "Dashboard") =>
                new() { Id = Guid.NewGuid(), Name = new LocalizableString(name), ResourceType = type };
            var organizationId = new OrganizationId(Guid.NewGuid());
            var deleted = Resource("Sales <2024>", "Analysis");
            // Thirteen entries: "Board 1" to "Board 12", then the deleted resource itself, which
            // must not be listed.
            var dependents = Enumerable.Range(1, 12).Select(i => Resource("Board " + i)).Append(deleted).ToList();
            // The dependents are returned only for this organization, this id and false as the
            // last argument.
            var resources = Mock.Of<IInsecureResourceService>(s => s.GetDependentResourceProperties(organizationId, deleted.Id, false) == dependents);
            // The setting store answers "2" for any setting.
            var parallelism = new DegreeOfParallelismSetting(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "2"));

            var message = new DeleteResourceMessageFactory(resources, Mock.Of<ISecurityService>(), [], organizationId, parallelism)
                .CreateConfirmationMessage([deleted]);

            // The name's angle brackets must be HTML-encoded in the question.
            Assert.StartsWith("Are you sure you want to delete Sales &lt;2024&gt;?", message);
            Assert.Contains("may stop working:", message);
            var listed = Regex.Matches(message, "<li>(.*?)</li>").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToList();
            // 11 items: the first ten dependents, then one "..." item standing for the remaining
            // two.
            Assert.Equal(11, listed.Count);
            Assert.Equal("...", listed.Last());
            // The deleted resource is left out even though it came back among its own dependents.
            Assert.DoesNotContain(listed, name => name.StartsWith("Sales"));
        }
    }
}
