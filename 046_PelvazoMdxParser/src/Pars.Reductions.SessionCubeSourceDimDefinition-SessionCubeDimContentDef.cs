/*
 * Parser reduction actions that turn matched grammar rules into Ast.stmt nodes for session cube
 * dimension definitions and dimension content definitions. Each class is an F# function object
 * from IParseState to object. Its Invoke reads the semantic values of the rule's right-hand
 * symbols by 1-based position through GetInput, unboxes them to the expected types and returns a
 * newly built node as object. The dimension actions all build a six-slot Dimension node and put a
 * Null node in every slot the rule supplies no value for. That makes the slot a value lands in,
 * rather than its input position, what records which clause it came from. The content actions
 * build a four-slot ContentDefinition node whose lists are reversed before wrapping, and each
 * class exposes one static readonly Instance created at type initialization.
 */
using System;
using System.Diagnostics;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class SessionCubeSourceDimDefinitionReduction15 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds a dimension node from rule inputs 2, 3, 5 and 7. Inputs 4 and 6 are never
            /// read. The attribute id goes in the third slot and the second slot is a Null. This
            /// differs from SessionCubeSourceDimDefinitionReduction24, which reads the same positions but puts the id in the second slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // GetInput positions are 1-based and match the symbols of the grammar rule, so
                // GetInput(1) is the first right-hand symbol. The string inputs use a direct cast:
                // a null passes through, but a symbol carrying any other type throws
                // InvalidCastException before any node is built.
                string me_name = (string)parseState.GetInput(1);
                // UnboxGeneric checks and unwraps the boxed semantic value. Input 2 must carry an
                // Ast.stmt, and in every dimension reduction in this file it becomes the first
                // slot of the node.
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                // Each Null slot is a fresh NewNull(null) call. For inputs B, id, F and S at
                // positions 2, 3, 5 and 7, the result is Dimension(B, Null, AttributeElement(id),
                // F, S, Null).
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(id), f, s, Ast.stmt.NewNull(null));
            }

            /// <summary>
            /// Single instance of this action, created once when the type initializes and never
            /// replaced, because the field is readonly.
            /// </summary>
            internal static readonly SessionCubeSourceDimDefinitionReduction15 Instance = new SessionCubeSourceDimDefinitionReduction15();
        }


        /// <summary>
        /// Reduction action that puts the id in the third slot and takes all of slots four to six
        /// from the rule, leaving only the second slot Null.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction16 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// The empty internal constructor keeps construction inside this assembly. The class
            /// declares no fields, so any instance behaves exactly like Instance.
            /// </summary>
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction16()
            {
            }

            /// <summary>
            /// This is the SessionCubeSourceDimDefinitionReduction15 shape plus input 8, which fills the sixth slot. The id still sits in
            /// the third slot with a Null in the second.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                Ast.stmt pick_span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                // With input 8 holding node P, the result differs from the
                // SessionCubeSourceDimDefinitionReduction15 node only in its last slot (P instead
                // of Null), so code walking the tree can tell the two rules apart by that slot
                // alone.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(id), f, s, pick_span);
            }

            /// <summary>
            /// The class carries no fields, so sharing this one readonly object across every
            /// reduction of the rule passes no state from one parse to the next.
            /// </summary>
            internal static readonly SessionCubeSourceDimDefinitionReduction16 Instance = new SessionCubeSourceDimDefinitionReduction16();
        }


        /// <summary>
        /// Shortest dimension form: only inputs 2 and 3 feed the node, the id goes to the second
        /// slot, and the remaining four slots are Null.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction17 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction17()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                // For inputs B and id at positions 2 and 3, the result is Dimension(B,
                // AttributeElement(id), Null, Null, Null, Null). The local s holds input 2, the
                // same value other reductions call arguments, and it still takes the first slot.
                return Ast.stmt.NewDimension(s, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction17 Instance = new SessionCubeSourceDimDefinitionReduction17();
        }


        /// <summary>
        /// Dimension form where the rule's fourth symbol goes directly to the sixth slot, with no
        /// unread position between the id and it.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction18 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction18()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                // Slots three to five are Null here. The position feeding the sixth slot varies by
                // rule, from input 4 here to input 9 in SessionCubeSourceDimDefinitionReduction32,
                // so a change to a rule must keep the slot meaning in step with that rule rather
                // than with a fixed position.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), s);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction18 Instance = new SessionCubeSourceDimDefinitionReduction18();
        }


        /// <summary>
        /// Dimension form with a single clause value, which the node stores in its fifth slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction19 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction19()
            {
            }

            /// <summary>
            /// Input 4 is skipped and input 5 goes to the fifth slot. Compare SessionCubeSourceDimDefinitionReduction21, which reads the
            /// same positions but puts input 5 in the fourth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                // For inputs B, id and F at positions 2, 3 and 5, the result is Dimension(B,
                // AttributeElement(id), Null, Null, F, Null).
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction19 Instance = new SessionCubeSourceDimDefinitionReduction19();
        }


        /// <summary>
        /// Dimension form carrying clause values in the fifth and sixth slots, taken from
        /// consecutive inputs 5 and 6.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction20 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction20()
            {
            }

            /// <summary>
            /// This follows SessionCubeSourceDimDefinitionReduction19, with input 6 added in the sixth slot. It needs no skipped position
            /// between the two clause inputs, unlike SessionCubeSourceDimDefinitionReduction23.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // For inputs B, id, F and S at positions 2, 3, 5 and 6, the result is Dimension(B,
                // AttributeElement(id), Null, Null, F, S).
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), f, s);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction20 Instance = new SessionCubeSourceDimDefinitionReduction20();
        }


        /// <summary>
        /// Dimension form with a single clause value in the fourth slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction21 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction21()
            {
            }

            /// <summary>
            /// Input 5 goes to the fourth slot here. In SessionCubeSourceDimDefinitionReduction19 the same input position lands in the
            /// fifth slot, so the grammar rule alone decides which clause it is.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                // The result is Dimension(in2, AttributeElement(in3), Null, in5, Null, Null). If
                // this slot were changed to match SessionCubeSourceDimDefinitionReduction19, the
                // two rules would produce identical trees and the clause kind would be lost.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction21 Instance = new SessionCubeSourceDimDefinitionReduction21();
        }


        /// <summary>
        /// Dimension form filling the fourth and sixth slots from inputs 5 and 6.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction22 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction22()
            {
            }

            /// <summary>
            /// This is SessionCubeSourceDimDefinitionReduction21 plus input 6 in the sixth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // Only the fourth and sixth slots carry clause values; the fifth stays Null, so
                // this result cannot be confused with the one from
                // SessionCubeSourceDimDefinitionReduction20, which fills the fifth and sixth.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null), s);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction22 Instance = new SessionCubeSourceDimDefinitionReduction22();
        }


        /// <summary>
        /// Dimension form with two clause values, taken from inputs 5 and 7 and stored in the
        /// fourth and fifth slots.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction23 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction23()
            {
            }

            /// <summary>
            /// Positions 4 and 6 are not read, so the symbols there add nothing to the node. For
            /// inputs B, id, F and S at positions 2, 3, 5 and 7, the result is Dimension(B,
            /// AttributeElement(id), Null, F, S, Null).
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, s, Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction23 Instance = new SessionCubeSourceDimDefinitionReduction23();
        }


        /// <summary>
        /// Fullest single-id dimension form, with clause values in slots four, five and six.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction24 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction24()
            {
            }

            /// <summary>
            /// This is SessionCubeSourceDimDefinitionReduction23 with input 8 added in the sixth slot, so all six slots come from the
            /// rule.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                Ast.stmt pick_span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                // Slot three is the only Null left. SessionCubeSourceDimDefinitionReduction16
                // reads the same positions and differs only in which of slots two and three holds
                // the id.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, s, pick_span);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction24 Instance = new SessionCubeSourceDimDefinitionReduction24();
        }


        /// <summary>
        /// First of the two-identifier dimension forms: inputs 3 and 4 are both strings, and each
        /// is wrapped in its own AttributeElement for slots two and three.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction25 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction25()
            {
            }

            /// <summary>
            /// In the two-id forms the third slot holds a second id instead of Null, and the clause
            /// values start at input 5 or 6 instead of the positions the single-id forms use.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                // For ids X and Y, the result is Dimension(in2, AttributeElement(X),
                // AttributeElement(Y), Null, Null, Null). X and Y keep their input order.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction25 Instance = new SessionCubeSourceDimDefinitionReduction25();
        }


        /// <summary>
        /// Two-id dimension form where input 5 goes straight to the sixth slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction26 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction26()
            {
            }

            /// <summary>
            /// This follows the SessionCubeSourceDimDefinitionReduction18 pattern one position
            /// later, because the second id occupies input 4. Slots four and five stay Null.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), f);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction26 Instance = new SessionCubeSourceDimDefinitionReduction26();
        }


        /// <summary>
        /// Two-id dimension form with one clause value in the fifth slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction27 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction27()
            {
            }

            /// <summary>
            /// Input 5 is not read. Input 6 fills the fifth slot, so the result is Dimension(in2,
            /// AttributeElement(in3), AttributeElement(in4), Null, in6, Null).
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction27 Instance = new SessionCubeSourceDimDefinitionReduction27();
        }


        /// <summary>
        /// Two-id dimension form filling the fifth and sixth slots from consecutive inputs 6 and 7.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction28 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction28()
            {
            }

            /// <summary>
            /// This is SessionCubeSourceDimDefinitionReduction27 plus input 7 in the sixth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                // For inputs F and S at positions 6 and 7, the result ends with Null, F, S: slot
                // four is the only Null.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), f, s);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction28 Instance = new SessionCubeSourceDimDefinitionReduction28();
        }


        /// <summary>
        /// Two-id dimension form with one clause value in the fourth slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction29 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction29()
            {
            }

            /// <summary>
            /// Input 6 goes to the fourth slot here, while in SessionCubeSourceDimDefinitionReduction27 the same position goes to the
            /// fifth. The two are told apart only by which rule fired.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // The result is Dimension(in2, AttributeElement(in3), AttributeElement(in4), in6,
                // Null, Null). The local is named s, but what gives it meaning is the fourth-slot
                // position it is placed in.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), s, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction29 Instance = new SessionCubeSourceDimDefinitionReduction29();
        }


        /// <summary>
        /// Two-id dimension form filling the fourth and sixth slots.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction30 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction30()
            {
            }

            /// <summary>
            /// Inputs 6 and 7 go to slots four and six with slot five Null, the same slot pattern
            /// as SessionCubeSourceDimDefinitionReduction22 but with the second id in slot three.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), f, Ast.stmt.NewNull(null), s);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction30 Instance = new SessionCubeSourceDimDefinitionReduction30();
        }


        /// <summary>
        /// Two-id dimension form filling the fourth and fifth slots.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction31 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction31()
            {
            }

            /// <summary>
            /// Reads inputs 6 and 8 and skips positions 5 and 7. Input 6 fills the fourth slot and
            /// input 8 the fifth, so the sixth is Null.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt pick_span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), s, pick_span, Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction31 Instance = new SessionCubeSourceDimDefinitionReduction31();
        }


        /// <summary>
        /// Longest dimension form: every one of the six slots comes from the rule.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeSourceDimDefinitionReduction32 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeSourceDimDefinitionReduction32()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt pick_span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                Ast.stmt span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(9));
                // For inputs B, X, Y, F, S and T at positions 2, 3, 4, 6, 8 and 9, the result is
                // Dimension(B, AttributeElement(X), AttributeElement(Y), F, S, T). Positions 5 and
                // 7 are not read.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), s, pick_span, span);
            }

            internal static readonly SessionCubeSourceDimDefinitionReduction32 Instance = new SessionCubeSourceDimDefinitionReduction32();
        }


        /// <summary>
        /// Pass-through action: the rule's value is the value of its first symbol.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimFromClauseReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimFromClauseReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // UnboxGeneric checks that the value is an Ast.stmt before it is returned as
                // object again. No new node is built, so the enclosing rule receives the same
                // object produced for the first symbol.
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return arguments;
            }

            internal static readonly SessionCubeDimFromClauseReduction1 Instance = new SessionCubeDimFromClauseReduction1();
        }


        /// <summary>
        /// Builds a four-slot ContentDefinition node from the statement list at input 2, with the
        /// other three slots Null.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimContentDefReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Input 2 must be an F# list of Ast.stmt, not a single statement; every content
                // reduction in this file reads it this way.
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                // ListModule.Reverse returns a new list in the opposite order, so if input 2
                // arrives as [c; b; a] the List node holds [a; b; c]. Every ContentDefinition
                // built in this file gets this reversed list in its first slot.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeDimContentDefReduction1 Instance = new SessionCubeDimContentDefReduction1();
        }


        /// <summary>
        /// Content form with a statement list and a fourth-slot value taken from input 6.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimContentDefReduction2 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction2()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                string name = (string)parseState.GetInput(4);
                Ast.stmt id = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // The result is ContentDefinition(List(reversed in2), Null, Null, in6). Input 6 is
                // taken as an already built Ast.stmt, not wrapped the way the dimension ids are.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), id);
            }

            internal static readonly SessionCubeDimContentDefReduction2 Instance = new SessionCubeDimContentDefReduction2();
        }


        /// <summary>
        /// Content form with the statement list and a second list stored in the third slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimContentDefReduction3 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction3()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> items_only = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                // Each list is reversed independently. With in2 = [b; a] and in4 = [y; x], the
                // node is ContentDefinition(List[a; b], Null, List[x; y], Null).
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(items_only)), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeDimContentDefReduction3 Instance = new SessionCubeDimContentDefReduction3();
        }


        /// <summary>
        /// Content form combining the two lists with a fourth-slot value.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimContentDefReduction4 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction4()
            {
            }

            /// <summary>
            /// This is SessionCubeDimContentDefReduction3 plus input 8 in the fourth slot. The string at input 6 is read but does
            /// not enter the node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> items_only = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                string name = (string)parseState.GetInput(6);
                Ast.stmt id = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                // Slot two is the only Null left, and slots one and three hold reversed lists as
                // in SessionCubeDimContentDefReduction3.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(items_only)), id);
            }

            internal static readonly SessionCubeDimContentDefReduction4 Instance = new SessionCubeDimContentDefReduction4();
        }


        /// <summary>
        /// Content form with the statement list and a second list stored in the second slot.
        /// </summary>
        [Serializable]
        internal sealed class SessionCubeDimContentDefReduction5 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction5()
            {
            }

            /// <summary>
            /// Input 4 here fills the second slot, whereas in SessionCubeDimContentDefReduction3 the same position fills the third.
            /// The rule that fired decides which.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> layout_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                // The result is ContentDefinition(List(reversed in2), List(reversed in4), Null,
                // Null). With in4 = [y; x], the second slot holds [x; y].
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(layout_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly SessionCubeDimContentDefReduction5 Instance = new SessionCubeDimContentDefReduction5();
        }


        [Serializable]
        internal sealed partial class SessionCubeDimContentDefReduction6 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// The empty internal constructor keeps construction of this action inside the assembly
            /// and does no work of its own.
            /// </summary>
            [DebuggerNonUserCode]
            internal SessionCubeDimContentDefReduction6()
            {
            }
        }
    }
}
