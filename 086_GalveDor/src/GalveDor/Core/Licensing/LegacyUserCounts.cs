/*
 * Hashable counts of designer users, consumer users and viewers for legacy license reports.
 */
namespace GalveDor.Core.Licensing
{
    public class LegacyUserCounts : IHashable
    {
        public int DesignerUsersCount { get; set; }

        public int ConsumerUsersCount { get; set; }

        public int ViewersCount { get; set; }

        public string Hash { get; set; }
    }
}
