/*
 * Flags a SQL Server version as unsupported when it is below 2008 R2 RTM. It is also unsupported
 * when it lies in one of two excluded ranges: from 2012 RTM up to 2012 SP1 CU6, or from 2014 up to
 * 2014 CU1.
 */
using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class MsSqlServerVersionValidator
    {
        private readonly Version _version;

        public MsSqlServerVersionValidator(Version version)
        {
            _version = version;
        }

        private bool IsUnsupported2012SP1CumulativeUpdate
        {
            // Lower bounds are inclusive and upper bounds exclusive. So 2012 SP1 CU6 itself is
            // supported, while 2012 RTM is not.
            get { return _version >= MsSqlServerVersions.SqlServer2012RTM && _version < MsSqlServerVersions.SqlServer2012SP1CU6; }
        }

        private bool IsUnsupported2014CumulativeUpdate
        {
            get { return _version >= MsSqlServerVersions.SqlServer2014 && _version < MsSqlServerVersions.SqlServer2014CU1; }
        }

        private bool IsEarlierThan2008R2
        {
            get { return _version < MsSqlServerVersions.SqlServer2008R2RTM; }
        }

        public bool IsUnsupportedVersion
        {
            get { return IsEarlierThan2008R2 || IsUnsupported2012SP1CumulativeUpdate || IsUnsupported2014CumulativeUpdate; }
        }
    }
}
