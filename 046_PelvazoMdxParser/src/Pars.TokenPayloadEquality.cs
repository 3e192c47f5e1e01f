/*
 * Decides whether two lexer tokens hold equal payloads. It switches on the first token's tag,
 * casts both tokens to that case and compares their item values. Every string-carrying case uses
 * the static string.Equals, so the test is ordinal and case-sensitive, two null items count as
 * equal, and one null item counts as unequal. DIGIT is the one case that compares its items with
 * == instead. Tags with no label fall out of the switch and count as equal, so the method answers
 * only the payload question and relies on its caller to have matched the two tags first.
 */
using System;
using Microsoft.FSharp.Core;
using LanguagePrimitives = Microsoft.FSharp.Core.LanguagePrimitives;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal static bool czx(token @this, token that, Unit unitVar)
    {
      // A payload-carrying tag that has no label in this switch falls through to the final return
      // and makes any two such tokens equal whatever their text. For example, two tokens of such a
      // tag holding "A" and "B" would be reported equal. Any new tag that carries an item
      // therefore needs its own label here.
      switch (@this.Tag)
      {
        // EXPLANATION tokens compare by their item text. Items "x" and "x" give true, while "x"
        // and "x " give false, because no trimming happens and a trailing space is part of the
        // compared text.
        case token.Tags.EXPLANATION:
          // The static string.Equals is used rather than calling Equals on the item, so a null
          // item on either side does not throw. Null against null gives true, and null against any
          // string gives false.
          return string.Equals(((token.EXPLANATION)@this).item, ((token.EXPLANATION)that).item);
        // SEPERATEDSTRING is spelled as the tag constant stands. Its branch looks only at the two
        // SEPERATEDSTRING items and never at a STRING token's text, even when both hold the same
        // characters.
        case token.Tags.SEPERATEDSTRING:
          return string.Equals(((token.SEPERATEDSTRING)@this).item, ((token.SEPERATEDSTRING)that).item);
        // NUMBER payloads are compared as text, not as numeric values. "1.0" and "1" differ, as do
        // "007" and "7", while "10" and "10" match; no parsing takes place in this branch.
        case token.Tags.NUMBER:
          return string.Equals(((token.NUMBER)@this).item, ((token.NUMBER)that).item);
        // STRING, and the quoted, bracketed and constant kinds that follow, each compare only
        // their own item. Any delimiter characters held inside an item take part in the
        // comparison, so items "[Sales]" and "Sales" are unequal.
        case token.Tags.STRING:
          return string.Equals(((token.STRING)@this).item, ((token.STRING)that).item);
        // The ordinal comparison keeps casing significant inside the text: items "Sales" and
        // "SALES" give false even though both tokens are BRACKETEDSTRING.
        case token.Tags.BRACKETEDSTRING:
          return string.Equals(((token.BRACKETEDSTRING)@this).item, ((token.BRACKETEDSTRING)that).item);
        // Under the same-tag precondition, a STRINGCONSTANT token and a STRING token holding
        // identical text never reach one call together, so this branch only ever sees two
        // STRINGCONSTANT items.
        case token.Tags.STRINGCONSTANT:
          return string.Equals(((token.STRINGCONSTANT)@this).item, ((token.STRINGCONSTANT)that).item);
        // These tokens carry an item and are compared on it, unlike tags without a label, which
        // are treated as equal by tag alone at the final return.
        case token.Tags.SINGLEQUOTE:
          return string.Equals(((token.SINGLEQUOTE)@this).item, ((token.SINGLEQUOTE)that).item);
        // DOUBLEQUOTE has a label separate from SINGLEQUOTE, so the two quote kinds are never
        // compared against each other even if their items hold the same characters.
        case token.Tags.DOUBLEQUOTE:
          return string.Equals(((token.DOUBLEQUOTE)@this).item, ((token.DOUBLEQUOTE)that).item);
        // Ordinal comparison works on UTF-16 code units. Two items that look alike but use
        // different characters, such as a plain asterisk and a full-width asterisk, compare
        // unequal.
        case token.Tags.ASTERISK:
          return string.Equals(((token.ASTERISK)@this).item, ((token.ASTERISK)that).item);
        // The comparison uses no culture rules. The result for a NONALPHA pair does not change
        // with the current thread culture, and the same holds for every other string branch.
        case token.Tags.NONALPHA:
          return string.Equals(((token.NONALPHA)@this).item, ((token.NONALPHA)that).item);
        // From ACTION on, the labels carry keyword-like tag names, and each still compares its
        // item text. The same word in different casing, "Action" against "ACTION", yields false
        // even though the tags match.
        case token.Tags.ACTION:
          return string.Equals(((token.ACTION)@this).item, ((token.ACTION)that).item);
        case token.Tags.ALTER:
          return string.Equals(((token.ALTER)@this).item, ((token.ALTER)that).item);
        case token.Tags.APPLICATION:
          return string.Equals(((token.APPLICATION)@this).item, ((token.APPLICATION)that).item);
        // Aggregate-named tags such as AVG are compared as plain text like the rest. The item
        // "Avg" against "AVG" gives false, and identical items give true.
        case token.Tags.AVG:
          return string.Equals(((token.AVG)@this).item, ((token.AVG)that).item);
        case token.Tags.BATCH:
          return string.Equals(((token.BATCH)@this).item, ((token.BATCH)that).item);
        case token.Tags.CALCULATED:
          return string.Equals(((token.CALCULATED)@this).item, ((token.CALCULATED)that).item);
        // CASE, and the WHEN, THEN and ELSE labels below, follow the same rule. No branch folds
        // case or trims whitespace before comparing.
        case token.Tags.CASE:
          return string.Equals(((token.CASE)@this).item, ((token.CASE)that).item);
        case token.Tags.CELLS:
          return string.Equals(((token.CELLS)@this).item, ((token.CELLS)that).item);
        case token.Tags.COMMANDLINE:
          return string.Equals(((token.COMMANDLINE)@this).item, ((token.COMMANDLINE)that).item);
        // Underscores in a tag name belong only to the tag constant and its nested case type. They
        // play no part in the result, which depends on the item alone.
        case token.Tags.COMMON_GRAIN_MEMBERS:
          return string.Equals(((token.COMMON_GRAIN_MEMBERS)@this).item, ((token.COMMON_GRAIN_MEMBERS)that).item);
        case token.Tags.CONSTRAINED:
          return string.Equals(((token.CONSTRAINED)@this).item, ((token.CONSTRAINED)that).item);
        case token.Tags.CURRENTORDINAL:
          return string.Equals(((token.CURRENTORDINAL)@this).item, ((token.CURRENTORDINAL)that).item);
        case token.Tags.CUSTOM:
          return string.Equals(((token.CUSTOM)@this).item, ((token.CUSTOM)that).item);
        case token.Tags.DATAMEMBER:
          return string.Equals(((token.DATAMEMBER)@this).item, ((token.DATAMEMBER)that).item);
        case token.Tags.DATASET:
          return string.Equals(((token.DATASET)@this).item, ((token.DATASET)that).item);
        // DIMENSIONS_COUNT and the later DIMENSIONS are separate labels. A DIMENSIONS_COUNT
        // token's item is only ever compared with another DIMENSIONS_COUNT token's item.
        case token.Tags.DIMENSIONS_COUNT:
          return string.Equals(((token.DIMENSIONS_COUNT)@this).item, ((token.DIMENSIONS_COUNT)that).item);
        case token.Tags.DRILLTHROUGH:
          return string.Equals(((token.DRILLTHROUGH)@this).item, ((token.DRILLTHROUGH)that).item);
        case token.Tags.ELSE:
          return string.Equals(((token.ELSE)@this).item, ((token.ELSE)that).item);
        case token.Tags.ENDIF:
          return string.Equals(((token.ENDIF)@this).item, ((token.ENDIF)that).item);
        case token.Tags.ENDSCOPE:
          return string.Equals(((token.ENDSCOPE)@this).item, ((token.ENDSCOPE)that).item);
        case token.Tags.EXCEL:
          return string.Equals(((token.EXCEL)@this).item, ((token.EXCEL)that).item);
        case token.Tags.EXISTING:
          return string.Equals(((token.EXISTING)@this).item, ((token.EXISTING)that).item);
        case token.Tags.EXISTS:
          return string.Equals(((token.EXISTS)@this).item, ((token.EXISTS)that).item);
        case token.Tags.FORMAT:
          return string.Equals(((token.FORMAT)@this).item, ((token.FORMAT)that).item);
        case token.Tags.FORMATTED_VALUE:
          return string.Equals(((token.FORMATTED_VALUE)@this).item, ((token.FORMATTED_VALUE)that).item);
        case token.Tags.FUNCTION:
          return string.Equals(((token.FUNCTION)@this).item, ((token.FUNCTION)that).item);
        case token.Tags.HTML:
          return string.Equals(((token.HTML)@this).item, ((token.HTML)that).item);
        // IF here and IIF further down are different tags with different labels, so an IF token is
        // never matched against an IIF token by this switch.
        case token.Tags.IF:
          return string.Equals(((token.IF)@this).item, ((token.IF)that).item);
        case token.Tags.INTERACTIVE:
          return string.Equals(((token.INTERACTIVE)@this).item, ((token.INTERACTIVE)that).item);
        case token.Tags.KPI:
          return string.Equals(((token.KPI)@this).item, ((token.KPI)that).item);
        case token.Tags.KPICURRENTTIMEMEMBER:
          return string.Equals(((token.KPICURRENTTIMEMEMBER)@this).item, ((token.KPICURRENTTIMEMEMBER)that).item);
        case token.Tags.KPIGOAL:
          return string.Equals(((token.KPIGOAL)@this).item, ((token.KPIGOAL)that).item);
        case token.Tags.KPISTATUS:
          return string.Equals(((token.KPISTATUS)@this).item, ((token.KPISTATUS)that).item);
        // The KPI-prefixed tags from KPI to KPIVALUE each have their own label and case type.
        // Sharing a prefix in the tag name does not make them comparable with one another.
        case token.Tags.KPITREND:
          return string.Equals(((token.KPITREND)@this).item, ((token.KPITREND)that).item);
        case token.Tags.KPIWEIGHT:
          return string.Equals(((token.KPIWEIGHT)@this).item, ((token.KPIWEIGHT)that).item);
        case token.Tags.KPIVALUE:
          return string.Equals(((token.KPIVALUE)@this).item, ((token.KPIVALUE)that).item);
        case token.Tags.LANGUAGE:
          return string.Equals(((token.LANGUAGE)@this).item, ((token.LANGUAGE)that).item);
        // MAXROWS compares its item as a string like the other keyword-named tags. No count is
        // read from it, so "10" against "010" gives false.
        case token.Tags.MAXROWS:
          return string.Equals(((token.MAXROWS)@this).item, ((token.MAXROWS)that).item);
        case token.Tags.MEASUREGROUPMEASURES:
          return string.Equals(((token.MEASUREGROUPMEASURES)@this).item, ((token.MEASUREGROUPMEASURES)that).item);
        case token.Tags.MEMBERVALUE:
          return string.Equals(((token.MEMBERVALUE)@this).item, ((token.MEMBERVALUE)that).item);
        case token.Tags.MOVE:
          return string.Equals(((token.MOVE)@this).item, ((token.MOVE)that).item);
        case token.Tags.ON_OPEN:
          return string.Equals(((token.ON_OPEN)@this).item, ((token.ON_OPEN)that).item);
        case token.Tags.NONEMPTY:
          return string.Equals(((token.NONEMPTY)@this).item, ((token.NONEMPTY)that).item);
        case token.Tags.ORDER:
          return string.Equals(((token.ORDER)@this).item, ((token.ORDER)that).item);
        case token.Tags.ORDINAL:
          return string.Equals(((token.ORDINAL)@this).item, ((token.ORDINAL)that).item);
        case token.Tags.PROPERTY:
          return string.Equals(((token.PROPERTY)@this).item, ((token.PROPERTY)that).item);
        case token.Tags.PROPRIETARY:
          return string.Equals(((token.PROPRIETARY)@this).item, ((token.PROPRIETARY)that).item);
        case token.Tags.REFRESH:
          return string.Equals(((token.REFRESH)@this).item, ((token.REFRESH)that).item);
        case token.Tags.RETURN:
          return string.Equals(((token.RETURN)@this).item, ((token.RETURN)that).item);
        case token.Tags.ROLLUP:
          return string.Equals(((token.ROLLUP)@this).item, ((token.ROLLUP)that).item);
        case token.Tags.ROWSET:
          return string.Equals(((token.ROWSET)@this).item, ((token.ROWSET)that).item);
        // For two SELECT tokens holding "SELECT" and "SELECT", the switch jumps here and returns
        // true. Holding "SELECT" and "select", it returns false.
        case token.Tags.SELECT:
          return string.Equals(((token.SELECT)@this).item, ((token.SELECT)that).item);
        case token.Tags.SIBLINGS:
          return string.Equals(((token.SIBLINGS)@this).item, ((token.SIBLINGS)that).item);
        case token.Tags.SKIPPED_LEVELS:
          return string.Equals(((token.SKIPPED_LEVELS)@this).item, ((token.SKIPPED_LEVELS)that).item);
        case token.Tags.STATEMENT:
          return string.Equals(((token.STATEMENT)@this).item, ((token.STATEMENT)that).item);
        // STDEV and STDEVP differ by one letter in the tag name yet have separate labels. Two
        // STDEV tokens holding "StDev" and "STDEV" compare unequal.
        case token.Tags.STDEV:
          return string.Equals(((token.STDEV)@this).item, ((token.STDEV)that).item);
        case token.Tags.STDEVP:
          return string.Equals(((token.STDEVP)@this).item, ((token.STDEVP)that).item);
        case token.Tags.SUBCUBE:
          return string.Equals(((token.SUBCUBE)@this).item, ((token.SUBCUBE)that).item);
        case token.Tags.THEN:
          return string.Equals(((token.THEN)@this).item, ((token.THEN)that).item);
        case token.Tags.TYPE:
          return string.Equals(((token.TYPE)@this).item, ((token.TYPE)that).item);
        case token.Tags.TYPED:
          return string.Equals(((token.TYPED)@this).item, ((token.TYPED)that).item);
        case token.Tags.UNARYOPERATOR:
          return string.Equals(((token.UNARYOPERATOR)@this).item, ((token.UNARYOPERATOR)that).item);
        case token.Tags.UNDER:
          return string.Equals(((token.UNDER)@this).item, ((token.UNDER)that).item);
        case token.Tags.UNKNOWNMEMBER:
          return string.Equals(((token.UNKNOWNMEMBER)@this).item, ((token.UNKNOWNMEMBER)that).item);
        case token.Tags.UNORDER:
          return string.Equals(((token.UNORDER)@this).item, ((token.UNORDER)that).item);
        case token.Tags.UPDATEABLE:
          return string.Equals(((token.UPDATEABLE)@this).item, ((token.UPDATEABLE)that).item);
        case token.Tags.URL:
          return string.Equals(((token.URL)@this).item, ((token.URL)that).item);
        case token.Tags.USE_EQUAL_INCREMENT:
          return string.Equals(((token.USE_EQUAL_INCREMENT)@this).item, ((token.USE_EQUAL_INCREMENT)that).item);
        case token.Tags.VBA:
          return string.Equals(((token.VBA)@this).item, ((token.VBA)that).item);
        case token.Tags.WHEN:
          return string.Equals(((token.WHEN)@this).item, ((token.WHEN)that).item);
        case token.Tags.WITH_DESCENDANTS:
          return string.Equals(((token.WITH_DESCENDANTS)@this).item, ((token.WITH_DESCENDANTS)that).item);
        // The order of case labels has no effect on the result. C# requires each label to be
        // distinct, and control jumps straight to the matching one, so labels out of alphabetical
        // order, like this one, behave the same.
        case token.Tags.SCOPE_ISOLATION:
          return string.Equals(((token.SCOPE_ISOLATION)@this).item, ((token.SCOPE_ISOLATION)that).item);
        // A second run of keyword-named tags starts here, and each follows the same
        // cast-and-compare pattern. A new label can go anywhere in the switch as long as it is not
        // already present, because the compiler rejects a duplicate label.
        case token.Tags.ABSOLUTE:
          return string.Equals(((token.ABSOLUTE)@this).item, ((token.ABSOLUTE)that).item);
        case token.Tags.ADDCALCULATEDMEMBERS:
          return string.Equals(((token.ADDCALCULATEDMEMBERS)@this).item, ((token.ADDCALCULATEDMEMBERS)that).item);
        case token.Tags.AGGREGATE:
          return string.Equals(((token.AGGREGATE)@this).item, ((token.AGGREGATE)that).item);
        case token.Tags.ALL:
          return string.Equals(((token.ALL)@this).item, ((token.ALL)that).item);
        case token.Tags.ALLMEMBERS:
          return string.Equals(((token.ALLMEMBERS)@this).item, ((token.ALLMEMBERS)that).item);
        case token.Tags.ANCESTOR:
          return string.Equals(((token.ANCESTOR)@this).item, ((token.ANCESTOR)that).item);
        case token.Tags.ANCESTORS:
          return string.Equals(((token.ANCESTORS)@this).item, ((token.ANCESTORS)that).item);
        case token.Tags.ASC:
          return string.Equals(((token.ASC)@this).item, ((token.ASC)that).item);
        case token.Tags.ASCENDANTS:
          return string.Equals(((token.ASCENDANTS)@this).item, ((token.ASCENDANTS)that).item);
        case token.Tags.AXIS:
          return string.Equals(((token.AXIS)@this).item, ((token.AXIS)that).item);
        case token.Tags.BASC:
          return string.Equals(((token.BASC)@this).item, ((token.BASC)that).item);
        // BASC and BDESC, like ASC and DESC, are tags in their own right. A BDESC pair compares
        // only BDESC items, so "BDesc" against "BDESC" gives false.
        case token.Tags.BDESC:
          return string.Equals(((token.BDESC)@this).item, ((token.BDESC)that).item);
        case token.Tags.BOTTOMCOUNT:
          return string.Equals(((token.BOTTOMCOUNT)@this).item, ((token.BOTTOMCOUNT)that).item);
        case token.Tags.BOTTOMPERCENT:
          return string.Equals(((token.BOTTOMPERCENT)@this).item, ((token.BOTTOMPERCENT)that).item);
        case token.Tags.BOTTOMSUM:
          return string.Equals(((token.BOTTOMSUM)@this).item, ((token.BOTTOMSUM)that).item);
        case token.Tags.CALCULATE:
          return string.Equals(((token.CALCULATE)@this).item, ((token.CALCULATE)that).item);
        case token.Tags.CALCULATIONCURRENTPASS:
          return string.Equals(((token.CALCULATIONCURRENTPASS)@this).item, ((token.CALCULATIONCURRENTPASS)that).item);
        case token.Tags.CALCULATIONPASSVALUE:
          return string.Equals(((token.CALCULATIONPASSVALUE)@this).item, ((token.CALCULATIONPASSVALUE)that).item);
        case token.Tags.CHAPTERS:
          return string.Equals(((token.CHAPTERS)@this).item, ((token.CHAPTERS)that).item);
        case token.Tags.CHILDREN:
          return string.Equals(((token.CHILDREN)@this).item, ((token.CHILDREN)that).item);
        case token.Tags.CLOSINGPERIOD:
          return string.Equals(((token.CLOSINGPERIOD)@this).item, ((token.CLOSINGPERIOD)that).item);
        case token.Tags.COALESCEEMPTY:
          return string.Equals(((token.COALESCEEMPTY)@this).item, ((token.COALESCEEMPTY)that).item);
        case token.Tags.COLUMNS:
          return string.Equals(((token.COLUMNS)@this).item, ((token.COLUMNS)that).item);
        case token.Tags.CORRELATION:
          return string.Equals(((token.CORRELATION)@this).item, ((token.CORRELATION)that).item);
        // The cast to the case type is needed here as in every branch, because this code reads
        // item only through the case type, never through the token value itself.
        case token.Tags.COUNT:
          return string.Equals(((token.COUNT)@this).item, ((token.COUNT)that).item);
        case token.Tags.COUSIN:
          return string.Equals(((token.COUSIN)@this).item, ((token.COUSIN)that).item);
        case token.Tags.COVARIANCE:
          return string.Equals(((token.COVARIANCE)@this).item, ((token.COVARIANCE)that).item);
        case token.Tags.COVARIANCEN:
          return string.Equals(((token.COVARIANCEN)@this).item, ((token.COVARIANCEN)that).item);
        case token.Tags.CROSSJOIN:
          return string.Equals(((token.CROSSJOIN)@this).item, ((token.CROSSJOIN)that).item);
        case token.Tags.CUBE:
          return string.Equals(((token.CUBE)@this).item, ((token.CUBE)that).item);
        case token.Tags.CURRENT:
          return string.Equals(((token.CURRENT)@this).item, ((token.CURRENT)that).item);
        case token.Tags.CURRENTCUBE:
          return string.Equals(((token.CURRENTCUBE)@this).item, ((token.CURRENTCUBE)that).item);
        case token.Tags.CURRENTCUBEMEMBER:
          return string.Equals(((token.CURRENTCUBEMEMBER)@this).item, ((token.CURRENTCUBEMEMBER)that).item);
        case token.Tags.CURRENTMEMBER:
          return string.Equals(((token.CURRENTMEMBER)@this).item, ((token.CURRENTMEMBER)that).item);
        // DEFAULT_MEMBER here and DEFAULTMEMBER on the next label are two different tags. Tokens
        // of one never meet tokens of the other in a single call, so their items are never
        // compared across them.
        case token.Tags.DEFAULT_MEMBER:
          return string.Equals(((token.DEFAULT_MEMBER)@this).item, ((token.DEFAULT_MEMBER)that).item);
        case token.Tags.DEFAULTMEMBER:
          return string.Equals(((token.DEFAULTMEMBER)@this).item, ((token.DEFAULTMEMBER)that).item);
        case token.Tags.DESC:
          return string.Equals(((token.DESC)@this).item, ((token.DESC)that).item);
        case token.Tags.DESCENDANTS:
          return string.Equals(((token.DESCENDANTS)@this).item, ((token.DESCENDANTS)that).item);
        case token.Tags.DESCRIPTION:
          return string.Equals(((token.DESCRIPTION)@this).item, ((token.DESCRIPTION)that).item);
        case token.Tags.DIMENSION:
          return string.Equals(((token.DIMENSION)@this).item, ((token.DIMENSION)that).item);
        case token.Tags.DIMENSIONS:
          return string.Equals(((token.DIMENSIONS)@this).item, ((token.DIMENSIONS)that).item);
        case token.Tags.DISTINCT:
          return string.Equals(((token.DISTINCT)@this).item, ((token.DISTINCT)that).item);
        case token.Tags.DISTINCTCOUNT:
          return string.Equals(((token.DISTINCTCOUNT)@this).item, ((token.DISTINCTCOUNT)that).item);
        // The DRILLDOWN and DRILLUP family below each have their own label. A DRILLDOWNLEVEL
        // token's item is compared only with another DRILLDOWNLEVEL token's item, never with a
        // DRILLDOWNLEVELTOP or DRILLDOWNLEVELBOTTOM item.
        case token.Tags.DRILLDOWNLEVEL:
          return string.Equals(((token.DRILLDOWNLEVEL)@this).item, ((token.DRILLDOWNLEVEL)that).item);
        case token.Tags.DRILLDOWNLEVELBOTTOM:
          return string.Equals(((token.DRILLDOWNLEVELBOTTOM)@this).item, ((token.DRILLDOWNLEVELBOTTOM)that).item);
        case token.Tags.DYNAMIC:
          return string.Equals(((token.DYNAMIC)@this).item, ((token.DYNAMIC)that).item);
        case token.Tags.DRILLDOWNLEVELTOP:
          return string.Equals(((token.DRILLDOWNLEVELTOP)@this).item, ((token.DRILLDOWNLEVELTOP)that).item);
        case token.Tags.DRILLDOWNMEMBER:
          return string.Equals(((token.DRILLDOWNMEMBER)@this).item, ((token.DRILLDOWNMEMBER)that).item);
        case token.Tags.DRILLDOWNMEMBERBOTTOM:
          return string.Equals(((token.DRILLDOWNMEMBERBOTTOM)@this).item, ((token.DRILLDOWNMEMBERBOTTOM)that).item);
        case token.Tags.DRILLDOWNMEMBERTOP:
          return string.Equals(((token.DRILLDOWNMEMBERTOP)@this).item, ((token.DRILLDOWNMEMBERTOP)that).item);
        case token.Tags.DRILLUPLEVEL:
          return string.Equals(((token.DRILLUPLEVEL)@this).item, ((token.DRILLUPLEVEL)that).item);
        case token.Tags.DRILLUPMEMBER:
          return string.Equals(((token.DRILLUPMEMBER)@this).item, ((token.DRILLUPMEMBER)that).item);
        // END, ENDIF and ENDSCOPE are three separate labels. The tag alone picks among them, so an
        // END token's item is never compared with an ENDIF token's item.
        case token.Tags.END:
          return string.Equals(((token.END)@this).item, ((token.END)that).item);
        case token.Tags.EXCEPT:
          return string.Equals(((token.EXCEPT)@this).item, ((token.EXCEPT)that).item);
        case token.Tags.EXCLUDEEMPTY:
          return string.Equals(((token.EXCLUDEEMPTY)@this).item, ((token.EXCLUDEEMPTY)that).item);
        case token.Tags.EXTRACT:
          return string.Equals(((token.EXTRACT)@this).item, ((token.EXTRACT)that).item);
        // FALSE tokens compare by item text, not by a boolean value, so items "False" and "FALSE"
        // give false.
        case token.Tags.FALSE:
          return string.Equals(((token.FALSE)@this).item, ((token.FALSE)that).item);
        case token.Tags.FILTER:
          return string.Equals(((token.FILTER)@this).item, ((token.FILTER)that).item);
        case token.Tags.FIRSTCHILD:
          return string.Equals(((token.FIRSTCHILD)@this).item, ((token.FIRSTCHILD)that).item);
        case token.Tags.FIRSTSIBLING:
          return string.Equals(((token.FIRSTSIBLING)@this).item, ((token.FIRSTSIBLING)that).item);
        case token.Tags.FREEZE:
          return string.Equals(((token.FREEZE)@this).item, ((token.FREEZE)that).item);
        case token.Tags.GENERATE:
          return string.Equals(((token.GENERATE)@this).item, ((token.GENERATE)that).item);
        case token.Tags.GROUPING:
          return string.Equals(((token.GROUPING)@this).item, ((token.GROUPING)that).item);
        case token.Tags.HEAD:
          return string.Equals(((token.HEAD)@this).item, ((token.HEAD)that).item);
        case token.Tags.HIDDEN:
          return string.Equals(((token.HIDDEN)@this).item, ((token.HIDDEN)that).item);
        case token.Tags.HIERARCHIZE:
          return string.Equals(((token.HIERARCHIZE)@this).item, ((token.HIERARCHIZE)that).item);
        case token.Tags.HIERARCHY:
          return string.Equals(((token.HIERARCHY)@this).item, ((token.HIERARCHY)that).item);
        case token.Tags.IIF:
          return string.Equals(((token.IIF)@this).item, ((token.IIF)that).item);
        case token.Tags.INCLUDEEMPTY:
          return string.Equals(((token.INCLUDEEMPTY)@this).item, ((token.INCLUDEEMPTY)that).item);
        case token.Tags.INTERSECT:
          return string.Equals(((token.INTERSECT)@this).item, ((token.INTERSECT)that).item);
        case token.Tags.ISANCESTOR:
          return string.Equals(((token.ISANCESTOR)@this).item, ((token.ISANCESTOR)that).item);
        case token.Tags.ISEMPTY:
          return string.Equals(((token.ISEMPTY)@this).item, ((token.ISEMPTY)that).item);
        case token.Tags.ISGENERATION:
          return string.Equals(((token.ISGENERATION)@this).item, ((token.ISGENERATION)that).item);
        case token.Tags.ISLEAF:
          return string.Equals(((token.ISLEAF)@this).item, ((token.ISLEAF)that).item);
        case token.Tags.ISSIBLING:
          return string.Equals(((token.ISSIBLING)@this).item, ((token.ISSIBLING)that).item);
        // The ITEM case type carries the same item field as every other case. Here it reads that
        // payload field, which has no connection to the tag's name.
        case token.Tags.ITEM:
          return string.Equals(((token.ITEM)@this).item, ((token.ITEM)that).item);
        case token.Tags.LAG:
          return string.Equals(((token.LAG)@this).item, ((token.LAG)that).item);
        case token.Tags.LASTCHILD:
          return string.Equals(((token.LASTCHILD)@this).item, ((token.LASTCHILD)that).item);
        case token.Tags.LASTPERIODS:
          return string.Equals(((token.LASTPERIODS)@this).item, ((token.LASTPERIODS)that).item);
        case token.Tags.LASTSIBLING:
          return string.Equals(((token.LASTSIBLING)@this).item, ((token.LASTSIBLING)that).item);
        case token.Tags.LEAD:
          return string.Equals(((token.LEAD)@this).item, ((token.LEAD)that).item);
        case token.Tags.LEAVES:
          return string.Equals(((token.LEAVES)@this).item, ((token.LEAVES)that).item);
        // LEVEL and LEVELS differ only by a trailing letter but are distinct tags. Tokens of the
        // two never share a call, so no branch has to tell their texts apart.
        case token.Tags.LEVEL:
          return string.Equals(((token.LEVEL)@this).item, ((token.LEVEL)that).item);
        case token.Tags.LEVELS:
          return string.Equals(((token.LEVELS)@this).item, ((token.LEVELS)that).item);
        case token.Tags.LINKMEMBER:
          return string.Equals(((token.LINKMEMBER)@this).item, ((token.LINKMEMBER)that).item);
        case token.Tags.LINREGINTERCEPT:
          return string.Equals(((token.LINREGINTERCEPT)@this).item, ((token.LINREGINTERCEPT)that).item);
        case token.Tags.LINREGPOINT:
          return string.Equals(((token.LINREGPOINT)@this).item, ((token.LINREGPOINT)that).item);
        case token.Tags.LINREGR2:
          return string.Equals(((token.LINREGR2)@this).item, ((token.LINREGR2)that).item);
        case token.Tags.LINREGSLOPE:
          return string.Equals(((token.LINREGSLOPE)@this).item, ((token.LINREGSLOPE)that).item);
        case token.Tags.LINREGVARIANCE:
          return string.Equals(((token.LINREGVARIANCE)@this).item, ((token.LINREGVARIANCE)that).item);
        case token.Tags.LOOKUPCUBE:
          return string.Equals(((token.LOOKUPCUBE)@this).item, ((token.LOOKUPCUBE)that).item);
        case token.Tags.MAX:
          return string.Equals(((token.MAX)@this).item, ((token.MAX)that).item);
        case token.Tags.MEDIAN:
          return string.Equals(((token.MEDIAN)@this).item, ((token.MEDIAN)that).item);
        case token.Tags.MEMBER:
          return string.Equals(((token.MEMBER)@this).item, ((token.MEMBER)that).item);
        case token.Tags.MEMBERS:
          return string.Equals(((token.MEMBERS)@this).item, ((token.MEMBERS)that).item);
        case token.Tags.MEMBERTOSTR:
          return string.Equals(((token.MEMBERTOSTR)@this).item, ((token.MEMBERTOSTR)that).item);
        case token.Tags.MIN:
          return string.Equals(((token.MIN)@this).item, ((token.MIN)that).item);
        case token.Tags.MTD:
          return string.Equals(((token.MTD)@this).item, ((token.MTD)that).item);
        case token.Tags.NAME:
          return string.Equals(((token.NAME)@this).item, ((token.NAME)that).item);
        case token.Tags.NAMETOSET:
          return string.Equals(((token.NAMETOSET)@this).item, ((token.NAMETOSET)that).item);
        case token.Tags.NEXTMEMBER:
          return string.Equals(((token.NEXTMEMBER)@this).item, ((token.NEXTMEMBER)that).item);
        case token.Tags.NO_ALLOCATION:
          return string.Equals(((token.NO_ALLOCATION)@this).item, ((token.NO_ALLOCATION)that).item);
        case token.Tags.NO_PROPERTIES:
          return string.Equals(((token.NO_PROPERTIES)@this).item, ((token.NO_PROPERTIES)that).item);
        // NONEMPTYCROSSJOIN is a label apart from NONEMPTY and CROSSJOIN. Its item is compared
        // whole, with no splitting into parts.
        case token.Tags.NONEMPTYCROSSJOIN:
          return string.Equals(((token.NONEMPTYCROSSJOIN)@this).item, ((token.NONEMPTYCROSSJOIN)that).item);
        case token.Tags.NOT_RELATED_TO_FACTS:
          return string.Equals(((token.NOT_RELATED_TO_FACTS)@this).item, ((token.NOT_RELATED_TO_FACTS)that).item);
        case token.Tags.OPENINGPERIOD:
          return string.Equals(((token.OPENINGPERIOD)@this).item, ((token.OPENINGPERIOD)that).item);
        case token.Tags.PAGES:
          return string.Equals(((token.PAGES)@this).item, ((token.PAGES)that).item);
        case token.Tags.PARALLELPERIOD:
          return string.Equals(((token.PARALLELPERIOD)@this).item, ((token.PARALLELPERIOD)that).item);
        case token.Tags.PARENT:
          return string.Equals(((token.PARENT)@this).item, ((token.PARENT)that).item);
        case token.Tags.PERIODSTODATE:
          return string.Equals(((token.PERIODSTODATE)@this).item, ((token.PERIODSTODATE)that).item);
        case token.Tags.POST:
          return string.Equals(((token.POST)@this).item, ((token.POST)that).item);
        case token.Tags.PREDICT:
          return string.Equals(((token.PREDICT)@this).item, ((token.PREDICT)that).item);
        case token.Tags.PREVMEMBER:
          return string.Equals(((token.PREVMEMBER)@this).item, ((token.PREVMEMBER)that).item);
        case token.Tags.PROPERTIES:
          return string.Equals(((token.PROPERTIES)@this).item, ((token.PROPERTIES)that).item);
        case token.Tags.QTD:
          return string.Equals(((token.QTD)@this).item, ((token.QTD)that).item);
        case token.Tags.RANK:
          return string.Equals(((token.RANK)@this).item, ((token.RANK)that).item);
        case token.Tags.RECURSIVE:
          return string.Equals(((token.RECURSIVE)@this).item, ((token.RECURSIVE)that).item);
        case token.Tags.RELATIVE:
          return string.Equals(((token.RELATIVE)@this).item, ((token.RELATIVE)that).item);
        case token.Tags.ROLLUPCHILDREN:
          return string.Equals(((token.ROLLUPCHILDREN)@this).item, ((token.ROLLUPCHILDREN)that).item);
        case token.Tags.ROOT:
          return string.Equals(((token.ROOT)@this).item, ((token.ROOT)that).item);
        case token.Tags.ROWS:
          return string.Equals(((token.ROWS)@this).item, ((token.ROWS)that).item);
        case token.Tags.SECTIONS:
          return string.Equals(((token.SECTIONS)@this).item, ((token.SECTIONS)that).item);
        case token.Tags.SESSION:
          return string.Equals(((token.SESSION)@this).item, ((token.SESSION)that).item);
        case token.Tags.SET:
          return string.Equals(((token.SET)@this).item, ((token.SET)that).item);
        case token.Tags.SETTOARRAY:
          return string.Equals(((token.SETTOARRAY)@this).item, ((token.SETTOARRAY)that).item);
        case token.Tags.SETTOSTR:
          return string.Equals(((token.SETTOSTR)@this).item, ((token.SETTOSTR)that).item);
        case token.Tags.STRIPCALCULATEDMEMBERS:
          return string.Equals(((token.STRIPCALCULATEDMEMBERS)@this).item, ((token.STRIPCALCULATEDMEMBERS)that).item);
        case token.Tags.STRTOMEMBER:
          return string.Equals(((token.STRTOMEMBER)@this).item, ((token.STRTOMEMBER)that).item);
        // STRTOSET and its neighbours compare their item text exactly. An item with an extra
        // space, "StrToSet " against "StrToSet", gives false.
        case token.Tags.STRTOSET:
          return string.Equals(((token.STRTOSET)@this).item, ((token.STRTOSET)that).item);
        case token.Tags.STRTOTUPLE:
          return string.Equals(((token.STRTOTUPLE)@this).item, ((token.STRTOTUPLE)that).item);
        case token.Tags.STRTOVALUE:
          return string.Equals(((token.STRTOVALUE)@this).item, ((token.STRTOVALUE)that).item);
        case token.Tags.SUBSET:
          return string.Equals(((token.SUBSET)@this).item, ((token.SUBSET)that).item);
        case token.Tags.SUM:
          return string.Equals(((token.SUM)@this).item, ((token.SUM)that).item);
        case token.Tags.TAIL:
          return string.Equals(((token.TAIL)@this).item, ((token.TAIL)that).item);
        case token.Tags.THIS:
          return string.Equals(((token.THIS)@this).item, ((token.THIS)that).item);
        case token.Tags.TOGGLEDRILLSTATE:
          return string.Equals(((token.TOGGLEDRILLSTATE)@this).item, ((token.TOGGLEDRILLSTATE)that).item);
        case token.Tags.TOPCOUNT:
          return string.Equals(((token.TOPCOUNT)@this).item, ((token.TOPCOUNT)that).item);
        case token.Tags.TOPPERCENT:
          return string.Equals(((token.TOPPERCENT)@this).item, ((token.TOPPERCENT)that).item);
        case token.Tags.TOPSUM:
          return string.Equals(((token.TOPSUM)@this).item, ((token.TOPSUM)that).item);
        // TRUE compares its item as text, just as FALSE does. Items "true" and "True" give false,
        // and identical items give true.
        case token.Tags.TRUE:
          return string.Equals(((token.TRUE)@this).item, ((token.TRUE)that).item);
        case token.Tags.TUPLETOSTR:
          return string.Equals(((token.TUPLETOSTR)@this).item, ((token.TUPLETOSTR)that).item);
        case token.Tags.UNION:
          return string.Equals(((token.UNION)@this).item, ((token.UNION)that).item);
        case token.Tags.UNIQUENAME:
          return string.Equals(((token.UNIQUENAME)@this).item, ((token.UNIQUENAME)that).item);
        case token.Tags.USE_EQUAL_ALLOCATION:
          return string.Equals(((token.USE_EQUAL_ALLOCATION)@this).item, ((token.USE_EQUAL_ALLOCATION)that).item);
        case token.Tags.USE_WEIGHTED_ALLOCATION:
          return string.Equals(((token.USE_WEIGHTED_ALLOCATION)@this).item, ((token.USE_WEIGHTED_ALLOCATION)that).item);
        case token.Tags.USE_WEIGHTED_INCREMENT:
          return string.Equals(((token.USE_WEIGHTED_INCREMENT)@this).item, ((token.USE_WEIGHTED_INCREMENT)that).item);
        // USERNAME and USERNAME_BRACKETED have separate labels. A bracketed form and a plain form
        // of the same text are never compared together by this method.
        case token.Tags.USERNAME:
          return string.Equals(((token.USERNAME)@this).item, ((token.USERNAME)that).item);
        case token.Tags.USERNAME_BRACKETED:
          return string.Equals(((token.USERNAME_BRACKETED)@this).item, ((token.USERNAME_BRACKETED)that).item);
        case token.Tags.VALIDMEASURE:
          return string.Equals(((token.VALIDMEASURE)@this).item, ((token.VALIDMEASURE)that).item);
        case token.Tags.VALUE:
          return string.Equals(((token.VALUE)@this).item, ((token.VALUE)that).item);
        case token.Tags.VAR:
          return string.Equals(((token.VAR)@this).item, ((token.VAR)that).item);
        case token.Tags.VARP:
          return string.Equals(((token.VARP)@this).item, ((token.VARP)that).item);
        case token.Tags.VISUALTOTALS:
          return string.Equals(((token.VISUALTOTALS)@this).item, ((token.VISUALTOTALS)that).item);
        case token.Tags.WTD:
          return string.Equals(((token.WTD)@this).item, ((token.WTD)that).item);
        // YTD is the last string branch. Like WTD, MTD and QTD, it compares item text, so "Ytd"
        // against "YTD" gives false.
        case token.Tags.YTD:
          return string.Equals(((token.YTD)@this).item, ((token.YTD)that).item);
        // DIGIT is the one label that compares its item with == instead of string.Equals. If item
        // is a string, the outcome matches the other branches; otherwise it follows the ==
        // operator of the item's type.
        case token.Tags.DIGIT:
          // Every branch returns directly, so control never falls from one label into another.
          // Only tags with no label at all reach the return true after the switch.
          return ((token.DIGIT)@this).item == ((token.DIGIT)that).item;
      }

      // other lexer/parser tokens
      return true;
    }
  }
}
