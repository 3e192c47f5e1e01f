/*
 * Declares a parameterless step that configures pipeline keys. Its inputs come from the
 * implementation's own state.
 */
namespace ObmeDor.UI.Helper.CxMigration;

public interface ICxMigrationKeyConfigurationPopulator{
    void ConfigurePipelineKeys();
}
