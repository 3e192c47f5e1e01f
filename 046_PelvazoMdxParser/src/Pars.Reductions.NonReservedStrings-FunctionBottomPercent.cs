/*
 * Supplies the parser's reduction actions for non-reserved strings, function argument lists and
 * function calls. Each class is an F# function object from IParseState to object. Its Invoke reads
 * the values of right-hand-side symbols through the 1-based GetInput and returns the AST node or
 * list that becomes the reduced symbol's value. The FunctionParamaters actions build a call's
 * argument list newest-first, putting each new argument or a Null placeholder at the front. The
 * Function actions then take that list from symbol 3, reverse it once into source order and pair
 * it with a function tag, so the list actions have to run before the Function action that consumes
 * their result. The classes hold no state, and most expose one shared Instance.
 */
using FSharp.Text.Parsing;
using System;
using System.Linq;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>
        /// Reduction action that turns symbol 1 into an attribute element. The classes from NonReservedStringsReduction19
        /// through NonReservedStringsReduction51 repeat this body unchanged, so a change to how attribute elements are built
        /// has to be made in every one of them.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction18 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The constructor takes no arguments and sets nothing. DebuggerNonUserCode makes the
            /// debugger treat it as non-user code, so stepping passes over it by default.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction18()
            {
            }

            /// <summary>
            /// The parser calls this when the rule is reduced. The returned object becomes the
            /// value of the reduced symbol, and later actions read it back through GetInput and
            /// unbox it as Ast.stmt.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // GetInput is 1-based, so 1 is the leftmost symbol of the rule. The direct cast
                // requires that symbol's value to be a string; any other type throws
                // InvalidCastException here and stops the reduction.
                var element = (string)parseState.GetInput(1);
                // The node is returned boxed as object because of the FSharpFunc<IParseState,
                // object> signature. No other right-hand-side symbol is read.
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// The class has no fields, so one shared object can serve every reduction of this rule
            /// without a new allocation each time.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction18 Instance = new Pars.NonReservedStringsReduction18();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18: symbol 1 becomes an attribute element.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction19 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction19()
            {
            }

            /// <summary>
            /// Invoke keeps nothing between calls and reads only symbol 1, so the order in which
            /// reductions happen cannot change its result.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Only the first right-hand-side symbol is used. If the rule has more symbols,
                // this action ignores their values.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This read-only static field is set once, when the class is initialized. Callers
            /// share it rather than constructing new action objects.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction19 Instance = new Pars.NonReservedStringsReduction19();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction20 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction20()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // A token value that is not a string makes this cast throw, so the reduction is
                // abandoned instead of building an element.
                var element = (string)parseState.GetInput(1);
                // The element wraps the text exactly as read: this action does no trimming, case
                // change or quote handling.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction20 Instance = new Pars.NonReservedStringsReduction20();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction21 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The class has no fields, and that is what lets the single Instance below be shared
            /// across parses.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction21()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Index 1 is the first symbol of the rule, not a zero-based slot, so moving the
                // string to another position in the rule means changing this index.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction21 Instance = new Pars.NonReservedStringsReduction21();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction22 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction22()
            {
            }

            /// <summary>
            /// The result is boxed as object to match the FSharpFunc&lt;IParseState, object&gt;
            /// signature that every action in this class uses.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This is the only object of the class that is kept. Because Invoke reads all its
            /// input from the parse state argument, sharing it needs no locking of fields.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction22 Instance = new Pars.NonReservedStringsReduction22();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction23 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction23()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // The string cast is not a conversion: a non-string value is not turned into text
                // but makes the cast fail.
                var element = (string)parseState.GetInput(1);
                // The element is built from the same string value that was read. Because strings
                // are immutable, later parser steps cannot change it through the token value.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction23 Instance = new Pars.NonReservedStringsReduction23();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction24 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction24()
            {
            }

            /// <summary>
            /// The parse state is read and never written, so running this action leaves the
            /// parser's stacks as the caller left them.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This field is static and readonly, so it cannot be replaced after class
            /// initialization.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction24 Instance = new Pars.NonReservedStringsReduction24();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction25 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction25()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Symbol 1 must be a string-valued token. Swapping the rule's symbol order without
                // updating this index would cast the wrong value.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction25 Instance = new Pars.NonReservedStringsReduction25();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction26 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction26()
            {
            }

            /// <summary>
            /// Each call does one lookup and one construction, so its cost does not depend on the
            /// length of the input.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This shared instance is created the first time the class is initialized, not on each
            /// reduction.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction26 Instance = new Pars.NonReservedStringsReduction26();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction27 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction27()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // A direct cast is used rather than the F# unbox helper that the list actions use,
                // because the token value here is a plain string.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction27 Instance = new Pars.NonReservedStringsReduction27();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction28 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction28()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The rule's result is a single element node holding the text, not a list, unlike
                // the FunctionParamaters actions below.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction28 Instance = new Pars.NonReservedStringsReduction28();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction29 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction29()
            {
            }

            /// <summary>
            /// The return type is object, so the parser stores whatever comes back; the static type
            /// of the node is lost until a later action unboxes it.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// All reductions of this rule share this one object.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction29 Instance = new Pars.NonReservedStringsReduction29();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction30 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction30()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Reading an index larger than the rule's length is not guarded here, so the rule
                // this action serves must have at least one symbol.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction30 Instance = new Pars.NonReservedStringsReduction30();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction31 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction31()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The attribute element is the only node built. No position or range information
                // from the parse state is attached to it.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction31 Instance = new Pars.NonReservedStringsReduction31();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction32 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction32()
            {
            }

            /// <summary>
            /// Invoke can be called many times on the shared Instance, because it writes no field.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This shared action is created once per class, in the static field initializer.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction32 Instance = new Pars.NonReservedStringsReduction32();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction33 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction33()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // The cast happens before the node is built, so a failed cast means no node is
                // created for this reduction.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction33 Instance = new Pars.NonReservedStringsReduction33();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction34 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction34()
            {
            }

            /// <summary>
            /// The method is an override of FSharpFunc.Invoke, so calling the object as an F#
            /// function runs this body.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// The field is internal, so it is reachable only within this assembly.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction34 Instance = new Pars.NonReservedStringsReduction34();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction35 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction35()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Only the string value of symbol 1 is read. Start and end positions of the symbol
                // are not looked up.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction35 Instance = new Pars.NonReservedStringsReduction35();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction36 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction36()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The node holds only the string, so two reductions over the same text give nodes
                // with equal contents.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction36 Instance = new Pars.NonReservedStringsReduction36();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction37 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction37()
            {
            }

            /// <summary>
            /// Nothing in this body depends on earlier reductions, so it can run at any point in a
            /// parse.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// The object is shared and has no state, so reusing it across parses carries nothing
            /// from one parse to the next.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction37 Instance = new Pars.NonReservedStringsReduction37();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction38 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction38()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // A null token value passes the string cast unchanged and reaches
                // NewAttributeElement as null.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction38 Instance = new Pars.NonReservedStringsReduction38();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction39 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction39()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // Built in one call with no intermediate list, unlike the argument-list actions
                // further down.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction39 Instance = new Pars.NonReservedStringsReduction39();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction40 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction40()
            {
            }

            /// <summary>
            /// The parse state is the only input. No field or static state outside the parse state
            /// is consulted.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// Static readonly singleton: the class is sealed, so no subclass can alter the
            /// behavior that sharing relies on.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction40 Instance = new Pars.NonReservedStringsReduction40();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction41 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction41()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Symbol 1 must carry a string-valued token. A nonterminal whose value is an
                // Ast.stmt would fail this cast.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction41 Instance = new Pars.NonReservedStringsReduction41();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction42 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction42()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The returned node becomes the value of the reduced nonterminal for the rules
                // above it to read.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction42 Instance = new Pars.NonReservedStringsReduction42();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction43 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction43()
            {
            }

            /// <summary>
            /// This body reads one symbol and returns one node, and performs no other work on the
            /// parse state.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// A single object per class is enough, because Invoke's result depends only on its
            /// argument.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction43 Instance = new Pars.NonReservedStringsReduction43();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction44 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction44()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // GetInput returns object, so a cast is needed before the value can be passed as a
                // string.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction44 Instance = new Pars.NonReservedStringsReduction44();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction45 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction45()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The node wraps the string read from symbol 1 and nothing else.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction45 Instance = new Pars.NonReservedStringsReduction45();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction46 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction46()
            {
            }

            /// <summary>
            /// No exceptions are caught here, so a failing cast surfaces to the parser's caller.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// The static field is initialized once per application domain when the class is first
            /// used.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction46 Instance = new Pars.NonReservedStringsReduction46();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction47 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction47()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Position 1 is read even when the rule could have a single symbol, since GetInput
                // counts from 1.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction47 Instance = new Pars.NonReservedStringsReduction47();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction48 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction48()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // The node is handed back without further checks, so an empty string becomes an
                // element with empty text.
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction48 Instance = new Pars.NonReservedStringsReduction48();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction49 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction49()
            {
            }

            /// <summary>
            /// The action works the same for every input: it reads the string and wraps it.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// This field is the object to reuse when this reduction is needed; it is not copied
            /// per use.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction49 Instance = new Pars.NonReservedStringsReduction49();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction50 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction50()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // The value read is used only once, as the argument to NewAttributeElement.
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.NonReservedStringsReduction50 Instance = new Pars.NonReservedStringsReduction50();
        }

        /// <summary>
        /// Same reduction as NonReservedStringsReduction18, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class NonReservedStringsReduction51 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NonReservedStringsReduction51()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                // This is the last of the attribute-element actions in this file; the
                // argument-list actions follow.
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// As in the other actions, the one shared object is created by the static initializer.
            /// </summary>
            internal static readonly Pars.NonReservedStringsReduction51 Instance = new Pars.NonReservedStringsReduction51();
        }

        /// <summary>
        /// Starts an argument list from one argument: symbol 1's stmt becomes a one-element list,
        /// the seed that FunctionParamatersReduction4 and FunctionParamatersReduction5 later extend
        /// at the front.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionParamatersReduction1 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionParamatersReduction1()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // UnboxGeneric turns the boxed symbol value back into Ast.stmt, and a value of
                // another type fails here. The list actions use this F# unbox helper, not a C#
                // cast.
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                // For argument x the result is [x]. Reversing a one-element list in a Function
                // action leaves it as [x].
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly Pars.FunctionParamatersReduction1 Instance = new Pars.FunctionParamatersReduction1();
        }

        /// <summary>
        /// Produces a list of two Null placeholders without reading any symbol, so the rule it
        /// serves contributes two empty argument slots.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionParamatersReduction2 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionParamatersReduction2()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Both entries are separate NewNull(null) values. After a Function action reverses
                // the list it is still two Nulls, since the slots are alike.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty));
            }

            internal static readonly Pars.FunctionParamatersReduction2 Instance = new Pars.FunctionParamatersReduction2();
        }

        /// <summary>
        /// Starts a list whose first argument slot is empty: symbol 2's stmt is placed in front of
        /// a single Null, and symbol 1 is not read.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionParamatersReduction3 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionParamatersReduction3()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Symbol 2 is read here, not symbol 1, so the argument is expected in the second
                // position of this rule.
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // The list is kept newest-first, so [x; Null] here becomes [Null; x] once a
                // Function action reverses it. The empty slot then ends up as the first argument
                // and x as the second.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty));
            }

            internal static readonly Pars.FunctionParamatersReduction3 Instance = new Pars.FunctionParamatersReduction3();
        }

        /// <summary>
        /// Extends an existing argument list: symbol 1 is the list built so far, symbol 3 is the
        /// next argument, and symbol 2 is not read.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionParamatersReduction4 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionParamatersReduction4()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Symbol 1 must hold the FSharpList<Ast.stmt> returned by an earlier
                // FunctionParamaters action; a single stmt here would fail to unbox.
                var list = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // Consing onto the front takes constant time and leaves the earlier list
                // unchanged, which is why the lists are kept newest-first and reversed only once
                // at the end. For example, list [b; a] and argument c give [c; b; a], which a
                // Function action reverses to [a; b; c].
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, list);
            }

            internal static readonly Pars.FunctionParamatersReduction4 Instance = new Pars.FunctionParamatersReduction4();
        }

        /// <summary>
        /// Extends an existing list with an empty argument slot by putting a Null in front of
        /// symbol 1's list.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionParamatersReduction5 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionParamatersReduction5()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var list = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                // [b; a] becomes [Null; b; a], which reverses to [a; b; Null], so the empty slot
                // comes after the arguments already read.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), list);
            }

            internal static readonly Pars.FunctionParamatersReduction5 Instance = new Pars.FunctionParamatersReduction5();
        }

        /// <summary>
        /// Builds a function call node tagged as an existing function, using the argument list at
        /// symbol 3.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction1 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction1()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // The symbol 1 value is read with a direct string cast, which throws if it holds
                // another type.
                var name = (string)parseState.GetInput(1);
                // Symbol 3 holds the list produced by the FunctionParamaters actions, stored
                // newest-first. Every action in this file that builds such a list returns at least
                // one element.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversing restores source order before the list is stored in the node, and the
                // function tag is built with a null argument. For example, stored [c; b; a] gives
                // arguments [a; b; c].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExisting(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// A shared stateless action; each Invoke call builds a fresh node from the parse
            /// state.
            /// </summary>
            internal static readonly Pars.FunctionReduction1 Instance = new Pars.FunctionReduction1();
        }

        /// <summary>
        /// Builds an AddCalculatedMembers call. It has the same shape as FunctionReduction1, and only the function
        /// tag differs.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction2 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction2()
            {
            }

            /// <summary>
            /// Symbol 2 is skipped, as in every Function action here, so the argument list must be
            /// the third symbol on the rule's right-hand side.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                // The unbox expects the list type. If symbol 3 held a single stmt rather than a
                // list, this would fail instead of building a call.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed for the same reason as in FunctionReduction1: the stored list is newest-first.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAddCalculatedMembers(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// One shared object serves every reduction of this rule.
            /// </summary>
            internal static readonly Pars.FunctionReduction2 Instance = new Pars.FunctionReduction2();
        }

        /// <summary>
        /// Builds an Ancestors call. It has the same shape as FunctionReduction1, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction3 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction3()
            {
            }

            /// <summary>
            /// Every call builds a new node, and nothing is cached on the shared Instance, so
            /// repeated reductions do not share argument lists.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                // The list comes from the FunctionParamaters actions, so empty slots appear as
                // Null entries rather than being left out.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Arguments p, q arrive as [q; p] and are stored as [p; q].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAncestors(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// A static readonly singleton, created once when the class is initialized.
            /// </summary>
            internal static readonly Pars.FunctionReduction3 Instance = new Pars.FunctionReduction3();
        }

        /// <summary>
        /// Builds an Ascendants call. It has the same shape as FunctionReduction1, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction4 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction4()
            {
            }

            /// <summary>
            /// This uses the same symbol positions as the other Function actions: 1 for the name
            /// text and 3 for the list.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                // A list of length one passes through the reversal unchanged, so a single-argument
                // call keeps that argument in place.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The tag value is built anew with a null argument on each reduction.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAscendants(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// This one shared object handles every reduction of this rule.
            /// </summary>
            internal static readonly Pars.FunctionReduction4 Instance = new Pars.FunctionReduction4();
        }

        /// <summary>
        /// Builds an Axis call. It has the same shape as FunctionReduction1, and only the function tag differs.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction5 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction5()
            {
            }

            /// <summary>
            /// Only symbols 1 and 3 are read, and the parse state is not modified.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                // A list produced by FunctionParamatersReduction2 arrives as two Null entries, and
                // the node then holds two empty arguments.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversal happens here, not in the list actions, because the list actions only
                // ever add at the front.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAxis(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// One shared object stands for this action.
            /// </summary>
            internal static readonly Pars.FunctionReduction5 Instance = new Pars.FunctionReduction5();
        }

        /// <summary>
        /// Builds a BottomCount call. It has the same shape as FunctionReduction1, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class FunctionReduction6 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction6()
            {
            }

            /// <summary>
            /// The returned node is boxed as object and becomes the value of the reduced
            /// nonterminal.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                // If the list came from FunctionParamatersReduction5, its Null is at the head here
                // and moves to the end after reversal.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // [q; p] is stored as [p; q] under the BottomCount tag.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionBottomCount(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            /// <summary>
            /// The static readonly field means the same object is returned on every access.
            /// </summary>
            internal static readonly Pars.FunctionReduction6 Instance = new Pars.FunctionReduction6();
        }

        [System.Serializable]
        internal sealed partial class FunctionReduction7 : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Action that builds a BottomPercent call. It has the same shape as FunctionReduction1, and only the
            /// function tag differs.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal FunctionReduction7()
            {
            }

            /// <summary>
            /// This follows the same steps as the other Function actions. Symbol 2 is not read, so
            /// the argument list must be the third symbol.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // The string cast throws if symbol 1 holds a non-string value, and in that case no
                // node is built.
                string name = (string)parseState.GetInput(1);
                // The list is newest-first here. For example, FunctionParamatersReduction3's [x;
                // Null] arrives in that order.
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // After reversal [x; Null] becomes [Null; x], so the node's first argument is the
                // empty slot and its second is x.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionBottomPercent(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }
        }
    }
}
