// The connector's module name (written from its caller, DynamicsNavTooltipsProvider; the AX connector's tooltips
// namespace is "ObmeDor.Tooltips.DynamicsAx.Smart").
namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public static class Module
    {
        public const string Name = "DynamicsNav.Smart";
    }
}
