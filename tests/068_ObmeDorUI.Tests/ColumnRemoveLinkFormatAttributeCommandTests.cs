/*
 * Tests three commands that edit a link column's attribute analytics, which maps template tokens
 * to format columns. Each test fills a real AttributeAnalytics and makes the pipeline's analytics
 * for column "Link" return it. The command then changes that same object, and the assertions read
 * its token keys afterwards. The tests cover removing a format column, setting the link template
 * from a parameter, and adding a format column.
 */
using System.Linq;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Validation;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ColumnRemoveLinkFormatAttributeCommandTests
{
    [Fact]
    public void Removing_a_format_column_unbinds_every_token_it_fills_and_keeps_the_others()
    {
        // Two tokens, id and key, are bound to the same column Code, and name is bound to Name.
        // Removing Code therefore has to drop more than one entry.
        var attributeAnalytics = new AttributeAnalytics();
        attributeAnalytics.SetLinkFormat("id", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        attributeAnalytics.SetLinkFormat("key", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        attributeAnalytics.SetLinkFormat("name", new LocalColumnReference(new ColumnId("Name"), new DisplayName("Name"), new DatabaseName("Name")));
        var pipeline = new Mock<IPipeline>();
        // The indexer setup matches on ColumnId equality, so the ColumnId the command builds from
        // its "Link" string must equal this one for the command to reach this analytics object.
        pipeline.Setup(p => p.Analytics[new ColumnId("Link")]).Returns(Mock.Of<IColumnAnalytics>(a => a.AttributeAnalytics == attributeAnalytics));

        // The format column is given by id, and every token bound to Code (id and key) is removed,
        // leaving only name.
        new ColumnRemoveLinkFormatAttributeCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>()), pipeline.Object)
            { ColumnId = "Link", FormatColumnId = "Code" }.Execute();

        Assert.Equal(new[] { "name" }, attributeAnalytics.LinkFormatAttributes.Keys.ToArray());
    }
    [Fact]
    public void A_new_link_template_keeps_the_bindings_of_the_tokens_it_still_names()
    {
        var attributeAnalytics = new AttributeAnalytics();
        attributeAnalytics.SetLinkFormat("id", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        // The token "gone" is bound to a column, but the new template will not name it, so its
        // binding is expected to disappear.
        attributeAnalytics.SetLinkFormat("gone", new LocalColumnReference(new ColumnId("Name"), new DisplayName("Name"), new DatabaseName("Name")));
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Analytics[new ColumnId("Link")]).Returns(Mock.Of<IColumnAnalytics>(a => a.AttributeAnalytics == attributeAnalytics));
        // The parameter named Url holds a template whose only token is {id}.
        var parameter = Mock.Of<IParameter>(p => p.Name == new ParameterName("Url") && p.Value == "https://example.test/{id}");

        // LinkTemplate holds a parameter name, not template text. The command looks up that
        // parameter's value through the provider for this pipeline and keeps only the bindings of
        // tokens the value names.
        new ColumnSetLinkTemplateCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>()), pipeline.Object,
                Mock.Of<IPipelineParametersProvider>(pp => pp.ParametersFor(pipeline.Object) == new[] { parameter }))
            { ColumnId = "Link", LinkTemplate = "Url" }.Execute();

        Assert.Equal(new[] { "id" }, attributeAnalytics.LinkFormatAttributes.Keys.ToArray());
    }

    [Fact]
    public void Adding_a_format_column_binds_it_to_the_first_token_of_the_template_without_a_column()
    {
        // The custom template has the tokens id and name, and id is already bound, so name is the
        // first token without a column.
        var attributeAnalytics = new AttributeAnalytics { CustomLinkTemplate = "https://example.test/{id}/{name}" };
        attributeAnalytics.SetLinkFormat("id", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Analytics[new ColumnId("Link")]).Returns(Mock.Of<IColumnAnalytics>(a => a.AttributeAnalytics == attributeAnalytics));
        var nameColumn = Mock.Of<IColumn>(c => c.Id == new ColumnId("Name") && c.Name.Display == new DisplayName("Name") && c.Name.Database == new DatabaseName("Name"));
        // The format column is found through the pipeline schema by its id, so the schema must
        // contain Name for the command to build the reference.
        pipeline.Setup(p => p.Schema.Columns).Returns(new[] { nameColumn });

        new ColumnAddLinkFormatAttributeCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>()), pipeline.Object,
                new LinkTemplateResolver(), Mock.Of<IPipelineParametersProvider>())
            { ColumnId = "Link", FormatColumnId = "Name" }.Execute();

        // The keys are sorted before comparing, so the test does not depend on the dictionary's
        // key order.
        Assert.Equal(new[] { "id", "name" }, attributeAnalytics.LinkFormatAttributes.Keys.OrderBy(k => k).ToArray());
        Assert.Equal(new ColumnId("Name"), attributeAnalytics.LinkFormatAttributes["name"].ColumnId);
    }
}
