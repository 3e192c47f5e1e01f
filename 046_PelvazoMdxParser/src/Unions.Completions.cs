// The parts of union cases whose declarations in the decompiled files stop short: the fields and constructors
// those files read and call (LevelDefinition, case 53 of the syntax tree; the EXPLANATION, UNDER, DESCRIPTION and
// THIS tokens; the debugger views' case field), as the complete cases hold them; and the token-to-tag function the
// parse tables' tag reader (alw) calls.
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt
        {
            public partial class LevelDefinition
            {
                internal readonly stmt item1;
                internal readonly stmt item2;
                internal readonly stmt item3;
                internal readonly stmt item4;

                internal LevelDefinition(stmt item1, stmt item2, stmt item3, stmt item4) : base(53)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }

                public stmt Item1 => item1;
                public stmt Item2 => item2;
                public stmt Item3 => item3;
            }

            internal partial class DimensionDebugTypeProxy
            {
                internal Dimension _obj;

                public DimensionDebugTypeProxy(Dimension obj)
                {
                    _obj = obj;
                }
            }
        }
    }

    public static partial class Pars
    {
        /// <summary>The tag of a token's case, which the parse tables index their actions by.</summary>
        internal static int tagOfToken(token t) => t.Tag;

        public partial class token
        {
            public partial class EXPLANATION
            {
                internal readonly string item;
                internal EXPLANATION(string item) : base(0) { this.item = item; }
            }

            public partial class UNDER
            {
                internal readonly string item;
                internal UNDER(string item) : base(95) { this.item = item; }
            }

            public partial class DESCRIPTION
            {
                internal DESCRIPTION(string item) : base(143) { this.item = item; }
                public string Item => item;
            }

            public partial class THIS
            {
                internal readonly string item;
            }

            internal partial class VAR_DebugTypeProxy
            {
                internal VAR _obj;

                public VAR_DebugTypeProxy(VAR obj)
                {
                    _obj = obj;
                }
            }

            internal partial class MemberDebugView
            {
                internal MEMBER _obj;
            }
        }
    }
}
