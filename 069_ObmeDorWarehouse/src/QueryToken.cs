namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Token kinds in query text: plain text, parameter, escaped string or identifier.
    /// </summary>
    public enum QueryToken
    {
        QueryText,
        Parameter,
        EscapedString,
        Identifier
    }
}
