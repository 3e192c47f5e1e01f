/*
 * Declares a run of token subclasses, each of which keeps one string given at construction and
 * passes a fixed integer tag to the token base constructor. The tags rise by one per class in
 * declaration order, from 48 for DIMENSIONS_COUNT to 71 for MEASUREGROUPMEASURES, so no two
 * classes here share a tag. All classes are nested in token, which sits inside the static class
 * Pars. Every constructor is internal, so only code in this assembly can create these tokens.
 * Because the backing field is readonly, a token's text cannot change after it is built.
 */
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token
        {
            public partial class DATASET : token
            {
                /// <summary>
                /// Gives read-only access to the text this DATASET token carries. With no setter,
                /// callers outside the class cannot replace the value through this property.
                /// </summary>
                public string Item
                {
                    get { return item; }
                }
            }

            /// <summary>
            /// Serializable lets formatters that honour the attribute, such as BinaryFormatter,
            /// write out the item field. The token base class must also be serializable for the
            /// whole object to round-trip.
            /// </summary>
            [Serializable]
            public class DIMENSIONS_COUNT : token
            {
                /// <summary>
                /// Holds the string handed to the constructor. Because the field is readonly, only
                /// the constructor can assign it. Nothing checks the argument, so a null or empty
                /// string is stored as given.
                /// </summary>
                internal readonly string item;

                /// <summary>
                /// The base constructor runs with the tag 48 before this body stores the text. Any
                /// base-class setup is therefore complete by the time item is assigned.
                /// </summary>
                internal DIMENSIONS_COUNT(string item) : base(48)
                {
                    // The this prefix is required because the parameter has the same name as the
                    // field and hides it. Without the prefix, the parameter would be assigned to
                    // itself and the field would stay null.
                    this.item = item;
                }

                /// <summary>
                /// Returns the stored field directly, so repeated reads give the same string
                /// reference that was passed in.
                /// </summary>
                public string Item
                {
                    get { return item; }
                }
            }

            /// <summary>
            /// DRILLTHROUGH has the same shape as DIMENSIONS_COUNT and differs only in its tag, 49.
            /// Each class below repeats this pattern with the next integer.
            /// </summary>
            [Serializable]
            public class DRILLTHROUGH : token
            {
                internal readonly string item;

                internal DRILLTHROUGH(string item) : base(49)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class ELSE : token
            {
                /// <summary>
                /// Like its siblings, ELSE keeps the raw text rather than relying only on the
                /// class. This keeps the exact string the token was built from available through
                /// Item.
                /// </summary>
                internal readonly string item;

                /// <summary>
                /// ELSE takes 50 and ENDIF takes 51, while IF further down takes 60. Related
                /// keywords therefore do not get adjacent tags, since the numbering follows
                /// declaration order in this file.
                /// </summary>
                internal ELSE(string item) : base(50)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class ENDIF : token
            {
                internal readonly string item;

                /// <summary>
                /// ENDIF takes 51, directly after ELSE. Code comparing tag values numerically would
                /// see these two as neighbours even though IF is far away.
                /// </summary>
                internal ENDIF(string item) : base(51)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class ENDSCOPE : token
            {
                internal readonly string item;

                internal ENDSCOPE(string item) : base(52)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class EXCEL : token
            {
                internal readonly string item;

                internal EXCEL(string item) : base(53)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class EXISTING : token
            {
                internal readonly string item;

                internal EXISTING(string item) : base(54)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class EXISTS : token
            {
                internal readonly string item;

                internal EXISTS(string item) : base(55)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class FORMAT : token
            {
                internal readonly string item;

                internal FORMAT(string item) : base(56)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class FORMATTED_VALUE : token
            {
                internal readonly string item;

                internal FORMATTED_VALUE(string item) : base(57)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class FUNCTION : token
            {
                internal readonly string item;

                internal FUNCTION(string item) : base(58)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class HTML : token
            {
                internal readonly string item;

                internal HTML(string item) : base(59)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class IF : token
            {
                internal readonly string item;

                /// <summary>
                /// IF takes 60, placed between HTML at 59 and INTERACTIVE at 61 by declaration
                /// order.
                /// </summary>
                internal IF(string item) : base(60)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class INTERACTIVE : token
            {
                internal readonly string item;

                internal INTERACTIVE(string item) : base(61)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class KPI : token
            {
                internal readonly string item;

                /// <summary>
                /// KPI takes 62, and the six KPI-prefixed classes after it take 63 to 68 in order.
                /// Each of them has its own distinct tag.
                /// </summary>
                internal KPI(string item) : base(62)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class KPICURRENTTIMEMEMBER : token
            {
                internal readonly string item;

                internal KPICURRENTTIMEMEMBER(string item) : base(63)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class KPIGOAL : token
            {
                internal readonly string item;

                internal KPIGOAL(string item) : base(64)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class KPISTATUS : token
            {
                internal readonly string item;

                internal KPISTATUS(string item) : base(65)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class KPITREND : token
            {
                internal readonly string item;

                internal KPITREND(string item) : base(66)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            /// <summary>
            /// KPIWEIGHT is declared before KPIVALUE and so takes 67. The tags follow declaration
            /// order, not strict alphabetical order.
            /// </summary>
            [Serializable]
            public class KPIWEIGHT : token
            {
                internal readonly string item;

                internal KPIWEIGHT(string item) : base(67)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            /// <summary>
            /// KPIVALUE takes 68, one above KPIWEIGHT, because it is declared after it.
            /// </summary>
            [Serializable]
            public class KPIVALUE : token
            {
                internal readonly string item;

                internal KPIVALUE(string item) : base(68)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public class LANGUAGE : token
            {
                internal readonly string item;

                internal LANGUAGE(string item) : base(69)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            /// <summary>
            /// MAXROWS takes 70, following LANGUAGE at 69.
            /// </summary>
            [Serializable]
            public class MAXROWS : token
            {
                internal readonly string item;

                internal MAXROWS(string item) : base(70)
                {
                    this.item = item;
                }

                public string Item
                {
                    get { return item; }
                }
            }

            [Serializable]
            public partial class MEASUREGROUPMEASURES : token
            {
                /// <summary>
                /// MEASUREGROUPMEASURES uses the same readonly text field as the other classes.
                /// Once the constructor finishes, the value is fixed for the life of the token.
                /// </summary>
                internal readonly string item;

                /// <summary>
                /// Passes 71, the highest tag in this run, to the base constructor. As with the
                /// others, the string argument is stored without validation.
                /// </summary>
                internal MEASUREGROUPMEASURES(string item) : base(71)
                {
                    this.item = item;
                }
            }
        }
    }
}
