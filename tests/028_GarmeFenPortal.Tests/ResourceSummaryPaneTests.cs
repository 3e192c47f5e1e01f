using System.Linq;
using System.Reflection;
using System.Web.UI;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Xunit;

/// <summary>
/// The Web Forms resource summary pane that ResourceLoadManager opens for the
/// "resourceSummary" named pane. Given the key of a view state that already exists, the pane
/// reopens the summary view over that state (no new state is made) and hands the key to the
/// client's "summaryView" module.
/// </summary>
public class ResourceSummaryPaneTests
{
    [Fact]
    public void SummaryPaneReopensItsViewOverTheGivenViewState()
    {
        var parameters = new ResourceSummaryBootstrapPane.ResourceSummaryViewParameters { viewStateKey = "summaryState1" };
        var pane = new ResourceSummaryBootstrapPane(parameters.LegacyToJson());

        var view = pane.CreateControlInstance(null, "pane1");

        var descriptor = ((IScriptControl)view).GetScriptDescriptors().Single();
        var script = (string)typeof(ScriptDescriptor).GetMethod("GetScript", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(descriptor, null);
        Assert.Contains("\"ViewPath\":\"summaryView\"", script);
        Assert.Contains("\"ViewStateKey\":\"summaryState1\"", script);
        Assert.Matches("\"Parameters\":\\{[^}]*summaryState1", script);
    }
}
