/*
 * Computes an int hash code for a parser token by combining the token's case number with the hash
 * of the text that case carries. The single method switches on the tag and downcasts the token to
 * the matching case class to read its payload. Text-carrying cases only record the tag and the
 * text, then fall through to one shared mixing formula after the switch. The case numbered 287
 * carries a number that is mixed in directly and returns early. Tags with no branch return the tag
 * itself. Tokens of the same case with equal text always get the same result within one process.
 */
namespace Pelvazo.Mdx.Parser {
  using Microsoft.FSharp.Core;


  public static partial class Pars {
    /// <summary>
    /// Returns a hash for value. value must not be null, because its Tag is read before anything
    /// else. Its Tag must also agree with its runtime case class, or the downcast in the chosen
    /// branch throws InvalidCastException. The result comes from two inputs: the tag number, stored
    /// in hash, and the payload, either the hash of a string or a number. Anything else the token
    /// holds plays no part.
    /// </summary>
    internal static int czw(Pars.token value, Microsoft.FSharp.Core.Unit unitVar) {
      // Seed for the tag term of the formula. Every text branch overwrites it with its own case
      // number. For tag 0 it stays 0, so (0 << 6) + (0 >> 2) is 0 and the result is just
      // -1640531527 plus the text's hash.
      int hash = 0;
      // Filled by whichever text branch runs. It is still null after the switch only when that
      // case's payload is null. The shared formula maps that to a text hash of 0 rather than
      // calling a method on null.
      string text = null;
      // The tag is compared as an int against case numbers that run 0 to 9, then 33 to 259, then
      // 287. Tags 10 to 32, 260 to 286 and anything above 287 have no branch and reach default.
      switch ((int) value.Tag) {
        // Each text branch follows the same three steps: set hash to its own case number, downcast
        // value to that case class to read item, then break to the shared mixing at the end. If
        // the downcast type and the case number did not match, the cast would throw.
        case 0:
          // With hash 0 the tag term contributes nothing. EXPLANATION tokens are therefore told
          // apart from other cases only by the other cases' nonzero tag terms.
          hash = 0;
          text = ((Pars.token.EXPLANATION) value).item;
          break;
        case 1:
          // Tag term for 1 is (1 << 6) + (1 >> 2) = 64 + 0 = 64. So a SEPERATEDSTRING token hashes
          // to 64 more than an EXPLANATION token with the same text, before any wrap.
          hash = 1;
          text = ((Pars.token.SEPERATEDSTRING) value).item;
          break;
        case 2:
          // Tag term for 2 is 128 + 0 = 128. Because the term grows with every tag, two different
          // cases carrying identical text still get different results.
          hash = 2;
          text = ((Pars.token.NUMBER) value).item;
          break;
        case 3:
          // Tag term for 3 is 192 + 0 = 192. For example, text whose hash is 100 gives -1640531527
          // + 100 + 192 = -1640531235.
          hash = 3;
          text = ((Pars.token.STRING) value).item;
          break;
        case 4:
          // Tag term for 4 is 256 + 1 = 257. This is the first tag where the right shift adds
          // something, since 4 >> 2 is 1.
          hash = 4;
          text = ((Pars.token.BRACKETEDSTRING) value).item;
          break;
        case 5:
          hash = 5;
          text = ((Pars.token.STRINGCONSTANT) value).item;
          break;
        case 6:
          // Tag term for 6 is 384 + 1 = 385.
          hash = 6;
          text = ((Pars.token.SINGLEQUOTE) value).item;
          break;
        case 7:
          hash = 7;
          text = ((Pars.token.DOUBLEQUOTE) value).item;
          break;
        case 8:
          // Tag term for 8 is 512 + 2 = 514.
          hash = 8;
          text = ((Pars.token.ASTERISK) value).item;
          break;
        case 9:
          // Tag term for 9 is 576 + 2 = 578. This is the last branch before the gap in case
          // numbers.
          hash = 9;
          text = ((Pars.token.NONALPHA) value).item;
          break;
        // Case numbers jump from 9 to 33. Tokens with tags 10 to 32 skip the text path and hash to
        // their bare tag in default. For 33 the tag term is 2112 + 8 = 2120.
        case 33:
          hash = 33;
          text = ((Pars.token.ACTION) value).item;
          break;
        case 34:
          hash = 34;
          text = ((Pars.token.ALTER) value).item;
          break;
        case 35:
          hash = 35;
          text = ((Pars.token.APPLICATION) value).item;
          break;
        // Tag term for 36 is 2304 + 9 = 2313. The same pattern continues unchanged through every
        // keyword case up to 259.
        case 36:
          hash = 36;
          text = ((Pars.token.AVG) value).item;
          break;
        case 37:
          hash = 37;
          text = ((Pars.token.BATCH) value).item;
          break;
        case 38:
          hash = 38;
          text = ((Pars.token.CALCULATED) value).item;
          break;
        case 39:
          hash = 39;
          text = ((Pars.token.CASE) value).item;
          break;
        case 40:
          hash = 40;
          text = ((Pars.token.CELLS) value).item;
          break;
        case 41:
          hash = 41;
          text = ((Pars.token.COMMANDLINE) value).item;
          break;
        case 42:
          hash = 42;
          text = ((Pars.token.COMMON_GRAIN_MEMBERS) value).item;
          break;
        case 43:
          hash = 43;
          text = ((Pars.token.CONSTRAINED) value).item;
          break;
        case 44:
          hash = 44;
          text = ((Pars.token.CURRENTORDINAL) value).item;
          break;
        case 45:
          hash = 45;
          text = ((Pars.token.CUSTOM) value).item;
          break;
        case 46:
          hash = 46;
          text = ((Pars.token.DATAMEMBER) value).item;
          break;
        case 47:
          hash = 47;
          text = ((Pars.token.DATASET) value).item;
          break;
        case 48:
          hash = 48;
          text = ((Pars.token.DIMENSIONS_COUNT) value).item;
          break;
        case 49:
          hash = 49;
          text = ((Pars.token.DRILLTHROUGH) value).item;
          break;
        case 50:
          hash = 50;
          text = ((Pars.token.ELSE) value).item;
          break;
        case 51:
          hash = 51;
          text = ((Pars.token.ENDIF) value).item;
          break;
        case 52:
          hash = 52;
          text = ((Pars.token.ENDSCOPE) value).item;
          break;
        case 53:
          hash = 53;
          text = ((Pars.token.EXCEL) value).item;
          break;
        case 54:
          hash = 54;
          text = ((Pars.token.EXISTING) value).item;
          break;
        case 55:
          hash = 55;
          text = ((Pars.token.EXISTS) value).item;
          break;
        case 56:
          hash = 56;
          text = ((Pars.token.FORMAT) value).item;
          break;
        case 57:
          hash = 57;
          text = ((Pars.token.FORMATTED_VALUE) value).item;
          break;
        case 58:
          hash = 58;
          text = ((Pars.token.FUNCTION) value).item;
          break;
        case 59:
          hash = 59;
          text = ((Pars.token.HTML) value).item;
          break;
        case 60:
          hash = 60;
          text = ((Pars.token.IF) value).item;
          break;
        case 61:
          hash = 61;
          text = ((Pars.token.INTERACTIVE) value).item;
          break;
        case 62:
          hash = 62;
          text = ((Pars.token.KPI) value).item;
          break;
        case 63:
          hash = 63;
          text = ((Pars.token.KPICURRENTTIMEMEMBER) value).item;
          break;
        // Tag term for 64 is 4096 + 16 = 4112.
        case 64:
          hash = 64;
          text = ((Pars.token.KPIGOAL) value).item;
          break;
        case 65:
          hash = 65;
          text = ((Pars.token.KPISTATUS) value).item;
          break;
        case 66:
          hash = 66;
          text = ((Pars.token.KPITREND) value).item;
          break;
        case 67:
          hash = 67;
          text = ((Pars.token.KPIWEIGHT) value).item;
          break;
        case 68:
          hash = 68;
          text = ((Pars.token.KPIVALUE) value).item;
          break;
        case 69:
          hash = 69;
          text = ((Pars.token.LANGUAGE) value).item;
          break;
        case 70:
          hash = 70;
          text = ((Pars.token.MAXROWS) value).item;
          break;
        case 71:
          hash = 71;
          text = ((Pars.token.MEASUREGROUPMEASURES) value).item;
          break;
        case 72:
          hash = 72;
          text = ((Pars.token.MEMBERVALUE) value).item;
          break;
        case 73:
          hash = 73;
          text = ((Pars.token.MOVE) value).item;
          break;
        case 74:
          hash = 74;
          text = ((Pars.token.ON_OPEN) value).item;
          break;
        // Tag term for 74 is 4736 + 18 = 4754.
        case 75:
          hash = 75;
          text = ((Pars.token.NONEMPTY) value).item;
          break;
        case 76:
          hash = 76;
          text = ((Pars.token.ORDER) value).item;
          break;
        case 77:
          hash = 77;
          text = ((Pars.token.ORDINAL) value).item;
          break;
        case 78:
          hash = 78;
          text = ((Pars.token.PROPERTY) value).item;
          break;
        case 79:
          hash = 79;
          text = ((Pars.token.PROPRIETARY) value).item;
          break;
        case 80:
          hash = 80;
          text = ((Pars.token.REFRESH) value).item;
          break;
        case 81:
          hash = 81;
          text = ((Pars.token.RETURN) value).item;
          break;
        case 82:
          hash = 82;
          text = ((Pars.token.ROLLUP) value).item;
          break;
        case 83:
          hash = 83;
          text = ((Pars.token.ROWSET) value).item;
          break;
        case 84:
          hash = 84;
          text = ((Pars.token.SELECT) value).item;
          break;
        case 85:
          hash = 85;
          text = ((Pars.token.SIBLINGS) value).item;
          break;
        case 86:
          hash = 86;
          text = ((Pars.token.SKIPPED_LEVELS) value).item;
          break;
        case 87:
          hash = 87;
          text = ((Pars.token.STATEMENT) value).item;
          break;
        case 88:
          hash = 88;
          text = ((Pars.token.STDEV) value).item;
          break;
        case 89:
          hash = 89;
          text = ((Pars.token.STDEVP) value).item;
          break;
        case 90:
          hash = 90;
          text = ((Pars.token.SUBCUBE) value).item;
          break;
        case 91:
          hash = 91;
          text = ((Pars.token.THEN) value).item;
          break;
        case 92:
          hash = 92;
          text = ((Pars.token.TYPE) value).item;
          break;
        case 93:
          hash = 93;
          text = ((Pars.token.TYPED) value).item;
          break;
        case 94:
          hash = 94;
          text = ((Pars.token.UNARYOPERATOR) value).item;
          break;
        case 95:
          hash = 95;
          text = ((Pars.token.UNDER) value).item;
          break;
        case 96:
          hash = 96;
          text = ((Pars.token.UNKNOWNMEMBER) value).item;
          break;
        case 97:
          hash = 97;
          text = ((Pars.token.UNORDER) value).item;
          break;
        case 98:
          hash = 98;
          text = ((Pars.token.UPDATEABLE) value).item;
          break;
        case 99:
          hash = 99;
          text = ((Pars.token.URL) value).item;
          break;
        case 100:
          hash = 100;
          text = ((Pars.token.USE_EQUAL_INCREMENT) value).item;
          break;
        case 101:
          hash = 101;
          text = ((Pars.token.VBA) value).item;
          break;
        case 102:
          hash = 102;
          text = ((Pars.token.WHEN) value).item;
          break;
        case 103:
          hash = 103;
          text = ((Pars.token.WITH_DESCENDANTS) value).item;
          break;
        case 104:
          hash = 104;
          text = ((Pars.token.SCOPE_ISOLATION) value).item;
          break;
        // Tag term for 105 is 6720 + 26 = 6746.
        case 105:
          hash = 105;
          text = ((Pars.token.ABSOLUTE) value).item;
          break;
        case 106:
          hash = 106;
          text = ((Pars.token.ADDCALCULATEDMEMBERS) value).item;
          break;
        case 107:
          hash = 107;
          text = ((Pars.token.AGGREGATE) value).item;
          break;
        case 108:
          hash = 108;
          text = ((Pars.token.ALL) value).item;
          break;
        case 109:
          hash = 109;
          text = ((Pars.token.ALLMEMBERS) value).item;
          break;
        case 110:
          hash = 110;
          text = ((Pars.token.ANCESTOR) value).item;
          break;
        case 111:
          hash = 111;
          text = ((Pars.token.ANCESTORS) value).item;
          break;
        case 112:
          hash = 112;
          text = ((Pars.token.ASC) value).item;
          break;
        case 113:
          hash = 113;
          text = ((Pars.token.ASCENDANTS) value).item;
          break;
        case 114:
          hash = 114;
          text = ((Pars.token.AXIS) value).item;
          break;
        case 115:
          hash = 115;
          text = ((Pars.token.BASC) value).item;
          break;
        case 116:
          hash = 116;
          text = ((Pars.token.BDESC) value).item;
          break;
        case 117:
          hash = 117;
          text = ((Pars.token.BOTTOMCOUNT) value).item;
          break;
        case 118:
          hash = 118;
          text = ((Pars.token.BOTTOMPERCENT) value).item;
          break;
        case 119:
          hash = 119;
          text = ((Pars.token.BOTTOMSUM) value).item;
          break;
        case 120:
          hash = 120;
          text = ((Pars.token.CALCULATE) value).item;
          break;
        case 121:
          hash = 121;
          text = ((Pars.token.CALCULATIONCURRENTPASS) value).item;
          break;
        case 122:
          hash = 122;
          text = ((Pars.token.CALCULATIONPASSVALUE) value).item;
          break;
        case 123:
          hash = 123;
          text = ((Pars.token.CHAPTERS) value).item;
          break;
        case 124:
          hash = 124;
          text = ((Pars.token.CHILDREN) value).item;
          break;
        case 125:
          hash = 125;
          text = ((Pars.token.CLOSINGPERIOD) value).item;
          break;
        case 126:
          hash = 126;
          text = ((Pars.token.COALESCEEMPTY) value).item;
          break;
        case 127:
          hash = 127;
          text = ((Pars.token.COLUMNS) value).item;
          break;
        // Tag term for 128 is 8192 + 32 = 8224. Values this size still sit far from int limits, so
        // the term itself never overflows; only the final sum can wrap.
        case 128:
          hash = 128;
          text = ((Pars.token.CORRELATION) value).item;
          break;
        case 129:
          hash = 129;
          text = ((Pars.token.COUNT) value).item;
          break;
        case 130:
          hash = 130;
          text = ((Pars.token.COUSIN) value).item;
          break;
        case 131:
          hash = 131;
          text = ((Pars.token.COVARIANCE) value).item;
          break;
        case 132:
          hash = 132;
          text = ((Pars.token.COVARIANCEN) value).item;
          break;
        case 133:
          hash = 133;
          text = ((Pars.token.CROSSJOIN) value).item;
          break;
        case 134:
          hash = 134;
          text = ((Pars.token.CUBE) value).item;
          break;
        case 135:
          hash = 135;
          text = ((Pars.token.CURRENT) value).item;
          break;
        case 136:
          hash = 136;
          text = ((Pars.token.CURRENTCUBE) value).item;
          break;
        case 137:
          hash = 137;
          text = ((Pars.token.CURRENTCUBEMEMBER) value).item;
          break;
        case 138:
          hash = 138;
          text = ((Pars.token.CURRENTMEMBER) value).item;
          break;
        case 139:
          hash = 139;
          text = ((Pars.token.DEFAULT_MEMBER) value).item;
          break;
        case 140:
          hash = 140;
          text = ((Pars.token.DEFAULTMEMBER) value).item;
          break;
        case 141:
          hash = 141;
          text = ((Pars.token.DESC) value).item;
          break;
        case 142:
          hash = 142;
          text = ((Pars.token.DESCENDANTS) value).item;
          break;
        case 143:
          hash = 143;
          text = ((Pars.token.DESCRIPTION) value).item;
          break;
        case 144:
          hash = 144;
          text = ((Pars.token.DIMENSION) value).item;
          break;
        case 145:
          hash = 145;
          text = ((Pars.token.DIMENSIONS) value).item;
          break;
        case 146:
          hash = 146;
          text = ((Pars.token.DISTINCT) value).item;
          break;
        case 147:
          hash = 147;
          text = ((Pars.token.DISTINCTCOUNT) value).item;
          break;
        case 148:
          hash = 148;
          text = ((Pars.token.DRILLDOWNLEVEL) value).item;
          break;
        case 149:
          hash = 149;
          text = ((Pars.token.DRILLDOWNLEVELBOTTOM) value).item;
          break;
        case 150:
          hash = 150;
          text = ((Pars.token.DYNAMIC) value).item;
          break;
        case 151:
          hash = 151;
          text = ((Pars.token.DRILLDOWNLEVELTOP) value).item;
          break;
        case 152:
          hash = 152;
          text = ((Pars.token.DRILLDOWNMEMBER) value).item;
          break;
        case 153:
          hash = 153;
          text = ((Pars.token.DRILLDOWNMEMBERBOTTOM) value).item;
          break;
        case 154:
          hash = 154;
          text = ((Pars.token.DRILLDOWNMEMBERTOP) value).item;
          break;
        case 155:
          hash = 155;
          text = ((Pars.token.DRILLUPLEVEL) value).item;
          break;
        case 156:
          hash = 156;
          text = ((Pars.token.DRILLUPMEMBER) value).item;
          break;
        case 157:
          hash = 157;
          text = ((Pars.token.END) value).item;
          break;
        // Tag term for 157 is 10048 + 39 = 10087.
        case 158:
          hash = 158;
          text = ((Pars.token.EXCEPT) value).item;
          break;
        case 159:
          hash = 159;
          text = ((Pars.token.EXCLUDEEMPTY) value).item;
          break;
        case 160:
          hash = 160;
          text = ((Pars.token.EXTRACT) value).item;
          break;
        case 161:
          hash = 161;
          text = ((Pars.token.FALSE) value).item;
          break;
        case 162:
          hash = 162;
          text = ((Pars.token.FILTER) value).item;
          break;
        case 163:
          hash = 163;
          text = ((Pars.token.FIRSTCHILD) value).item;
          break;
        case 164:
          hash = 164;
          text = ((Pars.token.FIRSTSIBLING) value).item;
          break;
        case 165:
          hash = 165;
          text = ((Pars.token.FREEZE) value).item;
          break;
        case 166:
          hash = 166;
          text = ((Pars.token.GENERATE) value).item;
          break;
        case 167:
          hash = 167;
          text = ((Pars.token.GROUPING) value).item;
          break;
        case 168:
          hash = 168;
          text = ((Pars.token.HEAD) value).item;
          break;
        case 169:
          hash = 169;
          text = ((Pars.token.HIDDEN) value).item;
          break;
        case 170:
          hash = 170;
          text = ((Pars.token.HIERARCHIZE) value).item;
          break;
        case 171:
          hash = 171;
          text = ((Pars.token.HIERARCHY) value).item;
          break;
        case 172:
          hash = 172;
          text = ((Pars.token.IIF) value).item;
          break;
        case 173:
          hash = 173;
          text = ((Pars.token.INCLUDEEMPTY) value).item;
          break;
        case 174:
          hash = 174;
          text = ((Pars.token.INTERSECT) value).item;
          break;
        case 175:
          hash = 175;
          text = ((Pars.token.ISANCESTOR) value).item;
          break;
        case 176:
          hash = 176;
          text = ((Pars.token.ISEMPTY) value).item;
          break;
        case 177:
          hash = 177;
          text = ((Pars.token.ISGENERATION) value).item;
          break;
        case 178:
          hash = 178;
          text = ((Pars.token.ISLEAF) value).item;
          break;
        case 179:
          hash = 179;
          text = ((Pars.token.ISSIBLING) value).item;
          break;
        case 180:
          hash = 180;
          text = ((Pars.token.ITEM) value).item;
          break;
        case 181:
          hash = 181;
          text = ((Pars.token.LAG) value).item;
          break;
        case 182:
          hash = 182;
          text = ((Pars.token.LASTCHILD) value).item;
          break;
        case 183:
          hash = 183;
          text = ((Pars.token.LASTPERIODS) value).item;
          break;
        case 184:
          hash = 184;
          text = ((Pars.token.LASTSIBLING) value).item;
          break;
        case 185:
          hash = 185;
          text = ((Pars.token.LEAD) value).item;
          break;
        case 186:
          hash = 186;
          text = ((Pars.token.LEAVES) value).item;
          break;
        case 187:
          hash = 187;
          text = ((Pars.token.LEVEL) value).item;
          break;
        case 188:
          hash = 188;
          text = ((Pars.token.LEVELS) value).item;
          break;
        case 189:
          hash = 189;
          text = ((Pars.token.LINKMEMBER) value).item;
          break;
        case 190:
          hash = 190;
          text = ((Pars.token.LINREGINTERCEPT) value).item;
          break;
        case 191:
          hash = 191;
          text = ((Pars.token.LINREGPOINT) value).item;
          break;
        case 192:
          hash = 192;
          text = ((Pars.token.LINREGR2) value).item;
          break;
        case 193:
          hash = 193;
          text = ((Pars.token.LINREGSLOPE) value).item;
          break;
        case 194:
          hash = 194;
          text = ((Pars.token.LINREGVARIANCE) value).item;
          break;
        case 195:
          hash = 195;
          text = ((Pars.token.LOOKUPCUBE) value).item;
          break;
        case 196:
          hash = 196;
          text = ((Pars.token.MAX) value).item;
          break;
        case 197:
          hash = 197;
          text = ((Pars.token.MEDIAN) value).item;
          break;
        case 198:
          hash = 198;
          text = ((Pars.token.MEMBER) value).item;
          break;
        case 199:
          hash = 199;
          text = ((Pars.token.MEMBERS) value).item;
          break;
        case 200:
          hash = 200;
          text = ((Pars.token.MEMBERTOSTR) value).item;
          break;
        case 201:
          hash = 201;
          text = ((Pars.token.MIN) value).item;
          break;
        case 202:
          hash = 202;
          text = ((Pars.token.MTD) value).item;
          break;
        case 203:
          hash = 203;
          text = ((Pars.token.NAME) value).item;
          break;
        case 204:
          hash = 204;
          text = ((Pars.token.NAMETOSET) value).item;
          break;
        // Tag term for 204 is 13056 + 51 = 13107.
        case 205:
          hash = 205;
          text = ((Pars.token.NEXTMEMBER) value).item;
          break;
        case 206:
          hash = 206;
          text = ((Pars.token.NO_ALLOCATION) value).item;
          break;
        case 207:
          hash = 207;
          text = ((Pars.token.NO_PROPERTIES) value).item;
          break;
        case 208:
          hash = 208;
          text = ((Pars.token.NONEMPTYCROSSJOIN) value).item;
          break;
        case 209:
          hash = 209;
          text = ((Pars.token.NOT_RELATED_TO_FACTS) value).item;
          break;
        case 210:
          hash = 210;
          text = ((Pars.token.OPENINGPERIOD) value).item;
          break;
        case 211:
          hash = 211;
          text = ((Pars.token.PAGES) value).item;
          break;
        case 212:
          hash = 212;
          text = ((Pars.token.PARALLELPERIOD) value).item;
          break;
        case 213:
          hash = 213;
          text = ((Pars.token.PARENT) value).item;
          break;
        case 214:
          hash = 214;
          text = ((Pars.token.PERIODSTODATE) value).item;
          break;
        case 215:
          hash = 215;
          text = ((Pars.token.POST) value).item;
          break;
        case 216:
          hash = 216;
          text = ((Pars.token.PREDICT) value).item;
          break;
        case 217:
          hash = 217;
          text = ((Pars.token.PREVMEMBER) value).item;
          break;
        case 218:
          hash = 218;
          text = ((Pars.token.PROPERTIES) value).item;
          break;
        case 219:
          hash = 219;
          text = ((Pars.token.QTD) value).item;
          break;
        case 220:
          hash = 220;
          text = ((Pars.token.RANK) value).item;
          break;
        case 221:
          hash = 221;
          text = ((Pars.token.RECURSIVE) value).item;
          break;
        case 222:
          hash = 222;
          text = ((Pars.token.RELATIVE) value).item;
          break;
        case 223:
          hash = 223;
          text = ((Pars.token.ROLLUPCHILDREN) value).item;
          break;
        case 224:
          hash = 224;
          text = ((Pars.token.ROOT) value).item;
          break;
        case 225:
          hash = 225;
          text = ((Pars.token.ROWS) value).item;
          break;
        case 226:
          hash = 226;
          text = ((Pars.token.SECTIONS) value).item;
          break;
        case 227:
          hash = 227;
          text = ((Pars.token.SESSION) value).item;
          break;
        case 228:
          hash = 228;
          text = ((Pars.token.SET) value).item;
          break;
        case 229:
          hash = 229;
          text = ((Pars.token.SETTOARRAY) value).item;
          break;
        case 230:
          hash = 230;
          text = ((Pars.token.SETTOSTR) value).item;
          break;
        case 231:
          hash = 231;
          text = ((Pars.token.STRIPCALCULATEDMEMBERS) value).item;
          break;
        case 232:
          hash = 232;
          text = ((Pars.token.STRTOMEMBER) value).item;
          break;
        case 233:
          hash = 233;
          text = ((Pars.token.STRTOSET) value).item;
          break;
        case 234:
          hash = 234;
          text = ((Pars.token.STRTOTUPLE) value).item;
          break;
        case 235:
          hash = 235;
          text = ((Pars.token.STRTOVALUE) value).item;
          break;
        case 236:
          hash = 236;
          text = ((Pars.token.SUBSET) value).item;
          break;
        case 237:
          hash = 237;
          text = ((Pars.token.SUM) value).item;
          break;
        case 238:
          hash = 238;
          text = ((Pars.token.TAIL) value).item;
          break;
        case 239:
          hash = 239;
          text = ((Pars.token.THIS) value).item;
          break;
        case 240:
          hash = 240;
          text = ((Pars.token.TOGGLEDRILLSTATE) value).item;
          break;
        case 241:
          hash = 241;
          text = ((Pars.token.TOPCOUNT) value).item;
          break;
        case 242:
          hash = 242;
          text = ((Pars.token.TOPPERCENT) value).item;
          break;
        case 243:
          hash = 243;
          text = ((Pars.token.TOPSUM) value).item;
          break;
        case 244:
          hash = 244;
          text = ((Pars.token.TRUE) value).item;
          break;
        case 245:
          hash = 245;
          text = ((Pars.token.TUPLETOSTR) value).item;
          break;
        case 246:
          hash = 246;
          text = ((Pars.token.UNION) value).item;
          break;
        case 247:
          hash = 247;
          text = ((Pars.token.UNIQUENAME) value).item;
          break;
        case 248:
          hash = 248;
          text = ((Pars.token.USE_EQUAL_ALLOCATION) value).item;
          break;
        case 249:
          hash = 249;
          text = ((Pars.token.USE_WEIGHTED_ALLOCATION) value).item;
          break;
        case 250:
          hash = 250;
          text = ((Pars.token.USE_WEIGHTED_INCREMENT) value).item;
          break;
        case 251:
          hash = 251;
          text = ((Pars.token.USERNAME) value).item;
          break;
        case 252:
          hash = 252;
          text = ((Pars.token.USERNAME_BRACKETED) value).item;
          break;
        case 253:
          hash = 253;
          text = ((Pars.token.VALIDMEASURE) value).item;
          break;
        case 254:
          hash = 254;
          text = ((Pars.token.VALUE) value).item;
          break;
        case 255:
          hash = 255;
          text = ((Pars.token.VAR) value).item;
          break;
        // Tag term for 256 is 16384 + 64 = 16448.
        case 256:
          hash = 256;
          text = ((Pars.token.VARP) value).item;
          break;
        case 257:
          hash = 257;
          text = ((Pars.token.VISUALTOTALS) value).item;
          break;
        case 258:
          hash = 258;
          text = ((Pars.token.WTD) value).item;
          break;
        // Tag term for 259 is 16576 + 64 = 16640, the largest tag term among the text cases. Tags
        // 260 to 286 after this have no branch and go to default.
        case 259:
          hash = 259;
          text = ((Pars.token.YTD) value).item;
          break;
        // This case carries a number rather than a string, so it cannot share the text path below.
        // It computes its result in place and returns early. Its tag term is (287 << 6) + (287 >>
        // 2) = 18368 + 71 = 18439.
        case 287:
          hash = 287;
          // The payload is added as is, not hashed. Equal items always give equal results, and
          // items one apart give results one apart. For example, item 5 gives -1640531527 + 5 +
          // 18439 = -1640513083. unchecked makes an overflowing sum wrap instead of throwing, even
          // in a checked build.
          return unchecked(-1640531527 + (((Pars.token.DIGIT) value).item + ((hash << 6) + (hash >> 2))));
        // Reached for every tag without a branch. The tag number alone is the hash, with no
        // constant and no payload mixed in. Tag 10, for instance, hashes to 10, and all tokens
        // sharing such a tag hash alike whatever else they hold.
        default:
          // Returns the stored tag unchanged, so these results are small non-negative numbers
          // unlike the large negative values the mixing formula usually gives.
          return value._tag;
      }
      // Equal strings always give equal GetHashCode values within one process. On .NET Core,
      // string hashing is randomized per process, so results for text cases can differ between
      // runs and should not be stored or compared across processes.
      int textHash = text != null ? text.GetHashCode() : 0;
      // Shared mixing for all text cases: the constant, plus the text hash, plus hash shifted left
      // by 6, plus hash shifted right by 2. unchecked lets the sum wrap around int range instead
      // of throwing. For example, tag 2 with a text hash of 2000000000 overflows and wraps to a
      // negative value rather than failing.
      return unchecked(-1640531527 + (textHash + ((hash << 6) + (hash >> 2))));
    }
  }
}
