/*
 * Exception for absent Power BI authentication settings, carrying only a fixed message.
 */
using System;

namespace ObmeDor.UI.Controllers
{
    public class MissingPowerBiAuthSettingsException : Exception
    {
        public MissingPowerBiAuthSettingsException()
            : base("Power BI authentication settings are missing")
        { }
    }
}
