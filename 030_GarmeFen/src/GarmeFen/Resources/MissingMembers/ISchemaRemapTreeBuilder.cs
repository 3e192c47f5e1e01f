/*
 * Builds a SchemaRemapTree with no arguments; an instance is passed to the forest's
 * GetOrBuildTree.
 */
namespace GarmeFen.Resources.MissingMembers
{
    public interface ISchemaRemapTreeBuilder
    {
        SchemaRemapTree BuildTree();
    }
}
