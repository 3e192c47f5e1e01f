using System;

using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Validation
{
    /// <summary>
    /// A not-empty check on a credential field that applies only when the connection signs in as a set
    /// account with its user name and password.
    /// </summary>
    public class AnalysisServicesImpersonationCredentialFieldIsNotEmptyValidationRule : FieldIsNotEmptyValidationRule
    {
        private readonly IAnalysisServicesServerConnectionInfo serverConnectionInfo;

        public AnalysisServicesImpersonationCredentialFieldIsNotEmptyValidationRule(string fieldValue, Enum code, IAnalysisServicesServerConnectionInfo connectionInfo) : base(fieldValue, code)
        {
            serverConnectionInfo = connectionInfo;
        }

        /// <summary>
        /// Returns null, meaning not applicable, for every other login type, so an empty user name
        /// or password is accepted there.
        /// </summary>
        public override bool? DoValidate()
        {
            if (serverConnectionInfo.ConnectAsAccount is not (AnalysisServicesLoginType.AlternateAccount or AnalysisServicesLoginType.Domain or AnalysisServicesLoginType.SharedAccount))
            {
                return null;
            }

            return base.DoValidate();
        }
    }
}
