/*
 * Mutable holder of an org hierarchy's id, name and existence flag.
 */
namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Models
{
    public class OrgHierarchyViewModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsExisting { get; set; }
    }
}
