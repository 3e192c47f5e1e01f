/*
 * Declares import of date dimension settings from migration cube settings.
 */
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Helper.CxMigration;

internal interface ICxDateSettingsImporter{
    void ImportDateSettings(DateDimensionSettingsInformation cxDateSettings);
}
