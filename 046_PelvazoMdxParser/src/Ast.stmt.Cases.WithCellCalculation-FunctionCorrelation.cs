/*
 * Declares a run of cases of the stmt syntax tree. Each case is a subclass of stmt that passes a
 * fixed integer tag to the base constructor, keeps its values in readonly fields and exposes them
 * through Item properties. The CompilationMapping attribute on each property repeats the tag and
 * gives the field's zero-based position, so tag, field and property must agree for FSharp.Core
 * reflection to find the right case. The constructors are internal, so code outside the assembly
 * builds nodes through the stmt.New factories, and a node never changes after that. WithMember and
 * WithSet hold child statements and so form inner nodes, while the Function cases hold only a Unit
 * and differ from each other by tag alone.
 */
namespace Pelvazo.Mdx.Parser
{
    //Wrapper around the resulting AST
    public static partial class Ast
    {
        public abstract partial class stmt : System.IEquatable<Pelvazo.Mdx.Parser.Ast.stmt>, System.Collections.IStructuralEquatable, System.IComparable<Pelvazo.Mdx.Parser.Ast.stmt>, System.IComparable, System.Collections.IStructuralComparable
        {
            public partial class WithCellCalculation : stmt {
                /// <summary>
                /// Hidden from the debugger; Item4 below shows the same value.
                /// </summary>
                /// <summary>
                /// Field index 3 of tag 96: positions count from zero, so Item4 is the fourth field
                /// of this case, and the index must stay in step with the field's place in the
                /// case.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 96, 3)]
                public stmt Item4
                {
                    // The attribute sits on the getter as well as on the property, because the
                    // getter is a method of its own and that method is what the debugger would
                    // step into.
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        // Returns the stored child as it is, with no copy or check, so a null
                        // given at construction comes back here as null.
                        return this.item4;
                    }
                }
            }
            /// <summary>
            /// Holds three child statements in fixed positions. The fields are readonly, so a node
            /// never changes after construction, and the internal constructor means only code in
            /// this assembly can create one.
            /// </summary>
            public class WithMember : stmt {
                /// <summary>
                /// Hidden from the debugger so that the variables window shows each value once,
                /// through its Item property, and not a second time as a raw field.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly stmt item1;
                /// <summary>
                /// Second child of a WithMember. It is set once in the constructor and read only
                /// through Item2.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly stmt item2;
                /// <summary>
                /// Third child, read only through Item3. Like the other two it may hold null, since
                /// nothing checks the constructor's arguments.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly stmt item3;
                /// <summary>
                /// The 97 passed to the base constructor is this case's tag. It must equal the 97
                /// in the CompilationMapping attributes on Item1 to Item3, because FSharp.Core
                /// reflection reads those attributes to map each property back to the case with
                /// that tag and to the field at the given zero-based position.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal WithMember(stmt item1, stmt item2, stmt item3) : base(97)
                {
                    // Each argument goes into the field with the same number. Item1 returns field
                    // 0, Item2 field 1 and Item3 field 2, which matches the positions in their
                    // attributes.
                    this.item1 = item1;
                    // The three assignments write separate fields, so their order does not matter.
                    // What matters is that argument n goes to field n, the position that Item n
                    // reports in its mapping attribute.
                    this.item2 = item2;
                    // The fields are readonly, so this constructor is the only place they can be
                    // written. Once it returns, the node's children are fixed.
                    this.item3 = item3;
                }
                /// <summary>
                /// Marked as non-user code so that, with Just My Code on, stepping in the debugger
                /// passes over this accessor and does not stop inside it.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 97, 0)]
                public stmt Item1
                {
                    // For example, NewWithMember(a, b, c) stores a in item1, so this getter
                    // returns a and FSharp.Core reflection reads it as field 0 of case 97.
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        // Each call returns the same reference, because the field cannot be set
                        // again after construction.
                        return this.item1;
                    }
                }
                /// <summary>
                /// Position 1 pairs this property with item2, the second constructor argument, so
                /// for NewWithMember(a, b, c) it returns b.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 97, 1)]
                public stmt Item2
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item2;
                    }
                }
                /// <summary>
                /// Positions 0, 1 and 2 cover every field of tag 97 with no gap and no repeat. A
                /// new field here would need position 3 and a fourth constructor argument.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 97, 2)]
                public stmt Item3
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        // For NewWithMember(a, b, c) this returns c.
                        return this.item3;
                    }
                }
            }
            /// <summary>
            /// Holds two child statements. Its tag 98 directly follows WithMember's 97, and because
            /// each case keeps a distinct tag, nodes of different kinds can be told apart by tag
            /// alone.
            /// </summary>
            public class WithSet : stmt {
                /// <summary>
                /// First child of a WithSet. Item1 returns it, and it maps to position 0 of tag 98.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly stmt item1;
                /// <summary>
                /// Second child, returned by Item2 at position 1. It is the last field of this
                /// case.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly stmt item2;
                /// <summary>
                /// The 98 passed here and the 98 in both CompilationMapping attributes below must
                /// stay equal, or the properties would be mapped to another case.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal WithSet(stmt item1, stmt item2) : base(98)
                {
                    // Arguments go into the fields in the order given, so NewWithSet(x, y) gives
                    // Item1 x and Item2 y. Neither is checked for null.
                    this.item1 = item1;
                    this.item2 = item2;
                }
                /// <summary>
                /// Only the tag in this attribute tells this Item1 apart from WithMember's Item1,
                /// which reports tag 97 at the same position.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 98, 0)]
                public stmt Item1
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item1;
                    }
                }
                /// <summary>
                /// Position 1 is the highest for tag 98, so this case has two fields in all,
                /// against three for WithMember.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 98, 1)]
                public stmt Item2
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item2;
                    }
                }
            }
            /// <summary>
            /// The payload is FSharp.Core's Unit, which holds no data, so the node's only content
            /// is its kind, carried by tag 99. Every Function case below has this same one-field
            /// Unit shape, each with the next tag.
            /// </summary>
            public class FunctionAddCalculatedMembers : stmt {
                /// <summary>
                /// Unit carries no data, but the field is kept so that the case has exactly the one
                /// field that its mapping attribute, at position 0, describes.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// Tag 99 must agree with the tag in the attribute on Item. Across the cases here
                /// the tags run without gaps from 96 to 116, one per case, so a new case needs a
                /// tag no other case uses.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAddCalculatedMembers(global::Microsoft.FSharp.Core.Unit item) : base(99)
                {
                    // Stores whatever Unit value the factory passed on. Which kind of node this is
                    // comes from the tag, not from this value.
                    this.item = item;
                }
                /// <summary>
                /// Item exposes the Unit payload so that the case keeps the single-field shape
                /// described by the mapping attribute, with field index 0 of tag 99.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 99, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        // Returns the stored Unit unchanged. Reading it tells a caller nothing
                        // beyond the node's case.
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Same one-field Unit shape, with tag 100. The base(100) in the constructor and the
            /// 100 in the attribute on Item must agree.
            /// </summary>
            public class FunctionAggregate : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// base(100) is the only thing that makes this node a FunctionAggregate for code
                /// that switches on the tag.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAggregate(global::Microsoft.FSharp.Core.Unit item) : base(100)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 100, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 101 appears twice, in base(101) and in the Item attribute. Changing one without
            /// the other would map Item to a different case.
            /// </summary>
            public class FunctionAllMembers : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAllMembers(global::Microsoft.FSharp.Core.Unit item) : base(101)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 101, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 102, with the same single Unit field at position 0 as the neighbouring Function
            /// cases.
            /// </summary>
            public class FunctionAncestor : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// Every FunctionAncestor node gets tag 102 here, whatever Unit value is passed in.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAncestor(global::Microsoft.FSharp.Core.Unit item) : base(102)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 102, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 103. Its only content is the kind of node, as its Unit field holds no data.
            /// </summary>
            public class FunctionAncestors : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// base(103) must match the 103 on Item below, and no other case may use that tag.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAncestors(global::Microsoft.FSharp.Core.Unit item) : base(103)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 103, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 104. Both the constructor and the Item attribute must keep this number.
            /// </summary>
            public class FunctionAscendants : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAscendants(global::Microsoft.FSharp.Core.Unit item) : base(104)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 104, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 105, one more than FunctionAscendants and one less than FunctionAxis.
            /// </summary>
            public class FunctionAvg : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// The tag passed here is what code reading the tree sees for this node. The stored
                /// Unit adds nothing to it.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAvg(global::Microsoft.FSharp.Core.Unit item) : base(105)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 105, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 106, a one-field Unit case like the others.
            /// </summary>
            public class FunctionAxis : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// Changing 106 here without changing the attribute on Item would leave the
                /// property mapped to tag 106 while nodes report another tag.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionAxis(global::Microsoft.FSharp.Core.Unit item) : base(106)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 106, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// This node records only which function was seen. Its Unit field carries nothing, so
            /// any two FunctionBottomCount nodes hold the same data.
            /// </summary>
            public class FunctionBottomCount : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// base(107) sets the tag, and the attribute on Item below repeats 107 with
                /// position 0.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionBottomCount(global::Microsoft.FSharp.Core.Unit item) : base(107)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 107, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 108, shaped like FunctionBottomCount just above it.
            /// </summary>
            public class FunctionBottomPercent : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// The constructor stores the Unit and fixes tag 108. Nothing else is set.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionBottomPercent(global::Microsoft.FSharp.Core.Unit item) : base(108)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 108, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 109. The Unit field makes any two FunctionBottomSum nodes hold the same data.
            /// </summary>
            public class FunctionBottomSum : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionBottomSum(global::Microsoft.FSharp.Core.Unit item) : base(109)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 109, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 110. Its single field sits at position 0, like every Function case.
            /// </summary>
            public class FunctionCalculationCurrentPass : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// base(110) must stay in step with the 110 on Item, or FSharp.Core reflection
                /// would link the property to another case.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionCalculationCurrentPass(global::Microsoft.FSharp.Core.Unit item) : base(110)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 110, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 111, directly after FunctionCalculationCurrentPass.
            /// </summary>
            public class FunctionCalculationPassValue : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionCalculationPassValue(global::Microsoft.FSharp.Core.Unit item) : base(111)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 111, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 112, a Unit case that carries no data besides its kind.
            /// </summary>
            public class FunctionCaption : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// The number passed to the base constructor is the node's tag for its whole life,
                /// since nothing else in this class sets it.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionCaption(global::Microsoft.FSharp.Core.Unit item) : base(112)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 112, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 113, with the same single Unit field as the other Function cases.
            /// </summary>
            public class FunctionChildren : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionChildren(global::Microsoft.FSharp.Core.Unit item) : base(113)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 113, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 114. The constructor and the Item attribute both carry this number.
            /// </summary>
            public class FunctionClosingPeriod : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionClosingPeriod(global::Microsoft.FSharp.Core.Unit item) : base(114)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 114, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            /// <summary>
            /// Tag 115, the last case here before FunctionCorrelation's 116.
            /// </summary>
            public class FunctionCoalesceEmpty : stmt {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// base(115) must match the 115 in the attribute on Item below.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionCoalesceEmpty(global::Microsoft.FSharp.Core.Unit item) : base(115)
                {
                    this.item = item;
                }
                [System.Diagnostics.DebuggerNonUserCode]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 115, 0)]
                public global::Microsoft.FSharp.Core.Unit Item
                {
                    [System.Diagnostics.DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }
            public partial class FunctionCorrelation : stmt {
                /// <summary>
                /// FunctionCorrelation's Unit field, hidden from the debugger variables window like
                /// every other stored field in these cases.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                internal readonly global::Microsoft.FSharp.Core.Unit item;
                /// <summary>
                /// Tag 116 is the highest tag among these cases. The constructor stores the Unit
                /// payload, just like the other Function cases.
                /// </summary>
                [System.Diagnostics.DebuggerNonUserCode] internal FunctionCorrelation(global::Microsoft.FSharp.Core.Unit item) : base(116)
                {
                    // The value stored here does not affect which case this node is. That is fixed
                    // by base(116) above.
                    this.item = item;
                }
            }
        }
    }
}
