using System.Linq;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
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
        var attributeAnalytics = new AttributeAnalytics();
        attributeAnalytics.SetLinkFormat("id", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        attributeAnalytics.SetLinkFormat("key", new LocalColumnReference(new ColumnId("Code"), new DisplayName("Code"), new DatabaseName("Code")));
        attributeAnalytics.SetLinkFormat("name", new LocalColumnReference(new ColumnId("Name"), new DisplayName("Name"), new DatabaseName("Name")));
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Analytics[new ColumnId("Link")]).Returns(Mock.Of<IColumnAnalytics>(a => a.AttributeAnalytics == attributeAnalytics));

        new ColumnRemoveLinkFormatAttributeCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>()), pipeline.Object)
            { ColumnId = "Link", FormatColumnId = "Code" }.Execute();

        Assert.Equal(new[] { "name" }, attributeAnalytics.LinkFormatAttributes.Keys.ToArray());
    }
}
