/*
 * Carries an exception's type name, message, stack trace and string properties as settable data.
 */
using System.Collections.Generic;

namespace Pelvazo.Wamp.Dto;

public class ExceptionDetails
{
    public string TypeName { get; set; }

    public string Message { get; set; }

    public string StackTrace { get; set; }

    public IDictionary<string, string> Properties { get; set; }
}
