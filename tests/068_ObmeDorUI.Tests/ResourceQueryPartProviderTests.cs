/*
 * Checks that saved named sets become query parts only when they are found and their connection's
 * database matches the cube connection asked about. The provider is given resource ids and reads
 * each one through the insecure resource service. A missing resource and a set on another database
 * both drop out, which leaves one part.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.UI.Helper;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ResourceQueryPartProviderTests
{
    [Fact]
    public void Saved_named_sets_on_the_cube_connections_database_become_usable_query_parts_and_others_are_skipped()
    {
        // The type info manager is static, and this assignment stays in place after the test.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var regions = NamedSet("Sales", "[Region].[Region]");
        var otherDatabase = NamedSet("Finance", "[Account].[Account]");
        var missing = Guid.NewGuid();
        var insecure = new Mock<IInsecureResourceService>();
        insecure.Setup(s => s.GetResourceForRead(regions.Id)).Returns(regions);
        insecure.Setup(s => s.GetResourceForRead(otherDatabase.Id)).Returns(otherDatabase);
        // A null result stands for an id that no longer resolves to a resource.
        insecure.Setup(s => s.GetResourceForRead(missing)).Returns((Resource)null!);

        // The ids mix a found set, a missing id and a set on another database. Only the set whose
        // database is Sales survives.
        var parts = new ResourceQueryPartProvider([regions.Id, missing, otherDatabase.Id], insecure.Object)
            .GetQueryParts(new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" })
            .ToList();

        var part = Assert.IsType<PelvazoNamedSetInstance>(Assert.Single(parts));
        Assert.True(part.NamedSetResource.IsUsable);
        Assert.Equal(regions.Id, part.NamedSetResource.Id);
        // The part's dimensionality is the hierarchy the set's members come from.
        Assert.Equal(["[Region].[Region]"], part.Dimensionality);
    }

    private static PelvazoNamedSet NamedSet(string database, string hierarchy) => new()
    {
        Id = Guid.NewGuid(),
        Connection = new CubeConnectionInfo { DatabaseName = database, CubeName = database },
        SetList = new SetList(new Member(hierarchy + ".Members", hierarchy).ToSet()),
    };
}
