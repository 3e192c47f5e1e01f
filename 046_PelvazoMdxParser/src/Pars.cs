/*
 * Orders two token values of the same case by the data each one carries, returning a negative,
 * zero or positive int in the usual comparer style. The switch reads only the first token's Tag,
 * casts both arguments to that case's nested type and compares their item fields. Cases that carry
 * strings use string.CompareOrdinal, which orders by UTF-16 code unit, is case-sensitive and
 * ignores culture. The DIGIT case uses the relational operators and returns exactly -1, 0 or 1.
 * Any Tag without its own branch reaches the default and reports equality, and Unit comes from the
 * imported Microsoft.FSharp.Core namespace.
 */
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal static int compare(token @this, token objTemp, Unit unitVar)
        {
            // Branches exist for Tag values 0 through 9, 33 through 259 and 287. Values 10 to 32,
            // 260 to 286 and any other value have no branch and go to default, which returns 0
            // without looking at either token's data.
            switch (@this.Tag)
            {
                // Each branch sits in its own braces, so every branch can declare locals named
                // _this and _that without clashing with the others. A new branch for another case
                // can copy this shape, changing the label and both cast types together.
                case 0:
                {
                    // The label and the casts must name the same case. If the number on a label
                    // and the type in its casts ever disagreed, every call with that Tag would
                    // throw InvalidCastException on the first cast.
                    var _this = (token.EXPLANATION)@this;
                    var _that = (token.EXPLANATION)objTemp;
                    // Only the sign of CompareOrdinal's result is specified, not its size, so
                    // callers must test for < 0, == 0 or > 0 rather than for -1 or 1. For items
                    // "ab" and "ad" the first difference is 'b' (0x62) against 'd' (0x64), so the
                    // result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 1:
                {
                    // CompareOrdinal accepts null: a null item sorts before any non-null string,
                    // and two null items compare equal, so a null payload does not throw here.
                    // With items null and "x" the result is negative; with the arguments swapped
                    // it is positive.
                    var _this = (token.SEPERATEDSTRING)@this;
                    var _that = (token.SEPERATEDSTRING)objTemp;
                    // When one item is a prefix of the other, the shorter one sorts first. Items
                    // "a,b" and "a,b,c" share three code units, and then the first item runs out,
                    // so the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 2:
                {
                    // NUMBER items are compared as text, not as values. "10" against "9" is
                    // negative because '1' (0x31) is below '9' (0x39) at the first position, so
                    // numeric order and this order can differ.
                    var _this = (token.NUMBER)@this;
                    var _that = (token.NUMBER)objTemp;
                    // Textual comparison also means that different spellings of one value are
                    // unequal. "2.5" and "2.50" share three code units, and then the first item
                    // ends, so the result is negative rather than 0.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 3:
                {
                    // The comparison is case-sensitive. For "Sales" against "sales", 'S' (0x53) is
                    // below 's' (0x73), so the result is negative and the two never compare equal.
                    var _this = (token.STRING)@this;
                    var _that = (token.STRING)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 4:
                {
                    // Whitespace counts like any other character. "[A B]" and "[A  B]" agree
                    // through the first space. Then 'B' (0x42) meets a second space (0x20), so the
                    // first item sorts after and the result is positive.
                    var _this = (token.BRACKETEDSTRING)@this;
                    var _that = (token.BRACKETEDSTRING)objTemp;
                    // Brackets get no special handling. '[' is 0x5B and ']' is 0x5D, both between
                    // the upper-case letters (0x41 to 0x5A) and the lower-case letters (0x61 to
                    // 0x7A).
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 5:
                {
                    // No accent folding takes place. "e" against "é" compares 0x65 with 0xE9, so
                    // the result is negative and the two items are unequal.
                    var _this = (token.STRINGCONSTANT)@this;
                    var _that = (token.STRINGCONSTANT)objTemp;
                    // Canonically equivalent forms are also unequal. "é" written as the single
                    // code unit U+00E9 and written as 'e' followed by U+0301 differ at the first
                    // unit, 0xE9 against 0x65, so the precomposed form sorts after and the result
                    // is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 6:
                {
                    // Different quote characters are distinct code units. An item that starts with
                    // an apostrophe (0x27) sorts after one that starts with a double quote (0x22)
                    // at that position.
                    var _this = (token.SINGLEQUOTE)@this;
                    var _that = (token.SINGLEQUOTE)objTemp;
                    // A zero result here means the two items are equal under ordinal rules, the
                    // same test as string.Equals with StringComparison.Ordinal, so ordering and
                    // equality agree. Two references to one string also give 0.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 7:
                {
                    var _this = (token.DOUBLEQUOTE)@this;
                    var _that = (token.DOUBLEQUOTE)objTemp;
                    // Swapping the arguments flips the sign: if compare(a, b) is negative then
                    // compare(b, a) is positive, and a zero stays zero. This holds in every string
                    // branch and in the DIGIT branch.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 8:
                {
                    var _this = (token.ASTERISK)@this;
                    var _that = (token.ASTERISK)objTemp;
                    // Punctuation also orders by code point. "+" (0x2B) against "-" (0x2D) gives a
                    // negative result.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 9:
                {
                    var _this = (token.NONALPHA)@this;
                    var _that = (token.NONALPHA)objTemp;
                    // Digits sort before letters: '9' is 0x39 and 'A' is 0x41. Items "Q1" and "QA"
                    // agree on 'Q', then '1' is below 'A', so the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                // This label comes after the unbranched range 10 to 32. Two tokens whose Tag lies
                // in that range reach default and compare as 0, whatever data they carry.
                case 33:
                {
                    var _this = (token.ACTION)@this;
                    var _that = (token.ACTION)objTemp;
                    // Only the first differing code unit decides, not length. "ALLX" against "ALZ"
                    // differs at the third unit, where 'L' (0x4C) is below 'Z' (0x5A), so the
                    // longer item still sorts first and the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 34:
                {
                    var _this = (token.ALTER)@this;
                    var _that = (token.ALTER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 35:
                {
                    var _this = (token.APPLICATION)@this;
                    var _that = (token.APPLICATION)objTemp;
                    // Ordinal comparison is transitive and total over strings, so within a single
                    // case this method gives a consistent sort key. Mixing cases makes the casts
                    // throw instead.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 36:
                {
                    var _this = (token.AVG)@this;
                    var _that = (token.AVG)objTemp;
                    // Trailing spaces are significant. "AVG " against "AVG" shares three units,
                    // then the second item ends, so the first sorts after and the result is
                    // positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 37:
                {
                    var _this = (token.BATCH)@this;
                    var _that = (token.BATCH)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 38:
                {
                    var _this = (token.CALCULATED)@this;
                    var _that = (token.CALCULATED)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 39:
                {
                    var _this = (token.CASE)@this;
                    var _that = (token.CASE)objTemp;
                    // Within a case, spellings that differ only in case stay apart. "CASE" against
                    // "Case" differs at the second unit, where 'A' (0x41) is below 'a' (0x61), so
                    // the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 40:
                {
                    var _this = (token.CELLS)@this;
                    var _that = (token.CELLS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 41:
                {
                    var _this = (token.COMMANDLINE)@this;
                    var _that = (token.COMMANDLINE)objTemp;
                    // An unpaired surrogate is not rejected. It is compared by its value like any
                    // other code unit, so malformed UTF-16 in an item still yields a result rather
                    // than an exception.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 42:
                {
                    var _this = (token.COMMON_GRAIN_MEMBERS)@this;
                    var _that = (token.COMMON_GRAIN_MEMBERS)objTemp;
                    // '_' is 0x5F, above every upper-case letter and below every lower-case one.
                    // "A_B" against "AZB" compares 0x5F with 0x5A at the second unit, so the
                    // result is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 43:
                {
                    var _this = (token.CONSTRAINED)@this;
                    var _that = (token.CONSTRAINED)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 44:
                {
                    var _this = (token.CURRENTORDINAL)@this;
                    var _that = (token.CURRENTORDINAL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 45:
                {
                    var _this = (token.CUSTOM)@this;
                    var _that = (token.CUSTOM)objTemp;
                    // No culture is consulted, so the result is the same under every
                    // CurrentCulture. "i" against "I" always compares 0x69 with 0x49 and is
                    // positive, including under a Turkish culture whose case rules for i differ.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 46:
                {
                    var _this = (token.DATAMEMBER)@this;
                    var _that = (token.DATAMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 47:
                {
                    var _this = (token.DATASET)@this;
                    var _that = (token.DATASET)objTemp;
                    // A culture-aware call such as string.Compare(a, b) can rank "a" before "B".
                    // CompareOrdinal ranks "B" (0x42) before "a" (0x61), so orders built here can
                    // differ from culture-sorted lists.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 48:
                {
                    var _this = (token.DIMENSIONS_COUNT)@this;
                    var _that = (token.DIMENSIONS_COUNT)objTemp;
                    // An embedded '\0' is an ordinary code unit of value 0 and does not end the
                    // string. "a\0b" against "a\0c" gets past it and stops at 'b' (0x62) below 'c'
                    // (0x63), so the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 49:
                {
                    var _this = (token.DRILLTHROUGH)@this;
                    var _that = (token.DRILLTHROUGH)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 50:
                {
                    var _this = (token.ELSE)@this;
                    var _that = (token.ELSE)objTemp;
                    // CompareOrdinal stops at the first differing code unit, so the cost grows
                    // with the length of the shared prefix, not with the total length of both
                    // items.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 51:
                {
                    var _this = (token.ENDIF)@this;
                    var _that = (token.ENDIF)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 52:
                {
                    var _this = (token.ENDSCOPE)@this;
                    var _that = (token.ENDSCOPE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 53:
                {
                    var _this = (token.EXCEL)@this;
                    var _that = (token.EXCEL)objTemp;
                    // All upper-case ASCII letters come before all lower-case ones, so "Zeta"
                    // against "alpha" is negative. 'Z' (0x5A) is below 'a' (0x61), even though z
                    // follows a in the alphabet.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 54:
                {
                    var _this = (token.EXISTING)@this;
                    var _that = (token.EXISTING)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 55:
                {
                    var _this = (token.EXISTS)@this;
                    var _that = (token.EXISTS)objTemp;
                    // Shorter items do not automatically sort first. "Z" against "AA" compares 'Z'
                    // (0x5A) with 'A' (0x41) at the first unit and is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 56:
                {
                    var _this = (token.FORMAT)@this;
                    var _that = (token.FORMAT)objTemp;
                    // A tab (0x09) sorts before a space (0x20), so "A\tB" against "A B" is
                    // negative at the second unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 57:
                {
                    var _this = (token.FORMATTED_VALUE)@this;
                    var _that = (token.FORMATTED_VALUE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 58:
                {
                    var _this = (token.FUNCTION)@this;
                    var _that = (token.FUNCTION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 59:
                {
                    var _this = (token.HTML)@this;
                    var _that = (token.HTML)objTemp;
                    // '.' (0x2E) comes before the digits '0' to '9' (0x30 to 0x39). ".5" against
                    // "0.5" is therefore negative, although both spell the same number.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 60:
                {
                    var _this = (token.IF)@this;
                    var _that = (token.IF)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 61:
                {
                    var _this = (token.INTERACTIVE)@this;
                    var _that = (token.INTERACTIVE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 62:
                {
                    var _this = (token.KPI)@this;
                    var _that = (token.KPI)objTemp;
                    // Characters outside the Basic Multilingual Plane are compared by their UTF-16
                    // surrogates. U+1F600 is stored as 0xD83D 0xDE00 and so sorts before U+E000
                    // (0xE000), even though its code point is larger.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 63:
                {
                    var _this = (token.KPICURRENTTIMEMEMBER)@this;
                    var _that = (token.KPICURRENTTIMEMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 64:
                {
                    var _this = (token.KPIGOAL)@this;
                    var _that = (token.KPIGOAL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 65:
                {
                    var _this = (token.KPISTATUS)@this;
                    var _that = (token.KPISTATUS)objTemp;
                    // Only the item field of each token is read, and nothing else on the token
                    // affects the result. Two distinct token instances with equal items therefore
                    // compare as 0.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 66:
                {
                    var _this = (token.KPITREND)@this;
                    var _that = (token.KPITREND)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 67:
                {
                    var _this = (token.KPIWEIGHT)@this;
                    var _that = (token.KPIWEIGHT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 68:
                {
                    var _this = (token.KPIVALUE)@this;
                    var _that = (token.KPIVALUE)objTemp;
                    // Ordinal comparison does not depend on culture or locale settings, so
                    // orderings produced by this method repeat from run to run.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 69:
                {
                    var _this = (token.LANGUAGE)@this;
                    var _that = (token.LANGUAGE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 70:
                {
                    var _this = (token.MAXROWS)@this;
                    var _that = (token.MAXROWS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 71:
                {
                    var _this = (token.MEASUREGROUPMEASURES)@this;
                    var _that = (token.MEASUREGROUPMEASURES)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 72:
                {
                    var _this = (token.MEMBERVALUE)@this;
                    var _that = (token.MEMBERVALUE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 73:
                {
                    var _this = (token.MOVE)@this;
                    var _that = (token.MOVE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 74:
                {
                    var _this = (token.ON_OPEN)@this;
                    var _that = (token.ON_OPEN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 75:
                {
                    var _this = (token.NONEMPTY)@this;
                    var _that = (token.NONEMPTY)objTemp;
                    // A case whose Tag has no branch here compares equal to every token of that
                    // case. Giving it a real ordering takes a branch of this same shape, with its
                    // own label and casts.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 76:
                {
                    var _this = (token.ORDER)@this;
                    var _that = (token.ORDER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 77:
                {
                    var _this = (token.ORDINAL)@this;
                    var _that = (token.ORDINAL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 78:
                {
                    var _this = (token.PROPERTY)@this;
                    var _that = (token.PROPERTY)objTemp;
                    // Leading zeros count. "7" against "07" compares '7' (0x37) with '0' (0x30) at
                    // the first unit and is positive, although both items spell the same number.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 79:
                {
                    var _this = (token.PROPRIETARY)@this;
                    var _that = (token.PROPRIETARY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 80:
                {
                    var _this = (token.REFRESH)@this;
                    var _that = (token.REFRESH)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 81:
                {
                    var _this = (token.RETURN)@this;
                    var _that = (token.RETURN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 82:
                {
                    var _this = (token.ROLLUP)@this;
                    var _that = (token.ROLLUP)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 83:
                {
                    var _this = (token.ROWSET)@this;
                    var _that = (token.ROWSET)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 84:
                {
                    var _this = (token.SELECT)@this;
                    var _that = (token.SELECT)objTemp;
                    // Items "SELECT" and "select" differ at the first unit, where 'S' (0x53) is
                    // below 's' (0x73). The upper-case spelling sorts first and the result is
                    // negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 85:
                {
                    var _this = (token.SIBLINGS)@this;
                    var _that = (token.SIBLINGS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 86:
                {
                    var _this = (token.SKIPPED_LEVELS)@this;
                    var _that = (token.SKIPPED_LEVELS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 87:
                {
                    var _this = (token.STATEMENT)@this;
                    var _that = (token.STATEMENT)objTemp;
                    // A semicolon is 0x3B and a space is 0x20, so "A;" against "A " is positive at
                    // the second unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 88:
                {
                    var _this = (token.STDEV)@this;
                    var _that = (token.STDEV)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 89:
                {
                    var _this = (token.STDEVP)@this;
                    var _that = (token.STDEVP)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 90:
                {
                    var _this = (token.SUBCUBE)@this;
                    var _that = (token.SUBCUBE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 91:
                {
                    var _this = (token.THEN)@this;
                    var _that = (token.THEN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 92:
                {
                    var _this = (token.TYPE)@this;
                    var _that = (token.TYPE)objTemp;
                    // Labels are matched by value, so the position of a branch inside the switch
                    // has no effect on which one runs. Only the label number matters.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 93:
                {
                    var _this = (token.TYPED)@this;
                    var _that = (token.TYPED)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 94:
                {
                    var _this = (token.UNARYOPERATOR)@this;
                    var _that = (token.UNARYOPERATOR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 95:
                {
                    var _this = (token.UNDER)@this;
                    var _that = (token.UNDER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 96:
                {
                    var _this = (token.UNKNOWNMEMBER)@this;
                    var _that = (token.UNKNOWNMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 97:
                {
                    var _this = (token.UNORDER)@this;
                    var _that = (token.UNORDER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 98:
                {
                    var _this = (token.UPDATEABLE)@this;
                    var _that = (token.UPDATEABLE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 99:
                {
                    var _this = (token.URL)@this;
                    var _that = (token.URL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 100:
                {
                    var _this = (token.USE_EQUAL_INCREMENT)@this;
                    var _that = (token.USE_EQUAL_INCREMENT)objTemp;
                    // '-' (0x2D) sorts before '_' (0x5F), so "USE-X" against "USE_X" is negative
                    // at the fourth unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 101:
                {
                    var _this = (token.VBA)@this;
                    var _that = (token.VBA)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 102:
                {
                    var _this = (token.WHEN)@this;
                    var _that = (token.WHEN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 103:
                {
                    var _this = (token.WITH_DESCENDANTS)@this;
                    var _that = (token.WITH_DESCENDANTS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 104:
                {
                    var _this = (token.SCOPE_ISOLATION)@this;
                    var _that = (token.SCOPE_ISOLATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 105:
                {
                    var _this = (token.ABSOLUTE)@this;
                    var _that = (token.ABSOLUTE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 106:
                {
                    var _this = (token.ADDCALCULATEDMEMBERS)@this;
                    var _that = (token.ADDCALCULATEDMEMBERS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 107:
                {
                    var _this = (token.AGGREGATE)@this;
                    var _that = (token.AGGREGATE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 108:
                {
                    var _this = (token.ALL)@this;
                    var _that = (token.ALL)objTemp;
                    // Mixed-case spellings rank between the all-upper and all-lower ones. "ALL"
                    // against "All" compares 'L' (0x4C) with 'l' (0x6C) and is negative, and "All"
                    // against "all" is negative at the first unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 109:
                {
                    var _this = (token.ALLMEMBERS)@this;
                    var _that = (token.ALLMEMBERS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 110:
                {
                    var _this = (token.ANCESTOR)@this;
                    var _that = (token.ANCESTOR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 111:
                {
                    var _this = (token.ANCESTORS)@this;
                    var _that = (token.ANCESTORS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 112:
                {
                    var _this = (token.ASC)@this;
                    var _that = (token.ASC)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 113:
                {
                    var _this = (token.ASCENDANTS)@this;
                    var _that = (token.ASCENDANTS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 114:
                {
                    var _this = (token.AXIS)@this;
                    var _that = (token.AXIS)objTemp;
                    // '(' is 0x28, below the digits. "AXIS(0)" against "AXIS(1)" agree through the
                    // parenthesis, then '0' (0x30) is below '1' (0x31), so the result is negative.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 115:
                {
                    var _this = (token.BASC)@this;
                    var _that = (token.BASC)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 116:
                {
                    var _this = (token.BDESC)@this;
                    var _that = (token.BDESC)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 117:
                {
                    var _this = (token.BOTTOMCOUNT)@this;
                    var _that = (token.BOTTOMCOUNT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 118:
                {
                    var _this = (token.BOTTOMPERCENT)@this;
                    var _that = (token.BOTTOMPERCENT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 119:
                {
                    var _this = (token.BOTTOMSUM)@this;
                    var _that = (token.BOTTOMSUM)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 120:
                {
                    var _this = (token.CALCULATE)@this;
                    var _that = (token.CALCULATE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 121:
                {
                    var _this = (token.CALCULATIONCURRENTPASS)@this;
                    var _that = (token.CALCULATIONCURRENTPASS)objTemp;
                    // Full-width letters are separate code units. 'Ａ' (U+FF21) against 'A' (0x41)
                    // is positive, and the two never compare equal.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 122:
                {
                    var _this = (token.CALCULATIONPASSVALUE)@this;
                    var _that = (token.CALCULATIONPASSVALUE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 123:
                {
                    var _this = (token.CHAPTERS)@this;
                    var _that = (token.CHAPTERS)objTemp;
                    // No case folding or trimming happens before the comparison; items are
                    // compared exactly as stored.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 124:
                {
                    var _this = (token.CHILDREN)@this;
                    var _that = (token.CHILDREN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 125:
                {
                    var _this = (token.CLOSINGPERIOD)@this;
                    var _that = (token.CLOSINGPERIOD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 126:
                {
                    var _this = (token.COALESCEEMPTY)@this;
                    var _that = (token.COALESCEEMPTY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 127:
                {
                    var _this = (token.COLUMNS)@this;
                    var _that = (token.COLUMNS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 128:
                {
                    var _this = (token.CORRELATION)@this;
                    var _that = (token.CORRELATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 129:
                {
                    var _this = (token.COUNT)@this;
                    var _that = (token.COUNT)objTemp;
                    // 'ß' (U+00DF) is not expanded to "ss". "ß" against "ss" compares 0xDF with
                    // 's' (0x73) and is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 130:
                {
                    var _this = (token.COUSIN)@this;
                    var _that = (token.COUSIN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 131:
                {
                    var _this = (token.COVARIANCE)@this;
                    var _that = (token.COVARIANCE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 132:
                {
                    var _this = (token.COVARIANCEN)@this;
                    var _that = (token.COVARIANCEN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 133:
                {
                    var _this = (token.CROSSJOIN)@this;
                    var _that = (token.CROSSJOIN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 134:
                {
                    var _this = (token.CUBE)@this;
                    var _that = (token.CUBE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 135:
                {
                    var _this = (token.CURRENT)@this;
                    var _that = (token.CURRENT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 136:
                {
                    var _this = (token.CURRENTCUBE)@this;
                    var _that = (token.CURRENTCUBE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 137:
                {
                    var _this = (token.CURRENTCUBEMEMBER)@this;
                    var _that = (token.CURRENTCUBEMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 138:
                {
                    var _this = (token.CURRENTMEMBER)@this;
                    var _that = (token.CURRENTMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 139:
                {
                    var _this = (token.DEFAULT_MEMBER)@this;
                    var _that = (token.DEFAULT_MEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 140:
                {
                    var _this = (token.DEFAULTMEMBER)@this;
                    var _that = (token.DEFAULTMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 141:
                {
                    var _this = (token.DESC)@this;
                    var _that = (token.DESC)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 142:
                {
                    var _this = (token.DESCENDANTS)@this;
                    var _that = (token.DESCENDANTS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 143:
                {
                    var _this = (token.DESCRIPTION)@this;
                    var _that = (token.DESCRIPTION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 144:
                {
                    var _this = (token.DIMENSION)@this;
                    var _that = (token.DIMENSION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 145:
                {
                    var _this = (token.DIMENSIONS)@this;
                    var _that = (token.DIMENSIONS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 146:
                {
                    var _this = (token.DISTINCT)@this;
                    var _that = (token.DISTINCT)objTemp;
                    // Only ordinal equality yields 0, so grouping or removing duplicates by a zero
                    // result keeps "X" and "x" as two different items.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 147:
                {
                    var _this = (token.DISTINCTCOUNT)@this;
                    var _that = (token.DISTINCTCOUNT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 148:
                {
                    var _this = (token.DRILLDOWNLEVEL)@this;
                    var _that = (token.DRILLDOWNLEVEL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 149:
                {
                    var _this = (token.DRILLDOWNLEVELBOTTOM)@this;
                    var _that = (token.DRILLDOWNLEVELBOTTOM)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 150:
                {
                    var _this = (token.DYNAMIC)@this;
                    var _that = (token.DYNAMIC)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 151:
                {
                    var _this = (token.DRILLDOWNLEVELTOP)@this;
                    var _that = (token.DRILLDOWNLEVELTOP)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 152:
                {
                    var _this = (token.DRILLDOWNMEMBER)@this;
                    var _that = (token.DRILLDOWNMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 153:
                {
                    var _this = (token.DRILLDOWNMEMBERBOTTOM)@this;
                    var _that = (token.DRILLDOWNMEMBERBOTTOM)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 154:
                {
                    var _this = (token.DRILLDOWNMEMBERTOP)@this;
                    var _that = (token.DRILLDOWNMEMBERTOP)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 155:
                {
                    var _this = (token.DRILLUPLEVEL)@this;
                    var _that = (token.DRILLUPLEVEL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 156:
                {
                    var _this = (token.DRILLUPMEMBER)@this;
                    var _that = (token.DRILLUPMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 157:
                {
                    var _this = (token.END)@this;
                    var _that = (token.END)objTemp;
                    // Line breaks also compare by code unit. "\r\n" against "\n" compares 0x0D
                    // with 0x0A and is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 158:
                {
                    var _this = (token.EXCEPT)@this;
                    var _that = (token.EXCEPT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 159:
                {
                    var _this = (token.EXCLUDEEMPTY)@this;
                    var _that = (token.EXCLUDEEMPTY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 160:
                {
                    var _this = (token.EXTRACT)@this;
                    var _that = (token.EXTRACT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 161:
                {
                    var _this = (token.FALSE)@this;
                    var _that = (token.FALSE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 162:
                {
                    var _this = (token.FILTER)@this;
                    var _that = (token.FILTER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 163:
                {
                    var _this = (token.FIRSTCHILD)@this;
                    var _that = (token.FIRSTCHILD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 164:
                {
                    var _this = (token.FIRSTSIBLING)@this;
                    var _that = (token.FIRSTSIBLING)objTemp;
                    // The result for two items depends on nothing but those two items, so
                    // comparing the same pair twice always gives the same sign.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 165:
                {
                    var _this = (token.FREEZE)@this;
                    var _that = (token.FREEZE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 166:
                {
                    var _this = (token.GENERATE)@this;
                    var _that = (token.GENERATE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 167:
                {
                    var _this = (token.GROUPING)@this;
                    var _that = (token.GROUPING)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 168:
                {
                    var _this = (token.HEAD)@this;
                    var _that = (token.HEAD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 169:
                {
                    var _this = (token.HIDDEN)@this;
                    var _that = (token.HIDDEN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 170:
                {
                    var _this = (token.HIERARCHIZE)@this;
                    var _that = (token.HIERARCHIZE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 171:
                {
                    var _this = (token.HIERARCHY)@this;
                    var _that = (token.HIERARCHY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 172:
                {
                    var _this = (token.IIF)@this;
                    var _that = (token.IIF)objTemp;
                    // A sort that uses this method as its comparison works only when every element
                    // shares one case. A single element of another case makes a cast throw partway
                    // through the sort.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 173:
                {
                    var _this = (token.INCLUDEEMPTY)@this;
                    var _that = (token.INCLUDEEMPTY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 174:
                {
                    var _this = (token.INTERSECT)@this;
                    var _that = (token.INTERSECT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 175:
                {
                    var _this = (token.ISANCESTOR)@this;
                    var _that = (token.ISANCESTOR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 176:
                {
                    var _this = (token.ISEMPTY)@this;
                    var _that = (token.ISEMPTY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 177:
                {
                    var _this = (token.ISGENERATION)@this;
                    var _that = (token.ISGENERATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 178:
                {
                    var _this = (token.ISLEAF)@this;
                    var _that = (token.ISLEAF)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 179:
                {
                    var _this = (token.ISSIBLING)@this;
                    var _that = (token.ISSIBLING)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 180:
                {
                    var _this = (token.ITEM)@this;
                    var _that = (token.ITEM)objTemp;
                    // '@' is 0x40, just below 'A' (0x41), so an item starting with '@' sorts
                    // before one starting with any upper-case letter.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 181:
                {
                    var _this = (token.LAG)@this;
                    var _that = (token.LAG)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 182:
                {
                    var _this = (token.LASTCHILD)@this;
                    var _that = (token.LASTCHILD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 183:
                {
                    var _this = (token.LASTPERIODS)@this;
                    var _that = (token.LASTPERIODS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 184:
                {
                    var _this = (token.LASTSIBLING)@this;
                    var _that = (token.LASTSIBLING)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 185:
                {
                    var _this = (token.LEAD)@this;
                    var _that = (token.LEAD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 186:
                {
                    var _this = (token.LEAVES)@this;
                    var _that = (token.LEAVES)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 187:
                {
                    var _this = (token.LEVEL)@this;
                    var _that = (token.LEVEL)objTemp;
                    // Letters outside ASCII sort after all ASCII letters. 'Σ' (U+03A3) against 'S'
                    // (0x53) is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 188:
                {
                    var _this = (token.LEVELS)@this;
                    var _that = (token.LEVELS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 189:
                {
                    var _this = (token.LINKMEMBER)@this;
                    var _that = (token.LINKMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 190:
                {
                    var _this = (token.LINREGINTERCEPT)@this;
                    var _that = (token.LINREGINTERCEPT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 191:
                {
                    var _this = (token.LINREGPOINT)@this;
                    var _that = (token.LINREGPOINT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 192:
                {
                    var _this = (token.LINREGR2)@this;
                    var _that = (token.LINREGR2)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 193:
                {
                    var _this = (token.LINREGSLOPE)@this;
                    var _that = (token.LINREGSLOPE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 194:
                {
                    var _this = (token.LINREGVARIANCE)@this;
                    var _that = (token.LINREGVARIANCE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 195:
                {
                    var _this = (token.LOOKUPCUBE)@this;
                    var _that = (token.LOOKUPCUBE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 196:
                {
                    var _this = (token.MAX)@this;
                    var _that = (token.MAX)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 197:
                {
                    var _this = (token.MEDIAN)@this;
                    var _that = (token.MEDIAN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 198:
                {
                    var _this = (token.MEMBER)@this;
                    var _that = (token.MEMBER)objTemp;
                    // Digit runs are not read as numbers. "A10" against "A2" compares '1' (0x31)
                    // with '2' (0x32) at the second unit and is negative, though 10 is larger than
                    // 2.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 199:
                {
                    var _this = (token.MEMBERS)@this;
                    var _that = (token.MEMBERS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 200:
                {
                    var _this = (token.MEMBERTOSTR)@this;
                    var _that = (token.MEMBERTOSTR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 201:
                {
                    var _this = (token.MIN)@this;
                    var _that = (token.MIN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 202:
                {
                    var _this = (token.MTD)@this;
                    var _that = (token.MTD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 203:
                {
                    var _this = (token.NAME)@this;
                    var _that = (token.NAME)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 204:
                {
                    var _this = (token.NAMETOSET)@this;
                    var _that = (token.NAMETOSET)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 205:
                {
                    var _this = (token.NEXTMEMBER)@this;
                    var _that = (token.NEXTMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 206:
                {
                    var _this = (token.NO_ALLOCATION)@this;
                    var _that = (token.NO_ALLOCATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 207:
                {
                    var _this = (token.NO_PROPERTIES)@this;
                    var _that = (token.NO_PROPERTIES)objTemp;
                    // An apostrophe (0x27) sorts below every letter and digit, so "O'B" against
                    // "OB" is negative at the second unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 208:
                {
                    var _this = (token.NONEMPTYCROSSJOIN)@this;
                    var _that = (token.NONEMPTYCROSSJOIN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 209:
                {
                    var _this = (token.NOT_RELATED_TO_FACTS)@this;
                    var _that = (token.NOT_RELATED_TO_FACTS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 210:
                {
                    var _this = (token.OPENINGPERIOD)@this;
                    var _that = (token.OPENINGPERIOD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 211:
                {
                    var _this = (token.PAGES)@this;
                    var _that = (token.PAGES)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 212:
                {
                    var _this = (token.PARALLELPERIOD)@this;
                    var _that = (token.PARALLELPERIOD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 213:
                {
                    var _this = (token.PARENT)@this;
                    var _that = (token.PARENT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 214:
                {
                    var _this = (token.PERIODSTODATE)@this;
                    var _that = (token.PERIODSTODATE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 215:
                {
                    var _this = (token.POST)@this;
                    var _that = (token.POST)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 216:
                {
                    var _this = (token.PREDICT)@this;
                    var _that = (token.PREDICT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 217:
                {
                    var _this = (token.PREVMEMBER)@this;
                    var _that = (token.PREVMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 218:
                {
                    var _this = (token.PROPERTIES)@this;
                    var _that = (token.PROPERTIES)objTemp;
                    // Comparing a token with itself always gives 0 in a string branch, because its
                    // item equals itself under ordinal rules, including when that item is null.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 219:
                {
                    var _this = (token.QTD)@this;
                    var _that = (token.QTD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 220:
                {
                    var _this = (token.RANK)@this;
                    var _that = (token.RANK)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 221:
                {
                    var _this = (token.RECURSIVE)@this;
                    var _that = (token.RECURSIVE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 222:
                {
                    var _this = (token.RELATIVE)@this;
                    var _that = (token.RELATIVE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 223:
                {
                    var _this = (token.ROLLUPCHILDREN)@this;
                    var _that = (token.ROLLUPCHILDREN)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 224:
                {
                    var _this = (token.ROOT)@this;
                    var _that = (token.ROOT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 225:
                {
                    var _this = (token.ROWS)@this;
                    var _that = (token.ROWS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 226:
                {
                    var _this = (token.SECTIONS)@this;
                    var _that = (token.SECTIONS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 227:
                {
                    var _this = (token.SESSION)@this;
                    var _that = (token.SESSION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 228:
                {
                    var _this = (token.SET)@this;
                    var _that = (token.SET)objTemp;
                    // Where two items differ early, that difference alone orders them. "SET"
                    // against "SETS" is negative because the first is a prefix, while "SEU"
                    // against "SETS" is positive because 'U' (0x55) is above 'T' (0x54).
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 229:
                {
                    var _this = (token.SETTOARRAY)@this;
                    var _that = (token.SETTOARRAY)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 230:
                {
                    var _this = (token.SETTOSTR)@this;
                    var _that = (token.SETTOSTR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 231:
                {
                    var _this = (token.STRIPCALCULATEDMEMBERS)@this;
                    var _that = (token.STRIPCALCULATEDMEMBERS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 232:
                {
                    var _this = (token.STRTOMEMBER)@this;
                    var _that = (token.STRTOMEMBER)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 233:
                {
                    var _this = (token.STRTOSET)@this;
                    var _that = (token.STRTOSET)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 234:
                {
                    var _this = (token.STRTOTUPLE)@this;
                    var _that = (token.STRTOTUPLE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 235:
                {
                    var _this = (token.STRTOVALUE)@this;
                    var _that = (token.STRTOVALUE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 236:
                {
                    var _this = (token.SUBSET)@this;
                    var _that = (token.SUBSET)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 237:
                {
                    var _this = (token.SUM)@this;
                    var _that = (token.SUM)objTemp;
                    // Symbols above 'z' still count: '{' (0x7B) and '~' (0x7E) sort after every
                    // ASCII letter, so "a~" against "az" is positive.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 238:
                {
                    var _this = (token.TAIL)@this;
                    var _that = (token.TAIL)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 239:
                {
                    var _this = (token.THIS)@this;
                    var _that = (token.THIS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 240:
                {
                    var _this = (token.TOGGLEDRILLSTATE)@this;
                    var _that = (token.TOGGLEDRILLSTATE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 241:
                {
                    var _this = (token.TOPCOUNT)@this;
                    var _that = (token.TOPCOUNT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 242:
                {
                    var _this = (token.TOPPERCENT)@this;
                    var _that = (token.TOPPERCENT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 243:
                {
                    var _this = (token.TOPSUM)@this;
                    var _that = (token.TOPSUM)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 244:
                {
                    var _this = (token.TRUE)@this;
                    var _that = (token.TRUE)objTemp;
                    // A lower-case first argument gives a positive result: "true" against "TRUE"
                    // compares 't' (0x74) with 'T' (0x54).
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 245:
                {
                    var _this = (token.TUPLETOSTR)@this;
                    var _that = (token.TUPLETOSTR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 246:
                {
                    var _this = (token.UNION)@this;
                    var _that = (token.UNION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 247:
                {
                    var _this = (token.UNIQUENAME)@this;
                    var _that = (token.UNIQUENAME)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 248:
                {
                    var _this = (token.USE_EQUAL_ALLOCATION)@this;
                    var _that = (token.USE_EQUAL_ALLOCATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 249:
                {
                    var _this = (token.USE_WEIGHTED_ALLOCATION)@this;
                    var _that = (token.USE_WEIGHTED_ALLOCATION)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 250:
                {
                    var _this = (token.USE_WEIGHTED_INCREMENT)@this;
                    var _that = (token.USE_WEIGHTED_INCREMENT)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 251:
                {
                    var _this = (token.USERNAME)@this;
                    var _that = (token.USERNAME)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 252:
                {
                    var _this = (token.USERNAME_BRACKETED)@this;
                    var _that = (token.USERNAME_BRACKETED)objTemp;
                    // A backslash (0x5C) lies between '[' (0x5B) and ']' (0x5D), so "A",
                    // backslash, "B" against "A]B" is negative at the second unit.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 253:
                {
                    var _this = (token.VALIDMEASURE)@this;
                    var _that = (token.VALIDMEASURE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 254:
                {
                    var _this = (token.VALUE)@this;
                    var _that = (token.VALUE)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 255:
                {
                    var _this = (token.VAR)@this;
                    var _that = (token.VAR)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 256:
                {
                    var _this = (token.VARP)@this;
                    var _that = (token.VARP)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 257:
                {
                    var _this = (token.VISUALTOTALS)@this;
                    var _that = (token.VISUALTOTALS)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 258:
                {
                    var _this = (token.WTD)@this;
                    var _that = (token.WTD)objTemp;
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                case 259:
                {
                    var _this = (token.YTD)@this;
                    var _that = (token.YTD)objTemp;
                    // This is the last string branch. Tags 260 to 286 have no branch and fall to
                    // default, and 287 is the only branch after this one.
                    return string.CompareOrdinal(_this.item, _that.item);
                }

                // This branch is the only one that does not use CompareOrdinal. Its item is
                // compared with < and >, and the result is fixed to exactly -1, 0 or 1.
                case 287:
                {
                    var _this = (token.DIGIT)@this;
                    var _that = (token.DIGIT)objTemp;
                    // Both items are read only after both casts succeed, so a token of another
                    // case still throws before any value is compared.
                    var y1 = _this.item;
                    var y2 = _that.item;
                    // With items 3 and 7, 3 < 7 holds and the result is -1.
                    if (y1 < y2)
                    {
                        return -1;
                    }
                    else
                    {
                        // With items 7 and 3 the result is 1, and with 5 and 5 it is 0. Any pair
                        // for which neither < nor > holds also gives 0.
                        return y1 > y2 ? 1 : 0;
                    }
                }

                // Tags with no branch land here, for example 15 or 270. Neither token's data is
                // read, so every such pair compares equal.
                default:
                    // objTemp is never cast or read on this path, so an objTemp of another case,
                    // or a null one, returns 0 here instead of throwing.
                    return 0;
            }
        }
    }
}
