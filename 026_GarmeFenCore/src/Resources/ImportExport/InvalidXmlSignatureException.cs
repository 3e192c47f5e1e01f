/*
 * Exception with a fixed message reporting an invalid XML signature.
 */
using System;

namespace GarmeFen.Core.Resources.ImportExport
{
	public class InvalidXmlSignatureException: Exception
	{
		public InvalidXmlSignatureException(): base("XML signature is invalid")
		{
		}
	}
}
