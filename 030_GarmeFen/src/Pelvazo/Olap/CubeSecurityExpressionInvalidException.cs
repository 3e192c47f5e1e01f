/*
 * Wraps an Analysis Services error response about an invalid cube security expression in an
 * OlapException. It passes a fixed English technical message, a localized advanced message and a
 * localized simple message, and keeps the original exception as the inner exception.
 */
using System;
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Resources.Olap;
using Pelvazo.Query;
using Pelvazo.Text;

namespace Pelvazo.Olap
{
    [Serializable]
    public class CubeSecurityExpressionInvalidException : OlapException
    {
        public CubeSecurityExpressionInvalidException(AdomdErrorResponseException exception)
            : base(
                    BuildTechnicalMessage(exception.Message), 
                    BuildAdvancedMessage(exception.Message), 
                    OlapText.CubeSecurityExpressionError_Simple, 
                    exception
                )
        {
        }

        private static string BuildTechnicalMessage(string errorDescription)
        {
            return "The cube security expression is invalid: " + errorDescription;
        }

        private static string BuildAdvancedMessage(string errorDescription)
        {
            // FormatWith fills the resource text's placeholder with the server's error
            // description.
            return OlapText.CubeSecurityExpressionError_Technical.FormatWith(errorDescription);
        }
    }
}
