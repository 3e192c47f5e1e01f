/*
 * Holds the outcome of initialization in one of three forms, each made by a static factory: a
 * finished upgrade with its report id, a failure with its exception, or no upgrade needed.
 */
using System;

namespace GarmeFen.Core.Initialization
{
    public class InitializationInfo
    {
        /// <summary>
        /// Null unless the object was made by Failed, because each private constructor sets at most
        /// one field and UpgradeReportId otherwise stays Guid.Empty.
        /// </summary>
        public readonly Exception Exception;
        public readonly Guid UpgradeReportId;

        public static InitializationInfo UpgradeComplete(Guid upgradeReportId) => new InitializationInfo(upgradeReportId);
        public static InitializationInfo Failed(Exception exception) => new InitializationInfo(exception);
        public static InitializationInfo NoUpgradeRequired() => new InitializationInfo();

        private InitializationInfo()
        {
        }

        private InitializationInfo(Exception exception)
        {
            Exception = exception;
        }

        private InitializationInfo(Guid upgradeReportId)
        {
            UpgradeReportId = upgradeReportId;
        }
    }
}
