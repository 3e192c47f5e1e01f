/*
 * Models one element of a character-matching pattern as one of three subclasses: any run of
 * characters, exactly one character, or a literal string. Match is how callers branch on an
 * element: it calls the delegate for the runtime subclass, and for a literal it passes the text
 * rather than the object.
 */
using System;

namespace ObmeDor.SqlGraph
{
    public abstract class MatchCondition
    {
        public T Match<T>(
            Func<ZeroOrMoreCharacters, T> zeroOrMore,
            Func<SingleCharacter, T> single,
            Func<string, T> stringCondition)
        {
            switch (this)
            {
                case SingleCharacter c:
                    return single(c);
                case StringCondition sc:
                    return stringCondition(sc.Value);
                case ZeroOrMoreCharacters zcc:
                    return zeroOrMore(zcc);
                default:
                    // Reached by any subclass of MatchCondition other than the three checked
                    // above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static ZeroOrMoreCharacters ZeroOrMoreCharacters { get; } = new ZeroOrMoreCharacters();

        public static SingleCharacter SingleCharacter { get; } = new SingleCharacter();

        public static StringCondition StringCondition(string value) => new StringCondition(value);
    }

    public class ZeroOrMoreCharacters : MatchCondition
    {
    }

    public class SingleCharacter : MatchCondition
    {
    }

    public class StringCondition : MatchCondition
    {
        public StringCondition(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
