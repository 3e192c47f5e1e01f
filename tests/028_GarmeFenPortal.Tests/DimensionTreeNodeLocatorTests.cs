/*
 * Checks that DimensionTreeNodeLocator.PathToNode builds the specifier path from the cube down to
 * a member. It reads the member, its parent, the hierarchy and the level from a mocked cube
 * definition.
 */
using GarmeFen.Portal.Models.DimensionTree;
using Moq;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DimensionTreeNodeLocatorTests
    {
        // Expanding the tree to a member: the path runs from the cube through the dimension, the hierarchy's nested
        // display folders, the hierarchy and the level of the top member down through the member's parent to it.
        [Fact]
        public void ThePathToAMemberRunsFromTheCubeThroughItsFoldersLevelAndParent()
        {
            // The level can be found both by hierarchy name and level number and by its own unique
            // name, so either lookup finds the same object.
            var level = Mock.Of<IPelvazoLevel>(l => l.UniqueName == "[Product].[Category].[Group]" && l.LevelNumber == 1 && l.HierarchyUniqueName == "[Product].[Category]");
            // The hierarchy is a user hierarchy in the nested display folder "Sales\\Lines". The
            // member "Bikes" is at level 1 with no parent, and "Road" is at level 2 under "Bikes".
            var cube = Mock.Of<ICubeDefinition>(c =>
                c.GetHierarchy("[Product].[Category]") == Mock.Of<IPelvazoHierarchy>(h => h.UniqueName == "[Product].[Category]"
                    && h.DimensionUniqueName == "[Product]" && h.DisplayFolder == "Sales\\Lines" && h.HierarchyOrigin == PelvazoHierarchyOrigin.UserHierarchy)
                && c.GetMember("[Product].[Category].&[Bikes]") == Mock.Of<IPelvazoMember>(m => m.UniqueName == "[Product].[Category].&[Bikes]"
                    && m.Hierarchy == "[Product].[Category]" && m.LNum == 1)
                && c.GetMember("[Product].[Category].&[Road]") == Mock.Of<IPelvazoMember>(m => m.UniqueName == "[Product].[Category].&[Road]"
                    && m.ParentUniqueName == "[Product].[Category].&[Bikes]" && m.Hierarchy == "[Product].[Category]" && m.LNum == 2)
                && c.GetLevel("[Product].[Category]", 1) == level
                && c.GetLevel("[Product].[Category].[Group]") == level);
            var dimension = new DimensionNodeSpecifier("[Product]");

            var path = new DimensionTreeNodeLocator(new DimensionTreeNodeSpecifierFactory(Serilog.Core.Logger.None))
                .PathToNode(cube, new MemberNodeSpecifier("[Product].[Category].&[Road]"));

            // The folder "Sales\\Lines" gives two folder nodes under the dimension, "Sales" and
            // then the full path. Next comes the level of the top member, Bikes at level 1, then
            // the members from parent to child. The new specifiers match only if they compare
            // equal by value.
            Assert.Equal(new IDimensionTreeNodeSpecifier[]
            {
                new CubeNodeSpecifier(), dimension,
                new DisplayFolderNodeSpecifier(dimension, DisplayFolderType.Hierarchies, "Sales"),
                new DisplayFolderNodeSpecifier(dimension, DisplayFolderType.Hierarchies, "Sales\\Lines"),
                new HierarchyNodeSpecifier("[Product].[Category]"), new LevelNodeSpecifier("[Product].[Category].[Group]", 1),
                new MemberNodeSpecifier("[Product].[Category].&[Bikes]"), new MemberNodeSpecifier("[Product].[Category].&[Road]"),
            }, path);
        }
    }
}
