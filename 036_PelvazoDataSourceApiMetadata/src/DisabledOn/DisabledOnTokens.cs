/*
 * Token kinds shared by DisabledOnTokenizer and DisabledOnParser.
 */
using Superpower.Display;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public enum DisabledOnTokens
    {
        [Token(Example = "in")]
        In,
        [Token(Example = "(")]
        OpenParentheses,
        [Token(Example = ")")]
        CloseParentheses,
        [Token(Example = "==")]
        Equal,
        [Token(Example = "!=")]
        NotEqual,
        [Token(Example = "not")]
        Not,
        [Token(Example = "and")]
        And,
        [Token(Example = "or")]
        Or,
        [Token(Example = "[")]
        OpenBracket,
        [Token(Example ="]")]
        CloseBracket,
        [Token(Example = ",")]
        Comma,
        [Token(Example = "True")]
        True,
        [Token(Example = "False")]
        False,
        /// <summary>
        /// Identifier, String and Integer have no Example because their text varies. Superpower
        /// uses Example to name the other kinds in parse error messages.
        /// </summary>
        Identifier,
        String,
        Integer,
        [Token(Example = ".")]
        Dot,
        [Token(Example = "HasFile")]
        HasFile,
        [Token(Example = "HasGateway")]
        HasGateway
        
    }
}
