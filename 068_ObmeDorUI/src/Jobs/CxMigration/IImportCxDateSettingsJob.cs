/*
 * Job contract for importing date settings, exposing an Exception property for the error it
 * recorded.
 */
using System;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IImportCxDateSettingsJob : IJob
    {
        Exception Exception { get; }
    }
}
