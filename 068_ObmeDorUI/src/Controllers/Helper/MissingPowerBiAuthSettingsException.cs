/*
 * Defines three exceptions for missing Power BI, Azure SQL or Azure Analysis Services
 * authentication settings. Each has only a parameterless constructor with a fixed message, so
 * callers cannot add detail or an inner exception.
 */
using System;

namespace ObmeDor.UI.Controllers.Helper
{
    public class MissingPowerBiAuthSettingsException : Exception
    {

        public MissingPowerBiAuthSettingsException() : base($"Power BI authentication settings are missing")
        {

        }
    }

    public class MissingAzureSqlAuthSettingsException : Exception
    {

        public MissingAzureSqlAuthSettingsException() : base($"Azure SQL authentication system settings are missing")
        {

        }
    }

    public class MissingAzureAnalysisServicesAuthSettingsException : Exception
    {

        public MissingAzureAnalysisServicesAuthSettingsException() : base($"AAS authentication settings are missing")
        {

        }
    }
}
