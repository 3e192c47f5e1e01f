/*
 * Compares the stored values of two Pars.token values that are already known to share one union
 * case. TokenItemEquals switches on the Tag of the first token and casts both tokens to the nested
 * case class that tag selects. It then compares their item fields, using ordinal string equality
 * for the text-carrying cases and long equality for DIGIT. Tags 10–32, 260–286 and any unlisted
 * tag return true without reading obj. The tag of obj is never checked, so the tag comparison must
 * happen before this call. Unit comes from FSharp.Core, which is why that namespace is imported.
 */
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal static bool TokenItemEquals(Pelvazo.Mdx.Parser.Pars.token @this, Pelvazo.Mdx.Parser.Pars.token obj, Unit unitVar)
        {
            // Each tag number maps to exactly one nested case class, and the cast in that branch
            // must name the class that belongs to that number. Tag 84, for example, is handled by
            // casting to SELECT. If a label and its cast disagreed, casting @this would throw
            // InvalidCastException on the first call with that tag. Tags are matched as plain
            // integers, so search for a case class's name to find its branch.
            switch (@this.Tag)
            {
                // Tags 10 through 32 carry no field that this method reads, so two tokens with the
                // same tag in this range are equal by tag alone. These labels have no statements
                // of their own, which is the only reason C# lets them run on into the default
                // section below. A call with @this tagged 15 returns true without touching obj,
                // even when obj is null.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                // Tags 260 through 286 form a second run of cases compared by tag alone. They lie
                // between the last text-carrying tag, 259, and DIGIT at 287, so no single tag
                // boundary separates the cases with a field from the cases without one. A case
                // listed here is reported equal to any other value of the same case, so only a
                // case with nothing to compare belongs in these labels.
                case 260:
                case 261:
                case 262:
                case 263:
                case 264:
                case 265:
                case 266:
                case 267:
                case 268:
                case 269:
                case 270:
                case 271:
                case 272:
                case 273:
                case 274:
                case 275:
                case 276:
                case 277:
                case 278:
                case 279:
                case 280:
                case 281:
                case 282:
                case 283:
                case 284:
                case 285:
                case 286:
                // default also catches any tag not listed in this switch, so an unexpected tag
                // returns true instead of throwing. Only tags 0 through 9, 33 through 259 and 287
                // ever compare a stored value. Every other integer ends up here, including
                // negative ones and values above 287.
                default:
                    return true;
                // Tag 0 is EXPLANATION. From here on, each branch casts both tokens to one case
                // class, compares their item values and returns at once, so no break is needed. C#
                // rejects any non-empty switch section whose end can be reached, so every added
                // branch has to finish with a return or another jump.
                case 0:
                    {
                        // The braces give each branch its own scope, which lets every branch
                        // declare the same local names items_ and items__ again. Without them, all
                        // sections would share the scope of the switch block and the repeated
                        // declarations would clash. This cast of @this always matches, because the
                        // Tag of @this is what selected this branch.
                        string items = ((Pelvazo.Mdx.Parser.Pars.token.EXPLANATION)@this).item;
                        // This cast is where a tag mismatch shows up: if obj belongs to another
                        // case class, the cast throws InvalidCastException instead of yielding
                        // false. If obj is null the cast succeeds, and reading item from it throws
                        // NullReferenceException.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXPLANATION)obj).item;
                        // The static string.Equals(string, string) overload compares contents
                        // ordinally and accepts null: two null items give true, and exactly one
                        // null item gives false. Example: items "a b" and "a  b", with one space
                        // against two, give false, because nothing is trimmed or collapsed before
                        // the comparison.
                        return string.Equals(items, items_);
                    }
                case 1:
                    {
                        // The locals items_ and items__ swap roles from branch to branch,
                        // sometimes holding the value from @this and sometimes the value from obj.
                        // Static string.Equals is symmetric, so the order of its arguments never
                        // changes the result and the naming carries no meaning.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SEPERATEDSTRING)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SEPERATEDSTRING)obj).item;
                        return string.Equals(items_, items__);
                    }
                // NUMBER keeps its value as a string, so equality here is textual, not numeric.
                // Items "1.50" and "1.5", or "10" and "1e1", compare false even if they would
                // parse to the same number. Only DIGIT, at tag 287, compares a numeric long.
                case 2:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NUMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NUMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                // Ordinal comparison does not consult the current culture, so the result is the
                // same on every machine and for every thread culture. Items "straße" and "strasse"
                // compare false because their characters differ, even though some culture-aware
                // comparisons treat them alike.
                case 3:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRING)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRING)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Every character stored in item counts. If one token's item held "[Sales]" and
                // the other's held "Sales", their lengths would already differ, 7 against 5, and
                // the result would be false. Whatever is kept in item therefore decides whether
                // two such tokens can ever be equal.
                case 4:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BRACKETEDSTRING)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BRACKETEDSTRING)obj).item;
                        return string.Equals(items__, items_);
                    }
                // The comparison runs over UTF-16 code units with no Unicode normalization. An
                // item holding "é" as one precomposed character and another holding "e" followed
                // by a combining acute accent compare false, since one has length 1 and the other
                // length 2.
                case 5:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRINGCONSTANT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRINGCONSTANT)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Even for a case whose name suggests one fixed character, the branch compares
                // item rather than relying on the tag. Two SINGLEQUOTE tokens are therefore equal
                // only when their stored texts match exactly, character for character.
                case 6:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SINGLEQUOTE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SINGLEQUOTE)obj).item;
                        return string.Equals(items__, items_);
                    }
                // The tag only chooses the class to cast to, and item decides the answer. An item
                // of one character can never equal an item of two characters, whatever those
                // characters are, because ordinal equality requires equal length.
                case 7:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DOUBLEQUOTE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DOUBLEQUOTE)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Ordinal equality treats every character literally and never as a pattern. An
                // item made of an asterisk matches only an item made of the same asterisk, and
                // nothing here performs wildcard matching.
                case 8:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ASTERISK)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ASTERISK)obj).item;
                        return string.Equals(items__, items_);
                    }
                // NONALPHA is the last of the leading text-carrying cases, tags 0 through 9. The
                // next tags, 10 through 32, are compared by tag alone, and their handling lives in
                // the grouped labels at the top of the switch rather than here.
                case 9:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NONALPHA)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NONALPHA)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Tag 33 starts the long text-carrying run that continues without a gap to tag
                // 259. Every branch in it has the same shape: cast both tokens to the case class,
                // read item, then call string.Equals. Any change to how text is compared has to be
                // repeated in each branch of this run.
                case 33:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ACTION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ACTION)obj).item;
                        return string.Equals(items__, items_);
                    }
                // Keyword cases compare their item text too, not just their tag. Items "ALTER" and
                // "alter" give false because ordinal comparison does not fold case, so two tokens
                // of this case are equal only if their texts match in casing as well as in
                // letters.
                case 34:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ALTER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ALTER)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Equality is by content, not by reference. Two separately created strings holding
                // the same characters compare true here, so tokens whose text came from different
                // places in an input can still be equal.
                case 35:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.APPLICATION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.APPLICATION)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 36:
                    {
                        // A trailing space counts as a character. Items "AVG" and "AVG " have
                        // lengths 3 and 4 and compare false, and this method does no trimming.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.AVG)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.AVG)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 37:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BATCH)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BATCH)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 38:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATED)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATED)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 39:
                    {
                        // When both items are null, string.Equals returns true, so two CASE tokens
                        // with no stored text are equal. A null item against "CASE" gives false
                        // rather than throwing, because the static overload accepts null
                        // arguments.
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CASE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CASE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 40:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CELLS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CELLS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 41:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COMMANDLINE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COMMANDLINE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 42:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COMMON_GRAIN_MEMBERS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COMMON_GRAIN_MEMBERS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 43:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CONSTRAINED)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CONSTRAINED)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 44:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTORDINAL)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTORDINAL)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 45:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CUSTOM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CUSTOM)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 46:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DATAMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DATAMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 47:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DATASET)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DATASET)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 48:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSIONS_COUNT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSIONS_COUNT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 49:
                    {
                        // Stored text may contain any characters, including line breaks, and
                        // ordinal equality compares them like all others. Items that differ only
                        // in using "\r\n" rather than "\n" compare false.
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLTHROUGH)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLTHROUGH)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 50:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ELSE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ELSE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 51:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ENDIF)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ENDIF)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 52:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ENDSCOPE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ENDSCOPE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 53:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXCEL)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXCEL)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 54:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXISTING)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXISTING)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 55:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXISTS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXISTS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 56:
                    {
                        // Ordinal equality is whole-string equality, not prefix matching. An item
                        // "FORMAT" does not equal "FORMATTED", and the neighbouring case
                        // FORMATTED_VALUE at tag 57 is never involved, because the tag has already
                        // fixed which class both tokens belong to.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FORMAT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FORMAT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 57:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FORMATTED_VALUE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FORMATTED_VALUE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 58:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FUNCTION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FUNCTION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 59:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.HTML)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.HTML)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 60:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.IF)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.IF)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 61:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.INTERACTIVE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.INTERACTIVE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 62:
                    {
                        // The KPI family runs from tag 62 to tag 68, with one branch per case. No
                        // two of these cases share a branch, so a KPIGOAL token and a KPISTATUS
                        // token are never compared by item here.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPI)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPI)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 63:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPICURRENTTIMEMEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPICURRENTTIMEMEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 64:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPIGOAL)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPIGOAL)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 65:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPISTATUS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPISTATUS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 66:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPITREND)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPITREND)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 67:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPIWEIGHT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPIWEIGHT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 68:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.KPIVALUE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.KPIVALUE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 69:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LANGUAGE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LANGUAGE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 70:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MAXROWS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MAXROWS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 71:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEASUREGROUPMEASURES)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEASUREGROUPMEASURES)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 72:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERVALUE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERVALUE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 73:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MOVE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MOVE)obj).item;
                        return string.Equals(items__, items_);
                    }
                // Tag numbers do not follow the alphabetical order of case names: ON_OPEN is 74,
                // between MOVE at 73 and NONEMPTY at 75. The number that matters for a case is the
                // one this switch lists beside its cast, not where the name would fall in
                // alphabetical order.
                case 74:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ON_OPEN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ON_OPEN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 75:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NONEMPTY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NONEMPTY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 76:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ORDER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ORDER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 77:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ORDINAL)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ORDINAL)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 78:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PROPERTY)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PROPERTY)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 79:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PROPRIETARY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PROPRIETARY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 80:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.REFRESH)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.REFRESH)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 81:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.RETURN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.RETURN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 82:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ROLLUP)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ROLLUP)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 83:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ROWSET)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ROWSET)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 84:
                    {
                        // Example of the tag precondition: with @this tagged 84 and obj tagged 85,
                        // this branch casts obj to SELECT, which it is not, and the cast throws
                        // InvalidCastException. With both tokens tagged 84 and both items
                        // "SELECT", the method returns true.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SELECT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SELECT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 85:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SIBLINGS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SIBLINGS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 86:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SKIPPED_LEVELS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SKIPPED_LEVELS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 87:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STATEMENT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STATEMENT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 88:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STDEV)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STDEV)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 89:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STDEVP)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STDEVP)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 90:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SUBCUBE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SUBCUBE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 91:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.THEN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.THEN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 92:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TYPE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TYPE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 93:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TYPED)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TYPED)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 94:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNARYOPERATOR)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNARYOPERATOR)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 95:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNDER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNDER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 96:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNKNOWNMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNKNOWNMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 97:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNORDER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNORDER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 98:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UPDATEABLE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UPDATEABLE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 99:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.URL)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.URL)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 100:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USE_EQUAL_INCREMENT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USE_EQUAL_INCREMENT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 101:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VBA)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VBA)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 102:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.WHEN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.WHEN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 103:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.WITH_DESCENDANTS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.WITH_DESCENDANTS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 104:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SCOPE_ISOLATION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SCOPE_ISOLATION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 105:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ABSOLUTE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ABSOLUTE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 106:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ADDCALCULATEDMEMBERS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ADDCALCULATEDMEMBERS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 107:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.AGGREGATE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.AGGREGATE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 108:
                    {
                        // ALL at 108 and ALLMEMBERS at 109 show that one name being a prefix of
                        // another has no effect. Each token is compared only with a token of its
                        // own case, and within one case the item texts must be identical.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ALL)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ALL)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 109:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ALLMEMBERS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ALLMEMBERS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 110:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ANCESTOR)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ANCESTOR)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 111:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ANCESTORS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ANCESTORS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 112:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ASC)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ASC)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 113:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ASCENDANTS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ASCENDANTS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 114:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.AXIS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.AXIS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 115:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BASC)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BASC)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 116:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BDESC)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BDESC)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 117:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMCOUNT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMCOUNT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 118:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMPERCENT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMPERCENT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 119:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMSUM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.BOTTOMSUM)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 120:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 121:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATIONCURRENTPASS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATIONCURRENTPASS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 122:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATIONPASSVALUE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CALCULATIONPASSVALUE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 123:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CHAPTERS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CHAPTERS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 124:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CHILDREN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CHILDREN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 125:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CLOSINGPERIOD)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CLOSINGPERIOD)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 126:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COALESCEEMPTY)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COALESCEEMPTY)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 127:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COLUMNS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COLUMNS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 128:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CORRELATION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CORRELATION)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Each branch reads item from the class named in its own cast. If a branch were
                // copied and its label changed without renaming both casts, it would cast tokens
                // of the new tag to the old class and throw on every call.
                case 129:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COUNT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COUNT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 130:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COUSIN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COUSIN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 131:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COVARIANCE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COVARIANCE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 132:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.COVARIANCEN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.COVARIANCEN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 133:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CROSSJOIN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CROSSJOIN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 134:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CUBE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CUBE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 135:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 136:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTCUBE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTCUBE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 137:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTCUBEMEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTCUBEMEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 138:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.CURRENTMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                // DEFAULT_MEMBER at 139 and DEFAULTMEMBER at 140 are separate cases with separate
                // tags and classes. Tokens of these two cases never compare equal through this
                // method, even when their items hold the same text, because a mixed pair would
                // fail at the cast of obj.
                case 139:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DEFAULT_MEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DEFAULT_MEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 140:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DEFAULTMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DEFAULTMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 141:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DESC)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DESC)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 142:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DESCENDANTS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DESCENDANTS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 143:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DESCRIPTION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DESCRIPTION)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 144:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 145:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSIONS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DIMENSIONS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 146:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DISTINCT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DISTINCT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 147:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DISTINCTCOUNT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DISTINCTCOUNT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 148:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVEL)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVEL)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 149:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVELBOTTOM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVELBOTTOM)obj).item;
                        return string.Equals(items__, items_);
                    }
                // DYNAMIC sits at tag 150, between DRILLDOWNLEVELBOTTOM at 149 and
                // DRILLDOWNLEVELTOP at 151, so the drill-down cases are not numbered one after
                // another. Placing a branch by assuming alphabetical tag order would pair a label
                // with the wrong class.
                case 150:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DYNAMIC)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DYNAMIC)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 151:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVELTOP)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNLEVELTOP)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 152:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 153:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBERBOTTOM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBERBOTTOM)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 154:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBERTOP)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLDOWNMEMBERTOP)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 155:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLUPLEVEL)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLUPLEVEL)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 156:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLUPMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.DRILLUPMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 157:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.END)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.END)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 158:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXCEPT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXCEPT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 159:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXCLUDEEMPTY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXCLUDEEMPTY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 160:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.EXTRACT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.EXTRACT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 161:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FALSE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FALSE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 162:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FILTER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FILTER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 163:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FIRSTCHILD)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FIRSTCHILD)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 164:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FIRSTSIBLING)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FIRSTSIBLING)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 165:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.FREEZE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.FREEZE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 166:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.GENERATE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.GENERATE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 167:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.GROUPING)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.GROUPING)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 168:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.HEAD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.HEAD)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 169:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.HIDDEN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.HIDDEN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 170:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.HIERARCHIZE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.HIERARCHIZE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 171:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.HIERARCHY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.HIERARCHY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 172:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.IIF)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.IIF)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 173:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.INCLUDEEMPTY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.INCLUDEEMPTY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 174:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.INTERSECT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.INTERSECT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 175:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ISANCESTOR)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ISANCESTOR)obj).item;
                        return string.Equals(items__, items_);
                    }
                // Ordinal comparison also ignores culture-specific casing rules such as those for
                // the Turkish dotted and dotless i. Items "ISEMPTY" and "ısempty" compare false
                // under every culture, and so do "ISEMPTY" and "isempty".
                case 176:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ISEMPTY)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ISEMPTY)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 177:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ISGENERATION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ISGENERATION)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 178:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ISLEAF)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ISLEAF)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 179:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ISSIBLING)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ISSIBLING)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 180:
                    {
                        // The case ITEM at tag 180 has a field named item, as every other case
                        // here does. The field actually read is the one declared on the ITEM
                        // class, chosen by the cast and not by the name.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ITEM)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ITEM)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 181:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LAG)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LAG)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 182:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LASTCHILD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LASTCHILD)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 183:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LASTPERIODS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LASTPERIODS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 184:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LASTSIBLING)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LASTSIBLING)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 185:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LEAD)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LEAD)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 186:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LEAVES)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LEAVES)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 187:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LEVEL)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LEVEL)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 188:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LEVELS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LEVELS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 189:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINKMEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINKMEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 190:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGINTERCEPT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGINTERCEPT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 191:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGPOINT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGPOINT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 192:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGR2)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGR2)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 193:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGSLOPE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGSLOPE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 194:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGVARIANCE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LINREGVARIANCE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 195:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.LOOKUPCUBE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.LOOKUPCUBE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 196:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MAX)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MAX)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 197:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEDIAN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEDIAN)obj).item;
                        return string.Equals(items__, items_);
                    }
                // MEMBER at 198 and MEMBERS at 199 are neighbouring tags with nearly identical
                // names, and each branch must cast to its own class. Casting a MEMBERS token to
                // MEMBER throws, so both casts in a copied branch have to change together with its
                // label.
                case 198:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 199:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 200:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERTOSTR)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MEMBERTOSTR)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 201:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MIN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MIN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 202:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.MTD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.MTD)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 203:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NAME)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NAME)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 204:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NAMETOSET)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NAMETOSET)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 205:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NEXTMEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NEXTMEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 206:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NO_ALLOCATION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NO_ALLOCATION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 207:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NO_PROPERTIES)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NO_PROPERTIES)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 208:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NONEMPTYCROSSJOIN)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NONEMPTYCROSSJOIN)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 209:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.NOT_RELATED_TO_FACTS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.NOT_RELATED_TO_FACTS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 210:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.OPENINGPERIOD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.OPENINGPERIOD)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 211:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PAGES)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PAGES)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 212:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PARALLELPERIOD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PARALLELPERIOD)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 213:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PARENT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PARENT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 214:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PERIODSTODATE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PERIODSTODATE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 215:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.POST)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.POST)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 216:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PREDICT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PREDICT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 217:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PREVMEMBER)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PREVMEMBER)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 218:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.PROPERTIES)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.PROPERTIES)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 219:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.QTD)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.QTD)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 220:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.RANK)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.RANK)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 221:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.RECURSIVE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.RECURSIVE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 222:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.RELATIVE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.RELATIVE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 223:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ROLLUPCHILDREN)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ROLLUPCHILDREN)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 224:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ROOT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ROOT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 225:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.ROWS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.ROWS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 226:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SECTIONS)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SECTIONS)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 227:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SESSION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SESSION)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 228:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SET)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SET)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 229:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SETTOARRAY)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SETTOARRAY)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 230:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SETTOSTR)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SETTOSTR)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 231:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRIPCALCULATEDMEMBERS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRIPCALCULATEDMEMBERS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 232:
                    {
                        // STRTOMEMBER, STRTOSET, STRTOTUPLE and STRTOVALUE, at tags 232 to 235,
                        // each have their own branch. These branches differ only in the class
                        // named in the casts, and that class decides which item field is read.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOMEMBER)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOMEMBER)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 233:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOSET)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOSET)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 234:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOTUPLE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOTUPLE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 235:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOVALUE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.STRTOVALUE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 236:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SUBSET)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SUBSET)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 237:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.SUM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.SUM)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 238:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TAIL)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TAIL)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 239:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.THIS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.THIS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 240:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TOGGLEDRILLSTATE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TOGGLEDRILLSTATE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 241:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TOPCOUNT)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TOPCOUNT)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 242:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TOPPERCENT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TOPPERCENT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 243:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TOPSUM)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TOPSUM)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 244:
                    {
                        // Even a case named after a boolean literal compares text, not a truth
                        // value: items "TRUE" and "True" give false. TRUE at 244 and FALSE at 161
                        // are separate tags, so tokens of these two cases are never compared with
                        // each other.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TRUE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TRUE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 245:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.TUPLETOSTR)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.TUPLETOSTR)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 246:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 247:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.UNIQUENAME)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.UNIQUENAME)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 248:
                    {
                        // USE_EQUAL_ALLOCATION is at 248, while USE_EQUAL_INCREMENT is at 100, so
                        // closely related names can be far apart in tag order. To find a given
                        // branch, search for its case class rather than looking near related
                        // names.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USE_EQUAL_ALLOCATION)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USE_EQUAL_ALLOCATION)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 249:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USE_WEIGHTED_ALLOCATION)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USE_WEIGHTED_ALLOCATION)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 250:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USE_WEIGHTED_INCREMENT)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USE_WEIGHTED_INCREMENT)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 251:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USERNAME)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USERNAME)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 252:
                    {
                        // USERNAME at 251 and USERNAME_BRACKETED at 252 each compare only within
                        // their own case. Two USERNAME_BRACKETED tokens are equal only when their
                        // item strings match exactly, including every character stored around the
                        // name.
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.USERNAME_BRACKETED)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.USERNAME_BRACKETED)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 253:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VALIDMEASURE)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VALIDMEASURE)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 254:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VALUE)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VALUE)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 255:
                    {
                        // VAR and VARP at 255 and 256, like STDEV and STDEVP at 88 and 89 and
                        // COVARIANCE and COVARIANCEN at 131 and 132, are separate cases whose
                        // names differ by one letter. Each of them has its own branch and cast,
                        // and items are compared only within a single case.
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VAR)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VAR)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 256:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VARP)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VARP)obj).item;
                        return string.Equals(items_, items__);
                    }
                case 257:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.VISUALTOTALS)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.VISUALTOTALS)obj).item;
                        return string.Equals(items__, items_);
                    }
                case 258:
                    {
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.WTD)@this).item;
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.WTD)obj).item;
                        return string.Equals(items_, items__);
                    }
                // Tag 259 ends the text-carrying run. The next tags, 260 through 286, appear in
                // the grouped labels near the top and return true by tag alone, which leaves DIGIT
                // at 287 as the only branch after this one.
                case 259:
                    {
                        string items__ = ((Pelvazo.Mdx.Parser.Pars.token.YTD)@this).item;
                        string items_ = ((Pelvazo.Mdx.Parser.Pars.token.YTD)obj).item;
                        return string.Equals(items__, items_);
                    }
                // DIGIT is the only case here whose item is a long rather than a string, so it is
                // compared by value with ==. A long keeps no record of how it was written, so two
                // DIGIT tokens holding 7 return true, while 7 and -7 return false.
                case 287:
                    {
                        // Comparing two longs with == cannot overflow or throw, and a long is
                        // never null. The only failures possible in this branch come from obj: a
                        // null obj fails when item is read, and an obj of another case fails at
                        // the cast.
                        long items_ = ((Pelvazo.Mdx.Parser.Pars.token.DIGIT)@this).item;
                        long items__ = ((Pelvazo.Mdx.Parser.Pars.token.DIGIT)obj).item;
                        // This is exact integer equality: long.MaxValue equals only long.MaxValue.
                        // Unlike NUMBER at tag 2, no difference in written form can make two equal
                        // values compare unequal.
                        return items_ == items__;
                    }
            }
        }
    }
}
