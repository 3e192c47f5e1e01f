// Cases of the token type (Pars.token) whose classes the decompiled files lack: a token that carries the text the
// lexer read, under the tag tokenTagToTokenId gives it, like the other text-carrying cases.
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token
        {
            /// <summary>
            /// Holds one token as the lexer read it, under the fixed value 72 passed to the token
            /// base constructor. The class is public and not sealed, but its only constructor is
            /// internal, so instances and subclasses can be created only inside this assembly,
            /// while outside code can only read Item.
            /// </summary>
            [Serializable]
            public class MEMBERVALUE : token
            {
                /// <summary>
                /// Readonly, so it is assigned once in the constructor and never changes
                /// afterwards. The lowercase field and the Item property differ only in case, which
                /// C# treats as two distinct names in the same class.
                /// </summary>
                internal readonly string item;
                /// <summary>
                /// The base constructor runs first with 72, and then the body stores the text.
                /// Nothing checks item, so a null or empty string is kept and later returned by
                /// Item exactly as given.
                /// </summary>
                internal MEMBERVALUE(string item) : base(72) { this.item = item; }
                /// <summary>
                /// Returns the stored field itself on every call, so repeated reads give the same
                /// reference and nothing is computed or copied here.
                /// </summary>
                public string Item => item;
            }

            /// <summary>
            /// Same layout as MEMBERVALUE. Only the class and the value passed to base differ, and
            /// these two are all that tell one case from another.
            /// </summary>
            [Serializable]
            public class MOVE : token
            {
                internal readonly string item;
                /// <summary>
                /// 73 follows MEMBERVALUE's 72. Each value from 72 through 94 is used by exactly
                /// one case here, so a new case must not reuse any of them.
                /// </summary>
                internal MOVE(string item) : base(73) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// ON_OPEN is declared before NONEMPTY and takes 74 against NONEMPTY's 75, so the
            /// values follow declaration order rather than the alphabetical order of the class
            /// names.
            /// </summary>
            [Serializable]
            public class ON_OPEN : token
            {
                internal readonly string item;
                internal ON_OPEN(string item) : base(74) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// The constructor accepts an empty string for this case as for every other, so code
            /// that reads Item cannot assume it holds any characters.
            /// </summary>
            [Serializable]
            public class NONEMPTY : token
            {
                internal readonly string item;
                internal NONEMPTY(string item) : base(75) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 76. Every case derives directly from token, so a type test for ORDER matches
            /// ORDER instances only and never ORDINAL or any other case.
            /// </summary>
            [Serializable]
            public class ORDER : token
            {
                internal readonly string item;
                internal ORDER(string item) : base(76) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 77, the next value after ORDER's 76.
            /// </summary>
            [Serializable]
            public class ORDINAL : token
            {
                internal readonly string item;
                internal ORDINAL(string item) : base(77) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// PROPERTY takes 78 and PROPERTIES takes 218. They are separate classes with separate
            /// values, so matching one never matches the other.
            /// </summary>
            [Serializable]
            public class PROPERTY : token
            {
                internal readonly string item;
                internal PROPERTY(string item) : base(78) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 79. The case differs from PROPERTY only in its class and value, and it keeps its
            /// own copy of the text.
            /// </summary>
            [Serializable]
            public class PROPRIETARY : token
            {
                internal readonly string item;
                internal PROPRIETARY(string item) : base(79) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// SerializableAttribute is not inherited by derived classes, which is why every case
            /// repeats it. A new case added without the attribute would not be marked serializable,
            /// whatever its base carries.
            /// </summary>
            [Serializable]
            public class REFRESH : token
            {
                internal readonly string item;
                internal REFRESH(string item) : base(80) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 81. The readonly field is not marked NonSerialized, so it is part of the fields
            /// a serializer that honours the attribute will write.
            /// </summary>
            [Serializable]
            public class RETURN : token
            {
                internal readonly string item;
                internal RETURN(string item) : base(81) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// ROLLUP takes 82 and ROLLUPCHILDREN takes 223. Neither derives from the other, so a
            /// type test for ROLLUP never matches a ROLLUPCHILDREN token.
            /// </summary>
            [Serializable]
            public class ROLLUP : token
            {
                internal readonly string item;
                internal ROLLUP(string item) : base(82) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// ROWSET takes 83 and ROWS takes 225, so the shorter name sits in the later run of
            /// values.
            /// </summary>
            [Serializable]
            public class ROWSET : token
            {
                internal readonly string item;
                internal ROWSET(string item) : base(83) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 84, one above ROWSET's 83 in the first run.
            /// </summary>
            [Serializable]
            public class SELECT : token
            {
                internal readonly string item;
                internal SELECT(string item) : base(84) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 85. As with each case here, the value is a literal in the constructor rather
            /// than a parameter, so every SIBLINGS instance carries the same value.
            /// </summary>
            [Serializable]
            public class SIBLINGS : token
            {
                internal readonly string item;
                internal SIBLINGS(string item) : base(85) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// The underscore is part of the class name as written, and its value is 86.
            /// </summary>
            [Serializable]
            public class SKIPPED_LEVELS : token
            {
                internal readonly string item;
                internal SKIPPED_LEVELS(string item) : base(86) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 87, one above SKIPPED_LEVELS's 86.
            /// </summary>
            [Serializable]
            public class STATEMENT : token
            {
                internal readonly string item;
                internal STATEMENT(string item) : base(87) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// STDEV takes 88 and STDEVP takes 89. They are adjacent in value but are unrelated
            /// classes, since both derive directly from token.
            /// </summary>
            [Serializable]
            public class STDEV : token
            {
                internal readonly string item;
                internal STDEV(string item) : base(88) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 89, one above STDEV's 88.
            /// </summary>
            [Serializable]
            public class STDEVP : token
            {
                internal readonly string item;
                internal STDEVP(string item) : base(89) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// SUBCUBE takes 90 and SUBSET takes 236, so they sit in different runs of values
            /// despite the shared prefix.
            /// </summary>
            [Serializable]
            public class SUBCUBE : token
            {
                internal readonly string item;
                internal SUBCUBE(string item) : base(90) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 91. Item returns the text as stored, with no trimming or case change done here.
            /// </summary>
            [Serializable]
            public class THEN : token
            {
                internal readonly string item;
                internal THEN(string item) : base(91) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// TYPE takes 92 and TYPED takes 93. Code matching on the class keeps them apart even
            /// if their texts share a prefix.
            /// </summary>
            [Serializable]
            public class TYPE : token
            {
                internal readonly string item;
                internal TYPE(string item) : base(92) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class TYPED : token
            {
                internal readonly string item;
                internal TYPED(string item) : base(93) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 94 closes the first run, whose 23 cases MEMBERVALUE through UNARYOPERATOR fill
            /// 72 to 94 with no value skipped. The next case declared starts again at 144.
            /// </summary>
            [Serializable]
            public class UNARYOPERATOR : token
            {
                internal readonly string item;
                internal UNARYOPERATOR(string item) : base(94) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// DIMENSION starts the second run at 144. That run ends with LINREGINTERCEPT at 190,
            /// and its 47 cases take every value from 144 to 190 once, since 190 − 144 + 1 = 47.
            /// </summary>
            [Serializable]
            public class DIMENSION : token
            {
                internal readonly string item;
                internal DIMENSION(string item) : base(144) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// DIMENSION takes 144 and DIMENSIONS takes 145. These are distinct classes, so code
            /// handling one name must test for each separately.
            /// </summary>
            [Serializable]
            public class DIMENSIONS : token
            {
                internal readonly string item;
                internal DIMENSIONS(string item) : base(145) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// DISTINCT takes 146 and DISTINCTCOUNT takes 147. A test for DISTINCT does not match
            /// DISTINCTCOUNT.
            /// </summary>
            [Serializable]
            public class DISTINCT : token
            {
                internal readonly string item;
                internal DISTINCT(string item) : base(146) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class DISTINCTCOUNT : token
            {
                internal readonly string item;
                internal DISTINCTCOUNT(string item) : base(147) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 148. The three DRILLDOWNLEVEL classes are siblings under token, not one class
            /// and two subclasses.
            /// </summary>
            [Serializable]
            public class DRILLDOWNLEVEL : token
            {
                internal readonly string item;
                internal DRILLDOWNLEVEL(string item) : base(148) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class DRILLDOWNLEVELBOTTOM : token
            {
                internal readonly string item;
                internal DRILLDOWNLEVELBOTTOM(string item) : base(149) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// DYNAMIC is declared between DRILLDOWNLEVELBOTTOM (149) and DRILLDOWNLEVELTOP (151)
            /// and gets 150. The values follow declaration position, not name order.
            /// </summary>
            [Serializable]
            public class DYNAMIC : token
            {
                internal readonly string item;
                internal DYNAMIC(string item) : base(150) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 151, which follows DYNAMIC's 150 rather than DRILLDOWNLEVELBOTTOM's 149.
            /// </summary>
            [Serializable]
            public class DRILLDOWNLEVELTOP : token
            {
                internal readonly string item;
                internal DRILLDOWNLEVELTOP(string item) : base(151) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 152. The DRILLDOWNMEMBER cases take 152, 153 and 154 in declaration order.
            /// </summary>
            [Serializable]
            public class DRILLDOWNMEMBER : token
            {
                internal readonly string item;
                internal DRILLDOWNMEMBER(string item) : base(152) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class DRILLDOWNMEMBERBOTTOM : token
            {
                internal readonly string item;
                internal DRILLDOWNMEMBERBOTTOM(string item) : base(153) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class DRILLDOWNMEMBERTOP : token
            {
                internal readonly string item;
                internal DRILLDOWNMEMBERTOP(string item) : base(154) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// DRILLUPLEVEL takes 155 and DRILLUPMEMBER takes 156.
            /// </summary>
            [Serializable]
            public class DRILLUPLEVEL : token
            {
                internal readonly string item;
                internal DRILLUPLEVEL(string item) : base(155) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class DRILLUPMEMBER : token
            {
                internal readonly string item;
                internal DRILLUPMEMBER(string item) : base(156) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 157. The class holds only the text and the value given to base, with no position
            /// or length of its own.
            /// </summary>
            [Serializable]
            public class END : token
            {
                internal readonly string item;
                internal END(string item) : base(157) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 158, one above END's 157.
            /// </summary>
            [Serializable]
            public class EXCEPT : token
            {
                internal readonly string item;
                internal EXCEPT(string item) : base(158) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// EXCLUDEEMPTY takes 159 and INCLUDEEMPTY takes 173. They are separate cases, so no
            /// value or type test links the pair.
            /// </summary>
            [Serializable]
            public class EXCLUDEEMPTY : token
            {
                internal readonly string item;
                internal EXCLUDEEMPTY(string item) : base(159) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 160, one above EXCLUDEEMPTY's 159.
            /// </summary>
            [Serializable]
            public class EXTRACT : token
            {
                internal readonly string item;
                internal EXTRACT(string item) : base(160) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 161. Item gives back the read text as a string, and no bool is derived from it
            /// here.
            /// </summary>
            [Serializable]
            public class FALSE : token
            {
                internal readonly string item;
                internal FALSE(string item) : base(161) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 162, one above FALSE's 161.
            /// </summary>
            [Serializable]
            public class FILTER : token
            {
                internal readonly string item;
                internal FILTER(string item) : base(162) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// FIRSTCHILD takes 163 and LASTCHILD takes 182, so each is matched separately.
            /// </summary>
            [Serializable]
            public class FIRSTCHILD : token
            {
                internal readonly string item;
                internal FIRSTCHILD(string item) : base(163) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// FIRSTSIBLING takes 164 and LASTSIBLING takes 184.
            /// </summary>
            [Serializable]
            public class FIRSTSIBLING : token
            {
                internal readonly string item;
                internal FIRSTSIBLING(string item) : base(164) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class FREEZE : token
            {
                internal readonly string item;
                internal FREEZE(string item) : base(165) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 166, one above FREEZE's 165.
            /// </summary>
            [Serializable]
            public class GENERATE : token
            {
                internal readonly string item;
                internal GENERATE(string item) : base(166) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class GROUPING : token
            {
                internal readonly string item;
                internal GROUPING(string item) : base(167) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// HEAD takes 168 and TAIL takes 238, so they sit in the second and third runs.
            /// </summary>
            [Serializable]
            public class HEAD : token
            {
                internal readonly string item;
                internal HEAD(string item) : base(168) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class HIDDEN : token
            {
                internal readonly string item;
                internal HIDDEN(string item) : base(169) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// HIERARCHIZE takes 170 and HIERARCHY takes 171. They are distinct classes with
            /// adjacent values.
            /// </summary>
            [Serializable]
            public class HIERARCHIZE : token
            {
                internal readonly string item;
                internal HIERARCHIZE(string item) : base(170) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class HIERARCHY : token
            {
                internal readonly string item;
                internal HIERARCHY(string item) : base(171) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 172. Like every case, it stores only the text, and any operands are not part of
            /// this object.
            /// </summary>
            [Serializable]
            public class IIF : token
            {
                internal readonly string item;
                internal IIF(string item) : base(172) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class INCLUDEEMPTY : token
            {
                internal readonly string item;
                internal INCLUDEEMPTY(string item) : base(173) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 174, one above INCLUDEEMPTY's 173.
            /// </summary>
            [Serializable]
            public class INTERSECT : token
            {
                internal readonly string item;
                internal INTERSECT(string item) : base(174) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// The IS cases, ISANCESTOR through ISSIBLING, take 175 to 179 in declaration order.
            /// </summary>
            [Serializable]
            public class ISANCESTOR : token
            {
                internal readonly string item;
                internal ISANCESTOR(string item) : base(175) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ISEMPTY : token
            {
                internal readonly string item;
                internal ISEMPTY(string item) : base(176) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ISGENERATION : token
            {
                internal readonly string item;
                internal ISGENERATION(string item) : base(177) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ISLEAF : token
            {
                internal readonly string item;
                internal ISLEAF(string item) : base(178) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ISSIBLING : token
            {
                internal readonly string item;
                internal ISSIBLING(string item) : base(179) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 180. On this class, Item is the property returning the stored string, and it is
            /// unrelated to the class's own name ITEM.
            /// </summary>
            [Serializable]
            public class ITEM : token
            {
                internal readonly string item;
                internal ITEM(string item) : base(180) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// LAG takes 181 and LEAD takes 185.
            /// </summary>
            [Serializable]
            public class LAG : token
            {
                internal readonly string item;
                internal LAG(string item) : base(181) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LASTCHILD : token
            {
                internal readonly string item;
                internal LASTCHILD(string item) : base(182) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 183, falling between LASTCHILD's 182 and LASTSIBLING's 184.
            /// </summary>
            [Serializable]
            public class LASTPERIODS : token
            {
                internal readonly string item;
                internal LASTPERIODS(string item) : base(183) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LASTSIBLING : token
            {
                internal readonly string item;
                internal LASTSIBLING(string item) : base(184) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LEAD : token
            {
                internal readonly string item;
                internal LEAD(string item) : base(185) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LEAVES : token
            {
                internal readonly string item;
                internal LEAVES(string item) : base(186) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// LEVEL takes 187 and LEVELS takes 188. They are adjacent values on unrelated classes.
            /// </summary>
            [Serializable]
            public class LEVEL : token
            {
                internal readonly string item;
                internal LEVEL(string item) : base(187) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LEVELS : token
            {
                internal readonly string item;
                internal LEVELS(string item) : base(188) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class LINKMEMBER : token
            {
                internal readonly string item;
                internal LINKMEMBER(string item) : base(189) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 190 closes the second run. The next case declared, POST, starts a third run at
            /// 215.
            /// </summary>
            [Serializable]
            public class LINREGINTERCEPT : token
            {
                internal readonly string item;
                internal LINREGINTERCEPT(string item) : base(190) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// POST starts the third run at 215. That run ends with TAIL at 238, and its 24 cases
            /// take every value from 215 to 238 once, since 238 − 215 + 1 = 24.
            /// </summary>
            [Serializable]
            public class POST : token
            {
                internal readonly string item;
                internal POST(string item) : base(215) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class PREDICT : token
            {
                internal readonly string item;
                internal PREDICT(string item) : base(216) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 217, one above PREDICT's 216.
            /// </summary>
            [Serializable]
            public class PREVMEMBER : token
            {
                internal readonly string item;
                internal PREVMEMBER(string item) : base(217) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class PROPERTIES : token
            {
                internal readonly string item;
                internal PROPERTIES(string item) : base(218) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 219. The stored text is whatever the lexer passed, and this class does not check
            /// it against its own name.
            /// </summary>
            [Serializable]
            public class QTD : token
            {
                internal readonly string item;
                internal QTD(string item) : base(219) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class RANK : token
            {
                internal readonly string item;
                internal RANK(string item) : base(220) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// RECURSIVE takes 221 and RELATIVE takes 222.
            /// </summary>
            [Serializable]
            public class RECURSIVE : token
            {
                internal readonly string item;
                internal RECURSIVE(string item) : base(221) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class RELATIVE : token
            {
                internal readonly string item;
                internal RELATIVE(string item) : base(222) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ROLLUPCHILDREN : token
            {
                internal readonly string item;
                internal ROLLUPCHILDREN(string item) : base(223) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 224, falling between ROLLUPCHILDREN's 223 and ROWS's 225.
            /// </summary>
            [Serializable]
            public class ROOT : token
            {
                internal readonly string item;
                internal ROOT(string item) : base(224) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class ROWS : token
            {
                internal readonly string item;
                internal ROWS(string item) : base(225) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class SECTIONS : token
            {
                internal readonly string item;
                internal SECTIONS(string item) : base(226) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 227, one above SECTIONS's 226.
            /// </summary>
            [Serializable]
            public class SESSION : token
            {
                internal readonly string item;
                internal SESSION(string item) : base(227) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// SET takes 228, SETTOARRAY 229 and SETTOSTR 230. A type test for SET matches neither
            /// of the longer-named cases.
            /// </summary>
            [Serializable]
            public class SET : token
            {
                internal readonly string item;
                internal SET(string item) : base(228) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class SETTOARRAY : token
            {
                internal readonly string item;
                internal SETTOARRAY(string item) : base(229) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class SETTOSTR : token
            {
                internal readonly string item;
                internal SETTOSTR(string item) : base(230) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 231, one above SETTOSTR's 230.
            /// </summary>
            [Serializable]
            public class STRIPCALCULATEDMEMBERS : token
            {
                internal readonly string item;
                internal STRIPCALCULATEDMEMBERS(string item) : base(231) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// The STRTO cases, STRTOMEMBER through STRTOVALUE, take 232 to 235 in declaration
            /// order.
            /// </summary>
            [Serializable]
            public class STRTOMEMBER : token
            {
                internal readonly string item;
                internal STRTOMEMBER(string item) : base(232) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class STRTOSET : token
            {
                internal readonly string item;
                internal STRTOSET(string item) : base(233) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class STRTOTUPLE : token
            {
                internal readonly string item;
                internal STRTOTUPLE(string item) : base(234) { this.item = item; }
                public string Item => item;
            }

            [Serializable]
            public class STRTOVALUE : token
            {
                internal readonly string item;
                internal STRTOVALUE(string item) : base(235) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 236, one above STRTOVALUE's 235.
            /// </summary>
            [Serializable]
            public class SUBSET : token
            {
                internal readonly string item;
                internal SUBSET(string item) : base(236) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 237, one above SUBSET's 236.
            /// </summary>
            [Serializable]
            public class SUM : token
            {
                internal readonly string item;
                internal SUM(string item) : base(237) { this.item = item; }
                public string Item => item;
            }

            /// <summary>
            /// Tag 238 is the highest value among these cases. A case added after it must take a
            /// value that no case here already uses.
            /// </summary>
            [Serializable]
            public class TAIL : token
            {
                internal readonly string item;
                internal TAIL(string item) : base(238) { this.item = item; }
                public string Item => item;
            }
        }
    }
}
