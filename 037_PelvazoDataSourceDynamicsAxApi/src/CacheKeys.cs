/*
 * Names cache keys as string constants whose values, through nameof, equal their own identifiers.
 * The keys are split into shared keys and keys grouped per Ax version.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api
{
    public static class CacheKeys
    {
        public const string TableCollections = nameof(TableCollections);
        public const string Dimensions = nameof(Dimensions);

        public static class Ax5
        {
            public const string Companies = nameof(Companies);
        }

        public static class Ax6And7
        {
            public const string Partitions = nameof(Partitions);
            public const string OrgHierarchies = nameof(OrgHierarchies);
        }
    }
}
