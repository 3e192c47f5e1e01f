using ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.GSource;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Nav;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    /// <summary>
    /// Does something per kind of CubeXpress data source (Dynamics AX, CRM, generic, NAV).
    /// </summary>
    public interface ICxDataSourceVisitor
    {
        void Visit(AxDataSource dataSource);
        void Visit(CrmDataSource dataSource);
        void Visit(GDataSource dataSource);
        void Visit(NavDataSource dataSource);
    }

    /// <summary>
    /// Computes a value per kind of CubeXpress data source.
    /// </summary>
    public interface ICxDataSourceVisitor<out T>
    {
        T Visit(AxDataSource dataSource);
        T Visit(CrmDataSource dataSource);
        T Visit(GDataSource dataSource);
        T Visit(NavDataSource dataSource);
    }
}
