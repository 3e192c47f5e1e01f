/*
 * Builds report query parameters from expression template instances and checks the editors
 * ClientParameterFactory makes from them. Each test takes the resource type infos from a portal
 * container, points the process-wide InsecureResourceService and SystemResourceService at mocks
 * that return its template by id, and restores all three statics in finally. An offered integer
 * field with a spin edit control becomes a SpinEditClientParameter whose edited number goes back
 * into the instance; an offered item-driven field becomes a DropDownClientParameter listing the
 * items.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using Pelvazo.Query.QueryParts;
using Pelvazo.DependencyInjection;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A report's query parameters (the MVC ParametersController and the Web Forms SimpleParameterController): the
    // template fields the designer offered as parameters become client editors, and an edited value goes back into
    // the template instance.
    [Collection("PortalStatics")]
    public class QueryParameterTests
    {
        [Fact]
        public void AnOfferedTemplateFieldBecomesASpinEditAndItsEditedValueGoesBackIntoTheQuery()
        {
            // The container is disposed when the method ends, after the finally has restored the
            // statics.
            using var container = AdminPageScriptsTests.BuildPortalContainer();
            var previousTypes = ResourceTypeInfoManager.Instance;
            // Both services are replaced inside Run, but saved here so they are put back even if
            // Run throws partway.
            var previousResources = InsecureResourceService.Static;
            var previousSystem = SystemResourceService.Static;
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                Run();
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
                InsecureResourceService.Static = previousResources;
                SystemResourceService.Static = previousSystem;
            }
        }

        private static void Run()
        {
            // DefaultField names @Count, one of the two fields added below.
            var template = new ExpressionTemplate { Id = System.Guid.NewGuid(), Type = TemplateType.Numeric, DefaultField = "@Count" };
            // The template is a (system) resource the instances refer to by id.
            var resources = new Moq.Mock<IInsecureResourceService>();
            resources.Setup(r => r.GetResourceForRead(template.Id)).Returns(template);
            InsecureResourceService.Static = resources.Object;
            var system = new Moq.Mock<ISystemResourceService>();
            system.Setup(r => r.GetSystemResourceForRead(template.Id)).Returns(template);
            SystemResourceService.Static = system.Object;
            // Two input fields: @Count takes integers and @Factor takes doubles.
            template.TemplateFields["@Count"] = new ExpressionTemplateField { FieldType = FieldType.InputField, UserInputFieldType = UserInputType.Integer };
            template.TemplateFields["@Factor"] = new ExpressionTemplateField { FieldType = FieldType.InputField, UserInputFieldType = UserInputType.Double };
            var instance = TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));
            // The value is stored as a long; the parameter later shows it as 5 and writes 12L
            // back.
            instance.SetInstanceValue("@Count", 5L);
            // The caption Top and the range 1 to 20 become the parameter's Caption, Minimum and
            // Maximum.
            instance.SetTemplateFieldValue("@Count", new ResourceTemplateField
            {
                UserInputType = ResourceTemplateFieldUserInputControlType.SpinEdit,
                Name = new LocalizableString("Top"), Description = new LocalizableString("How many rows"),
                Minimum = 1, Maximum = 20
            });
            // Offered, but with no control a user can edit: no editor.
            instance.SetTemplateFieldValue("@Factor", new ResourceTemplateField { UserInputType = ResourceTemplateFieldUserInputControlType.None });
            // A template instance with no offered field is no parameter.
            var plain = TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));

            // Of the two query parts only instance yields an editor, since @Factor has no control
            // and plain offers no field, so Single holds.
            var parameter = Assert.IsType<SpinEditClientParameter>(new ClientParameterFactory().Create(new IQueryPart[] { instance, plain }).Single());

            Assert.Equal(instance.Guid, parameter.TemplateInstanceId);
            Assert.Equal("Top", parameter.Caption);
            Assert.Equal(5, parameter.Number);
            Assert.Equal(1, parameter.Minimum);
            Assert.Equal(20, parameter.Maximum);
            // IntegerOnly follows from the Integer input type of @Count.
            Assert.True(parameter.IntegerOnly);

            // Setting Number changes only the parameter; SetValue is what writes it into the
            // instance, as a long.
            parameter.Number = 12;
            parameter.SetValue(instance);
            Assert.Equal(12L, instance.GetInstanceValue("@Count"));
        }

        [Fact]
        public void AnOfferedItemFieldWithNoValueYetBecomesADropDownWithNothingSelected()
        {
            using var container = AdminPageScriptsTests.BuildPortalContainer();
            var previousTypes = ResourceTypeInfoManager.Instance;
            var previousResources = InsecureResourceService.Static;
            var previousSystem = SystemResourceService.Static;
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                // An item-driven field with the items sum and avg, offered below without any
                // instance value.
                var template = new ExpressionTemplate { Id = System.Guid.NewGuid(), Type = TemplateType.Numeric, DefaultField = "@Mode" };
                var resources = new Moq.Mock<IInsecureResourceService>();
                resources.Setup(r => r.GetResourceForRead(template.Id)).Returns(template);
                InsecureResourceService.Static = resources.Object;
                var system = new Moq.Mock<ISystemResourceService>();
                system.Setup(r => r.GetSystemResourceForRead(template.Id)).Returns(template);
                SystemResourceService.Static = system.Object;
                template.TemplateFields["@Mode"] = new ExpressionTemplateField
                {
                    FieldType = FieldType.ItemDrivenInputField,
                    FieldItems = { new Item("sum", new LocalizableString("Sum"), LocalizableString.Empty), new Item("avg", new LocalizableString("Average"), LocalizableString.Empty) }
                };
                var instance = TemplateInstanceCreation.CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(template.Id));
                instance.SetTemplateFieldValue("@Mode", new ResourceTemplateField { Name = new LocalizableString("Mode"), Description = new LocalizableString("How to total") });

                // No value is set for the field yet: the editor is still made, with no selection.
                var parameter = Assert.IsType<DropDownClientParameter>(new ClientParameterFactory().Create(new IQueryPart[] { instance }).Single());

                // The drop-down keeps the template's item order and uses the item keys as values.
                Assert.Equal(new[] { "sum", "avg" }, parameter.Items.Select(i => i.Value));
                // With no value set on the instance, nothing is selected.
                Assert.Null(parameter.SelectedValue);
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
                InsecureResourceService.Static = previousResources;
                SystemResourceService.Static = previousSystem;
            }
        }
    }
}
