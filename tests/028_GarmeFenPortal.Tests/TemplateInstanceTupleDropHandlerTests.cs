/*
 * Sets up a calculation template with one tuple field and puts an instance of it into a target
 * analysis. It also puts a member on the rows axis of a separate source analysis. It then
 * simulates a drag from the source's rows placeholder onto the target's tuple field and reads the
 * instance's tuple value back from the target's display query. The static resource services and
 * the fake injector are replaced only for the test's span and put back afterwards. The base class
 * supplies the HTTP session that the state pockets live in.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A template instance's tuple field: a member dragged onto it from another query's designer goes in as a copy of
    // its own, so the two queries never share a part.
    [Collection("PortalStatics")]
    public class TemplateInstanceTupleDropHandlerTests : WebFormsSessionTests
    {
        [Fact]
        public void A_member_dragged_from_another_query_goes_into_the_tuple_as_a_copy_with_its_own_guid()
        {
            var template = new ExpressionTemplate { Id = Guid.NewGuid(), Type = TemplateType.Calculation, CalculationFields = new CalculationFields() };
            template.TemplateFields["@Tuple"] = new ExpressionTemplateField { FieldType = FieldType.Tuple };
            // The previous statics are kept so the finally block can put them back; the
            // PortalStatics collection keeps tests that touch them from running in parallel.
            var previousResources = InsecureResourceService.Static;
            var previousSystem = SystemResourceService.Static;
            // The instance created below looks its template up by Id, so both the insecure and the
            // system resource service return this template for that Id.
            InsecureResourceService.Static = Mock.Of<IInsecureResourceService>(r => r.GetResourceForRead(template.Id) == template);
            SystemResourceService.Static = Mock.Of<ISystemResourceService>(r => r.GetSystemResourceForRead(template.Id) == template);
            try
            {
                // Until the using block ends, any dependency injected through FakeInjection
                // resolves to a Moq mock rather than null.
                using (FakeInjection.Override(new Mock<IFakeInjector> { DefaultValue = DefaultValue.Mock }.Object))
                {
                    var target = new Analysis();
                    var instance = TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));
                    target.AnalysisQuery.Calculations.Add((ICalculation)instance);
                    // Each GetOrCreate call is given a new GUID, so the stack controller and each
                    // helper get separate state pockets.
                    var stack = new TemplateInstanceStackController(StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString()).StatePocketKey) { UsingQueryDesignPanel = true };
                    var targetHelper = new TemplateInstanceQueryPlaceholderHelper(target.AnalysisQuery, StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString()), target.Connection, stack);
                    // Creates the placeholder for the instance's @Tuple field; the drop info below
                    // targets it by its PlaceholderGuid.
                    targetHelper.EnsureQueryPlaceholder(instance, FieldType.Tuple, "@Tuple");

                    var source = new Analysis();
                    var member = new Member("[Region].[Region].&[North]", "[Region].[Region]");
                    source.AnalysisQuery.Axes.Add(new Axis(Pelvazo.Query.AxisEnum.Columns));
                    // The member sits on the rows axis, which is what the source's Rows
                    // placeholder shows; the columns axis is left empty.
                    source.AnalysisQuery.Axes.Add(new Axis(Pelvazo.Query.AxisEnum.Rows, member.ToSet()));
                    var sourceHelper = new CellSetQueryPlaceholderHelper(source, StaticStatePocketProvider.GetOrCreate(Guid.NewGuid().ToString()), stack);
                    var sourcePlaceholder = sourceHelper.AddSetListQueryPlaceholder(new QueryPlaceholder { ID = "rows", ClientIDMode = System.Web.UI.ClientIDMode.Static }, CellSetPlaceholderType.Rows);

                    // The drop info names the dragged member by its Guid and ties each placeholder
                    // to its own helper's state pocket key, so the handler can reach both the
                    // source and the target side.
                    var handler = new TemplateInstanceTupleDropHandler(new TemplateInstanceDropContext(new TabDropInfo
                    {
                        Source = TabDropSource.Tab, SourceIds = new[] { member.Guid }, SourcePlaceholderId = sourcePlaceholder.PlaceholderGuid,
                        SourcePlaceholderStatePocketKey = sourceHelper.StatePocketKey, TargetPlaceholderStatePocketKey = targetHelper.StatePocketKey,
                        TargetType = TabDropTarget.Title, TargetPlaceholderId = targetHelper.FindPlaceholderForField("@Tuple").PlaceholderGuid, MouseButton = 1
                    }, targetHelper));

                    handler.HandleDrop();

                    // The instance is found again in the target's display query by its Guid;
                    // Single requires its @Tuple value to now hold exactly one member.
                    var added = ((Pelvazo.Query.QueryParts.Tuple)((TypedTemplateInstance)targetHelper.DisplayQuery.FindQueryPart(instance.Guid, false)).GetInstanceValue("@Tuple")).Members.Single();
                    // A distinct object with a new Guid but the same unique name is a copy, not
                    // the source's part moved or shared.
                    Assert.NotSame(member, added);
                    Assert.NotEqual(member.Guid, added.Guid);
                    Assert.Equal(member.UniqueName, ((Member)added).UniqueName);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the original services.
                InsecureResourceService.Static = previousResources;
                SystemResourceService.Static = previousSystem;
            }
        }
    }
}
