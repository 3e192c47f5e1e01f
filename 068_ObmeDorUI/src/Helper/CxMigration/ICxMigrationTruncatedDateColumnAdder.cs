/*
 * Declares a parameterless step that adds date value columns and returns nothing.
 */
namespace ObmeDor.UI.Helper.CxMigration;

public interface ICxMigrationTruncatedDateColumnAdder{
    void AddDateValueColumns();
}
