/*
 * Checks conversion between a client perspective and the server perspective built against a cube
 * definition. Names in the client's Measure list are resolved through the cube, and a name the
 * cube does not return is dropped. The resolved measures become the server's hidden measures,
 * which convert back to their unique names.
 */
using System;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Resources.CubeConfiguration;
using Moq;
using Pelvazo.Query.CubeModel;
using Xunit;

public class PerspectiveConverterTests
{
    [Fact]
    public void Saved_client_perspective_hides_the_cubes_items_and_drops_names_it_no_longer_holds()
    {
        var id = Guid.NewGuid();
        var factory = new Mock<IPerspectiveFactory>();
        // The factory creates the server perspective for the client's id.
        factory.Setup(f => f.Create(id)).Returns(new SerializablePerspective(id));
        var sales = new Mock<IPelvazoMeasure>();
        sales.Setup(m => m.UniqueName).Returns("[Measures].[Sales]");
        var cube = new Mock<ICubeDefinition>();
        // Only Sales is set up, so GetMeasure for "[Measures].[Gone]" returns Moq's default null.
        cube.Setup(c => c.GetMeasure("[Measures].[Sales]")).Returns(sales.Object);

        var client = new ClientPerspective
        {
            Id = id, Caption = "Finance",
            Measure = new[] { "[Measures].[Sales]", "[Measures].[Gone]" },
        };
        var server = new PerspectiveConverter(factory.Object).BuildServerPerspective(client, cube.Object);

        Assert.Equal("Finance", server.Caption.Value);
        Assert.Equal(new[] { sales.Object }, server.HiddenMeasures);
        Assert.Empty(server.HiddenDimensions);
        // Converting back yields only Sales, because Gone never made it into the server
        // perspective.
        Assert.Equal(new[] { "[Measures].[Sales]" }, new PerspectiveConverter(factory.Object).BuildClientPerspective(server).Measure);
    }
}
