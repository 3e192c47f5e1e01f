/*
 * Exception for absent Azure Analysis Services authentication settings, carrying only a fixed
 * message.
 */
using System;

namespace ObmeDor.UI.Controllers
{
    public class MissingAzureAnalysisServicesAuthSettingsException : Exception
    {
        public MissingAzureAnalysisServicesAuthSettingsException()
            : base("AAS authentication settings are missing")
        { }
    }
}
