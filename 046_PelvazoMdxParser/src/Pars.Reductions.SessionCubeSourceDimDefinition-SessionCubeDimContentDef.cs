using System;
using System.Diagnostics;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class sa : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds a dimension node from rule inputs 2, 3, 5 and 7. Inputs 4 and 6 are never
            /// read. The attribute id goes in the third slot and the second slot is a Null. This
            /// differs from sj, which reads the same positions but puts the id in the second slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                // NewDimension always takes six slots. Any clause this rule lacks is filled with a
                // Null node rather than a null reference, so every slot holds a stmt.
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(id), f, s, Ast.stmt.NewNull(null));
            }

            /// <summary>
            /// One shared instance serves every reduction of this rule. Invoke reads only from
            /// parseState and keeps no fields, so sharing it between parses carries no state
            /// across.
            /// </summary>
            internal static readonly sa djb = new sa();
        }


        [Serializable]
        internal sealed class sb : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sb()
            {
            }

            /// <summary>
            /// This is the sa shape plus input 8, which fills the sixth slot. The id still sits in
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
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewNull(null), Ast.stmt.NewAttributeElement(id), f, s, pick_span);
            }

            internal static readonly sb djc = new sb();
        }


        [Serializable]
        internal sealed class sc : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sc()
            {
            }

            /// <summary>
            /// Input 2 takes the first slot here, and the id takes the second. All four remaining
            /// slots are Null, so this is the shortest dimension form.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                return Ast.stmt.NewDimension(s, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly sc djd = new sc();
        }


        [Serializable]
        internal sealed class sd : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sd()
            {
            }

            /// <summary>
            /// Input 4 is read as a stmt and goes straight to the sixth slot. Slots three to five
            /// stay Null.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), s);
            }

            internal static readonly sd dje = new sd();
        }


        [Serializable]
        internal sealed class se : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal se()
            {
            }

            /// <summary>
            /// Input 4 is skipped and input 5 goes to the fifth slot. Compare sg, which reads the
            /// same positions but puts input 5 in the fourth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null));
            }

            internal static readonly se djf = new se();
        }


        [Serializable]
        internal sealed class sf : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sf()
            {
            }

            /// <summary>
            /// This follows se, with input 6 added in the sixth slot. It needs no skipped position
            /// between the two clause inputs, unlike si.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), f, s);
            }

            internal static readonly sf djg = new sf();
        }


        [Serializable]
        internal sealed class sg : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sg()
            {
            }

            /// <summary>
            /// Input 5 goes to the fourth slot here. In se the same input position lands in the
            /// fifth slot, so the grammar rule alone decides which clause it is.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly sg djh = new sg();
        }


        [Serializable]
        internal sealed class sh : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sh()
            {
            }

            /// <summary>
            /// This is sg plus input 6 in the sixth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, Ast.stmt.NewNull(null), s);
            }

            internal static readonly sh dji = new sh();
        }


        [Serializable]
        internal sealed class si : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal si()
            {
            }

            /// <summary>
            /// Inputs 5 and 7 fill the fourth and fifth slots. Input 6 is skipped.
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

            internal static readonly si djj = new si();
        }


        [Serializable]
        internal sealed class sj : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sj()
            {
            }

            /// <summary>
            /// This is si with input 8 added in the sixth slot, so all six slots come from the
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
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewNull(null), f, s, pick_span);
            }

            internal static readonly sj djk = new sj();
        }


        [Serializable]
        internal sealed class sk : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sk()
            {
            }

            /// <summary>
            /// Two identifiers, inputs 3 and 4, each become an attribute element in slots two and
            /// three, in that order. Swapping them changes the meaning of the node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly sk djl = new sk();
        }


        [Serializable]
        internal sealed class sl : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sl()
            {
            }

            /// <summary>
            /// This is the two-identifier form with input 5 placed directly in the sixth slot, not
            /// in the fourth or fifth.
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

            internal static readonly sl djm = new sl();
        }


        [Serializable]
        internal sealed class sm : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sm()
            {
            }

            /// <summary>
            /// With two identifiers, the clause starts at input 6, because input 5 is skipped. Here
            /// it fills the fifth slot.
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

            internal static readonly sm djn = new sm();
        }


        [Serializable]
        internal sealed class sn : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sn()
            {
            }

            /// <summary>
            /// This is sm plus input 7 in the sixth slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt f = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), Ast.stmt.NewNull(null), f, s);
            }

            internal static readonly sn djo = new sn();
        }


        [Serializable]
        internal sealed class so : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal so()
            {
            }

            /// <summary>
            /// Input 6 goes to the fourth slot here, while in sm the same position goes to the
            /// fifth. The two are told apart only by which rule fired.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), s, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly so djp = new so();
        }


        [Serializable]
        internal sealed class sp : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sp()
            {
            }

            /// <summary>
            /// Input 6 fills the fourth slot and input 7 fills the sixth, leaving the fifth as
            /// Null.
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

            internal static readonly sp djq = new sp();
        }


        [Serializable]
        internal sealed class sq : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sq()
            {
            }

            /// <summary>
            /// Inputs 6 and 8 fill the fourth and fifth slots. Input 7 is skipped.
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

            internal static readonly sq djr = new sq();
        }


        [Serializable]
        internal sealed class sr : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sr()
            {
            }

            /// <summary>
            /// This is the fullest dimension form. Inputs 6, 8 and 9 fill slots four to six, and
            /// only input 7 is skipped between them.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string me_name = (string)parseState.GetInput(1);
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string id = (string)parseState.GetInput(3);
                string id2 = (string)parseState.GetInput(4);
                Ast.stmt s = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                Ast.stmt pick_span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                Ast.stmt span = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(9));
                return Ast.stmt.NewDimension(arguments, Ast.stmt.NewAttributeElement(id), Ast.stmt.NewAttributeElement(id2), s, pick_span, span);
            }

            internal static readonly sr djs = new sr();
        }


        [Serializable]
        internal sealed class ss : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ss()
            {
            }

            /// <summary>
            /// This is a pass-through rule. The value of input 1 is returned unchanged as this
            /// rule's value.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt arguments = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return arguments;
            }

            internal static readonly ss djt = new ss();
        }


        [Serializable]
        internal sealed class st : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal st()
            {
            }

            /// <summary>
            /// Builds a content definition with only its first slot filled. The other three slots
            /// are Null nodes.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                // The list is reversed before it is wrapped. Removing Reverse would store the
                // items in the opposite order to the accumulated list.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly st dju = new st();
        }


        [Serializable]
        internal sealed class su : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal su()
            {
            }

            /// <summary>
            /// Input 2 supplies the items, and input 6 becomes the fourth slot as a stmt. Input 4
            /// is read as a string but is not placed in the node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                string name = (string)parseState.GetInput(4);
                Ast.stmt id = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // The second and third slots stay Null, and the fourth slot takes input 6.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), id);
            }

            internal static readonly su djv = new su();
        }


        [Serializable]
        internal sealed class sv : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sv()
            {
            }

            /// <summary>
            /// Input 4 is a second list. It fills the third slot, not the second, and is reversed
            /// just like the first list.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> items_only = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(items_only)), Ast.stmt.NewNull(null));
            }

            internal static readonly sv djw = new sv();
        }


        [Serializable]
        internal sealed class sw : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sw()
            {
            }

            /// <summary>
            /// This is sv plus input 8 in the fourth slot. The string at input 6 is read but does
            /// not enter the node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> items_only = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                string name = (string)parseState.GetInput(6);
                Ast.stmt id = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
                // Both lists are reversed separately, so each keeps its own order. The second slot
                // stays Null.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewNull(null), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(items_only)), id);
            }

            internal static readonly sw djx = new sw();
        }


        [Serializable]
        internal sealed class sx : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sx()
            {
            }

            /// <summary>
            /// Input 4 here fills the second slot, whereas in sv the same position fills the third.
            /// The rule that fired decides which.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> s_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                FSharpList<Ast.stmt> layout_list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                // Both lists are reversed before wrapping, and the third and fourth slots are
                // Null.
                return Ast.stmt.NewContentDefinition(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(s_list)), Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(layout_list)), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly sx djy = new sx();
        }


        [Serializable]
        internal sealed partial class sy : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal sy()
            {
            }
        }
    }
}
