/*
 * Exception for MDX query errors. It builds a fixed English technical message and a localized
 * advanced message from an error code and description, with a simple localized message as the
 * third text.
 */
using System;
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Resources.Olap;
using Pelvazo.Query;
using Pelvazo.Text;

namespace Pelvazo.Olap;

[Serializable]
public class MdxSyntaxErrorException : OlapException
{
	public MdxSyntaxErrorException(string errorCode, string errorDescription)
		: base(BuildTechnicalMessage(errorCode, errorDescription), BuildAdvancedMessage(errorCode, errorDescription), OlapText.QueryResponseError_Simple)
	{ }

	/// <summary>
	/// The code and text come from the ADOMD exception, which is also kept as the inner exception.
	/// </summary>
	public MdxSyntaxErrorException(AdomdErrorResponseException exception)
		: base(BuildTechnicalMessage(exception.ErrorCode.ToPlainString(), exception.Message), BuildAdvancedMessage(exception.ErrorCode.ToPlainString(), exception.Message),
			   OlapText.QueryResponseError_Simple, exception)
	{ }

	private static string BuildTechnicalMessage(string errorCode, string errorDescription)
	{
		// Newline-separated lines for the code and the description.
		return "MDX error:\nError code: " + errorCode + "\nDescription: " + errorDescription;
	}

	private static string BuildAdvancedMessage(string errorCode, string errorDescription)
	{
		return OlapText.QueryResponseError_Technical.FormatWith(errorCode, errorDescription);
	}
}
