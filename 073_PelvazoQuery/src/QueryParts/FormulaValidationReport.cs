/*
 * Immutable pair of a validity flag and a message, set once by the constructor and read-only
 * outside it.
 */
namespace Pelvazo.Query.QueryParts
{
    public class FormulaValidationReport
    {
        public FormulaValidationReport(bool isValid, string message)
        {
            IsValid = isValid;
            Message = message;
        }

        public bool IsValid { get; private set; }

        public string Message { get; private set; }
    }
}
