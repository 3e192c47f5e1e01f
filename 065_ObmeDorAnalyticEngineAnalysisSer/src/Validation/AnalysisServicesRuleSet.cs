/*
 * Supplies the validation rules for an Analysis Services server connection. The server must not be
 * empty. The user name and password must not be empty only when the login type is an alternate,
 * domain or shared account, because the credential rule returns null for any other login type.
 */
using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Ssas.Common;

// ReSharper disable ExceptionNotDocumented

namespace ObmeDor.AnalyticEngine.AnalysisServices.Validation
{
    public class AnalysisServicesRuleSet : IPluginRuleSet
    {
        private readonly IAnalysisServicesServerConnectionInfo serverConnectionInfo;

        public AnalysisServicesRuleSet(IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            serverConnectionInfo = connectionInfo;
        }

        /// <summary>
        /// Each enumeration builds new rule objects that read the connection values at that moment.
        /// </summary>
        public IEnumerable<IPluginValidationRule> Rules
        {
            get
            {
                yield return new FieldIsNotEmptyValidationRule(serverConnectionInfo.Server, AnalysisServicesValidationCode.ServerIsEmpty);
                yield return new AnalysisServicesImpersonationCredentialFieldIsNotEmptyValidationRule(serverConnectionInfo.UserName, AnalysisServicesValidationCode.UserNameIsEmpty, serverConnectionInfo);
                yield return new AnalysisServicesImpersonationCredentialFieldIsNotEmptyValidationRule(serverConnectionInfo.Password, AnalysisServicesValidationCode.PasswordIsEmpty, serverConnectionInfo);
            }
        }
    }
}
