/*
 * Defines twenty-two cases of the abstract statement type, one class for each of a run of MDX
 * function names from Sum to VisualTotals, all nested in the partial stmt class. All of them have
 * the same shape: a Unit payload is stored in a readonly field, and a fixed integer is passed to
 * the base constructor. These integers run consecutively from 226 to 247 in declaration order, so
 * each class passes a different number. The payload type is FSharp.Core's Unit, which carries no
 * information, so a case's only content is its class and that integer. Instances can be created
 * only from inside this assembly, because every constructor is internal.
 */
using System;
using Microsoft.FSharp.Core;


namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>
        {
            /// <summary>
            /// The Serializable attribute lets the .NET runtime serializer accept this case; every
            /// sibling below carries the same attribute.
            /// </summary>
            [Serializable]
            public class FunctionSum : stmt
            {
                /// <summary>
                /// The field is assigned only in the constructor and is readonly afterwards. Unit
                /// carries no data, so its value does not distinguish one FunctionSum from another.
                /// </summary>
                internal readonly Unit item;

                /// <summary>
                /// Passes 226 to the stmt constructor, the first number in this file's sequence. A
                /// new case added here would need a number not already taken by another case of
                /// stmt.
                /// </summary>
                internal FunctionSum(Unit item)
                  : base(226)
                {
                    this.item = item;
                }

                /// <summary>
                /// Read-only accessor over the field, returning exactly what the constructor
                /// stored.
                /// </summary>
                public Unit Item => this.item;

            }

            /// <summary>
            /// Takes the next number, 227. The numbers follow the alphabetical order of the class
            /// names in this file.
            /// </summary>
            [Serializable]
            public class FunctionTail : stmt
            {
                internal readonly Unit item;

                /// <summary>
                /// Because the constructor is internal, code outside this assembly can read Item
                /// but cannot create a FunctionTail.
                /// </summary>
                internal FunctionTail(Unit item)
                  : base(227)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionThis : stmt
            {
                internal readonly Unit item;

                internal FunctionThis(Unit item)
                  : base(228)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionToggleDrillState : stmt
            {
                internal readonly Unit item;

                internal FunctionToggleDrillState(Unit item)
                  : base(229)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            /// <summary>
            /// From here, TopCount, TopPercent and TopSum take 230, 231 and 232 in turn.
            /// </summary>
            [Serializable]
            public class FunctionTopCount : stmt
            {
                internal readonly Unit item;

                internal FunctionTopCount(Unit item)
                  : base(230)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionTopPercent : stmt
            {
                internal readonly Unit item;

                internal FunctionTopPercent(Unit item)
                  : base(231)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionTopSum : stmt
            {
                internal readonly Unit item;

                internal FunctionTopSum(Unit item)
                  : base(232)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionTranslation : stmt
            {
                internal readonly Unit item;

                internal FunctionTranslation(Unit item)
                  : base(233)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionTupleToStr : stmt
            {
                internal readonly Unit item;

                internal FunctionTupleToStr(Unit item)
                  : base(234)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            /// <summary>
            /// FunctionUnaryOperator has the same Unit-only shape as the function-name cases around
            /// it, so its number 235 is the only thing that sets it apart from them.
            /// </summary>
            [Serializable]
            public class FunctionUnaryOperator : stmt
            {
                internal readonly Unit item;

                /// <summary>
                /// A case is told apart by its class and by the number 235 given to the base, not
                /// by its payload.
                /// </summary>
                internal FunctionUnaryOperator(Unit item)
                  : base(235)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionUnion : stmt
            {
                internal readonly Unit item;

                internal FunctionUnion(Unit item)
                  : base(236)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionUniqueName : stmt
            {
                internal readonly Unit item;

                internal FunctionUniqueName(Unit item)
                  : base(237)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionUnknownMember : stmt
            {
                internal readonly Unit item;

                internal FunctionUnknownMember(Unit item)
                  : base(238)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionUnorder : stmt
            {
                internal readonly Unit item;

                internal FunctionUnorder(Unit item)
                  : base(239)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionUserName : stmt
            {
                internal readonly Unit item;

                internal FunctionUserName(Unit item)
                  : base(240)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            /// <summary>
            /// The numbers stay consecutive: FunctionValidMeasure has 241, four above UniqueName's
            /// 237.
            /// </summary>
            [Serializable]
            public class FunctionValidMeasure : stmt
            {
                internal readonly Unit item;

                internal FunctionValidMeasure(Unit item)
                  : base(241)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionValue : stmt
            {
                internal readonly Unit item;

                internal FunctionValue(Unit item)
                  : base(242)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionVar : stmt
            {
                internal readonly Unit item;

                internal FunctionVar(Unit item)
                  : base(243)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            /// <summary>
            /// Variance, VarianceP and VarP are three separate classes with numbers 244, 245 and
            /// 246, even though their payloads are identical.
            /// </summary>
            [Serializable]
            public class FunctionVariance : stmt
            {
                internal readonly Unit item;

                internal FunctionVariance(Unit item)
                  : base(244)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionVarianceP : stmt
            {
                internal readonly Unit item;

                internal FunctionVarianceP(Unit item)
                  : base(245)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            [Serializable]
            public class FunctionVarP : stmt
            {
                internal readonly Unit item;

                internal FunctionVarP(Unit item)
                  : base(246)
                {
                    this.item = item;
                }

                public Unit Item => this.item;

            }

            /// <summary>
            /// FunctionVisualTotals is the last case in the file and has the highest number, 247.
            /// </summary>
            [Serializable]
            public class FunctionVisualTotals : stmt
            {
                internal readonly Unit item;

                /// <summary>
                /// Passes 247, closing the 226 to 247 run. The twenty-two classes here use
                /// twenty-two consecutive numbers without gaps or repeats.
                /// </summary>
                internal FunctionVisualTotals(Unit item)
                  : base(247)
                {
                    this.item = item;
                }

                /// <summary>
                /// Same accessor pattern as the other cases: it exposes the Unit stored at
                /// construction.
                /// </summary>
                public Unit Item => this.item;

            }

        }
    }
}
