/*
 * Operators of the query model: logical and conditional keywords, parentheses, comparison and
 * arithmetic. Under System.Text.Json string enum conversion, members marked with
 * JsonStringEnumMemberName are read and written as their symbol, such as "<>" for NotEqual. The
 * others, from And to Xor, are written by member name, for example "ElseIf".
 */
using System.Text.Json.Serialization;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// These are the operators recognized within the mdx query model
    /// </summary>
    public enum QueryOperator
    {
        And,
        Else,
        ElseIf,
        EndIf,
        If,
        Not,
        Or,
        Then,
        Xor,
        [JsonStringEnumMemberName("(")]
        OpenParen,
        [JsonStringEnumMemberName(")")]
        CloseParen,
        [JsonStringEnumMemberName("=")]
        Equal,
        [JsonStringEnumMemberName(">")]
        GreaterThan,
        [JsonStringEnumMemberName(">=")]
        GreaterThanOrEqual,
        [JsonStringEnumMemberName("<")]
        LessThan,
        [JsonStringEnumMemberName("<=")]
        LessThanOrEqual,
        [JsonStringEnumMemberName("<>")]
        NotEqual,
        [JsonStringEnumMemberName("+")]
        Add,
        [JsonStringEnumMemberName("-")]
        Subtract,
        [JsonStringEnumMemberName("*")]
        Multiply,
        [JsonStringEnumMemberName("/")]
        Divide,
        [JsonStringEnumMemberName("^")]
        Exponent,
        /// <summary>
        /// Has no symbol attribute, so under string conversion it is the text "Null", not a JSON
        /// null.
        /// </summary>
        Null
    }
}
