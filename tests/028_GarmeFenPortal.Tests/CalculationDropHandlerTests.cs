/*
 * Sets up an analysis with two calculations from one expression template, a placeholder helper and
 * a drop handler. It then checks that a drop with mouse button 2 throws `LocalizedException` and
 * leaves the calculation order unchanged. The static resource services are replaced by mocks that
 * return the template, and are restored in `finally`.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.Exceptions;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The cell set designer's calculations placeholder: its tabs are reordered by a left-click drag within it, and a
    // right-click drag is refused.
    [Collection("PortalStatics")]
    public class CalculationDropHandlerTests : WebFormsSessionTests
    {
        [Fact]
        public void A_right_click_drag_within_the_calculations_is_refused_and_leaves_their_order()
        {
            // Template instance creation reads this template through the mocked services below.
            var template = new ExpressionTemplate { Id = Guid.NewGuid(), Type = TemplateType.Calculation, CalculationFields = new CalculationFields() };
            var previousResources = InsecureResourceService.Static;
            var previousSystem = SystemResourceService.Static;
            // Both services answer only for this template's id.
            InsecureResourceService.Static = Mock.Of<IInsecureResourceService>(r => r.GetResourceForRead(template.Id) == template);
            SystemResourceService.Static = Mock.Of<ISystemResourceService>(r => r.GetSystemResourceForRead(template.Id) == template);
            try
            {
                // With `DefaultValue.Mock`, unconfigured members of the injector, and anything it
                // hands out, return further mocks instead of null for the length of the block.
                using (FakeInjection.Override(new Mock<IFakeInjector> { DefaultValue = DefaultValue.Mock }.Object))
                {
                    var analysis = new Analysis();
                    var first = (ICalculation)TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));
                    var second = (ICalculation)TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));
                    analysis.AnalysisQuery.Calculations.Add(first);
                    analysis.AnalysisQuery.Calculations.Add(second);
                    // The stack controller and the helper each get a separate state pocket under a
                    // fresh key.
                    var stackKey = StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString()).StatePocketKey;
                    var stack = new TemplateInstanceStackController(stackKey) { UsingQueryDesignPanel = true };
                    var helper = new CellSetQueryPlaceholderHelper(analysis, StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString()), stack);
                    var placeholder = helper.AddCalculationQueryPlaceholder(new QueryPlaceholder { ID = "calculations", ClientIDMode = System.Web.UI.ClientIDMode.Static });

                    // Drags the second tab onto the title of its own placeholder with mouse button
                    // 2.
                    var handler = new CalculationDropHandler(new DropContext(new TabDropInfo
                    {
                        Source = TabDropSource.Tab, SourceIds = new[] { second.Guid }, SourcePlaceholderId = placeholder.PlaceholderGuid,
                        TargetType = TabDropTarget.Title, TargetPlaceholderId = placeholder.PlaceholderGuid, MouseButton = 2
                    }, helper));

                    Assert.Throws<LocalizedException>(() => handler.HandleDrop());
                    // The order is still first, then second.
                    Assert.Equal(new[] { first.Guid, second.Guid }, helper.AnalysisQuery.Calculations.Select(c => c.Guid));
                }
            }
            finally
            {
                // Restores the process-wide services for other tests in the collection.
                InsecureResourceService.Static = previousResources;
                SystemResourceService.Static = previousSystem;
            }
        }
    }
}
