/*
 * Builds Ast stmt nodes for function-call rules when the parser reduces them. Each nested class is
 * a stateless FSharpFunc over IParseState. Its Invoke reads the rule's semantic values by 1-based
 * position and returns the new node boxed as object. Most actions take the argument list at
 * position 3, reverse it, and pair it with a function-kind case in stmt.NewFunction. The
 * no-argument forms use an empty list instead, and two actions append a trailing name as the last
 * argument. Each class keeps one static Instance that is reused for every reduction of its rule.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using static Pelvazo.Mdx.Parser.Ast;

namespace Pelvazo.Mdx.Parser
{
	public static partial class Pars
	{
		/// <summary>
		/// Reduction action for StrToValue with an argument list. Most classes below have this same
		/// shape and differ only in the kind case they pass to stmt.NewFunction.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction99 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			/// <summary>
			/// Takes nothing and stores nothing, so every Invoke on any instance depends only on
			/// the parse state it is given.
			/// </summary>
			[DebuggerNonUserCode]
			internal FunctionReduction99()
			{
			}

			/// <summary>
			/// GetInput numbers the matched right-hand-side symbols from 1. Position 1 holds a
			/// string and position 3 holds the boxed argument list; positions 2 and 4 are never
			/// read.
			/// </summary>
			public override object Invoke(IParseState parseState)
			{
				// The cast throws InvalidCastException if position 1 holds a non-string value; a
				// null value passes the cast.
				string str = (string)parseState.GetInput(1);
				// UnboxGeneric turns the boxed semantic value back into FSharpList<stmt>. A value
				// of any other type raises an exception here, before any node is built.
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// The argument list is held last-argument-first, as the Cons in
				// FunctionReduction100 also relies on, so Reverse restores source order. Arguments
				// a, b, c stored as [c; b; a] come out as [a; b; c]. The kind case is created with
				// a null payload, so the function is identified by its case alone.
				return stmt.NewFunction(stmt.NewFunctionStrToValue(null), ListModule.Reverse<stmt>(list));
			}

			/// <summary>
			/// One shared object for this rule. Invoke keeps no state between calls, so reusing
			/// this instance for every reduction gives the same results as allocating a new one.
			/// </summary>
			internal static readonly FunctionReduction99 Instance = new FunctionReduction99();
		}

		/// <summary>
		/// Reduction action for StrToValue when a name follows the argument list; the name is read
		/// at position 5 and becomes the final argument.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction100 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction100()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Position 5 holds the trailing name string. Like position 1, it must be a string
				// or null, or the cast throws.
				string str2 = (string)parseState.GetInput(5);
				// The name is wrapped as an AttributeElement so it can sit in the stmt list. Cons
				// puts it at the head of the reversed list, so after Reverse it is last: stored
				// [b; a] with name n becomes [n; b; a], then [a; b; n].
				return stmt.NewFunction(stmt.NewFunctionStrToValue(null), ListModule.Reverse<stmt>(FSharpList<stmt>.Cons(stmt.NewAttributeElement(str2), list)));
			}

			internal static readonly FunctionReduction100 Instance = new FunctionReduction100();
		}

		[Serializable]
		internal sealed class FunctionReduction101 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction101()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Sum node with the argument list restored to source order. An empty list at
				// position 3 gives a Sum node with zero arguments, because reversing an empty list
				// returns an empty list.
				return stmt.NewFunction(stmt.NewFunctionSum(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction101 Instance = new FunctionReduction101();
		}

		[Serializable]
		internal sealed class FunctionReduction102 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction102()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Var node; the arguments are reversed into source order exactly as in
				// FunctionReduction99.
				return stmt.NewFunction(stmt.NewFunctionVar(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction102 Instance = new FunctionReduction102();
		}

		[Serializable]
		internal sealed class FunctionReduction103 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction103()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// VarP is a separate kind case from Var, so tree consumers tell the two apart by
				// case, not by argument count or contents.
				return stmt.NewFunction(stmt.NewFunctionVarP(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction103 Instance = new FunctionReduction103();
		}

		[Serializable]
		internal sealed class FunctionReduction104 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction104()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Ancestor node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionAncestor(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction104 Instance = new FunctionReduction104();
		}

		/// <summary>
		/// This rule action is for ClosingPeriod written without arguments. The FunctionReduction106 action handles
		/// the form with arguments.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction105 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction105()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// The rule matched no argument list, so the node gets FSharpList<stmt>.Empty.
				// Consumers then see the same Function shape as the argued form, with zero
				// arguments.
				return stmt.NewFunction(stmt.NewFunctionClosingPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly FunctionReduction105 Instance = new FunctionReduction105();
		}

		[Serializable]
		internal sealed class FunctionReduction106 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction106()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Argued ClosingPeriod. The argument count is not checked here, so whatever count
				// the grammar accepts reaches the node unchanged.
				return stmt.NewFunction(stmt.NewFunctionClosingPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction106 Instance = new FunctionReduction106();
		}

		[Serializable]
		internal sealed class FunctionReduction107 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction107()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Cousin node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionCousin(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction107 Instance = new FunctionReduction107();
		}

		[Serializable]
		internal sealed class FunctionReduction108 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction108()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// LinkMember node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionLinkMember(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction108 Instance = new FunctionReduction108();
		}

		[Serializable]
		internal sealed class FunctionReduction109 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction109()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Members node. It uses the same position-3 list and reversal as the other argued
				// forms.
				return stmt.NewFunction(stmt.NewFunctionMembers(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction109 Instance = new FunctionReduction109();
		}

		/// <summary>
		/// This rule action is for OpeningPeriod without arguments. The FunctionReduction111 action covers the form
		/// with arguments.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction110 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction110()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// No argument list was matched, so the empty list is used. That avoids reading
				// position 3, which this rule does not have.
				return stmt.NewFunction(stmt.NewFunctionOpeningPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly FunctionReduction110 Instance = new FunctionReduction110();
		}

		[Serializable]
		internal sealed class FunctionReduction111 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction111()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Argued OpeningPeriod. Its arguments go through the same reversal as the argued
				// ClosingPeriod form.
				return stmt.NewFunction(stmt.NewFunctionOpeningPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction111 Instance = new FunctionReduction111();
		}

		/// <summary>
		/// This rule action is for ParallelPeriod without arguments. The FunctionReduction113 action covers the form
		/// with arguments.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction112 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction112()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// Empty list for the bare ParallelPeriod form, matching the shape of the argued
				// form with zero arguments.
				return stmt.NewFunction(stmt.NewFunctionParallelPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly FunctionReduction112 Instance = new FunctionReduction112();
		}

		[Serializable]
		internal sealed class FunctionReduction113 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction113()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Argued ParallelPeriod with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionParallelPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction113 Instance = new FunctionReduction113();
		}

		[Serializable]
		internal sealed class FunctionReduction114 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction114()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// StrToMember node built from the position-3 list alone, with no trailing name.
				return stmt.NewFunction(stmt.NewFunctionStrToMember(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction114 Instance = new FunctionReduction114();
		}

		/// <summary>
		/// This rule action is for StrToMember with a trailing name appended as the last argument.
		/// The FunctionReduction114 action covers the form without the name.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction115 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction115()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				string str2 = (string)parseState.GetInput(5);
				// Same append step as FunctionReduction100, tagged with the StrToMember kind. The
				// AttributeElement built from position 5 ends up as the last argument after
				// Reverse.
				return stmt.NewFunction(stmt.NewFunctionStrToMember(null), ListModule.Reverse<stmt>(FSharpList<stmt>.Cons(stmt.NewAttributeElement(str2), list)));
			}

			internal static readonly FunctionReduction115 Instance = new FunctionReduction115();
		}

		[Serializable]
		internal sealed class FunctionReduction116 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction116()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// ValidMeasure node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionValidMeasure(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction116 Instance = new FunctionReduction116();
		}

		[Serializable]
		internal sealed class FunctionReduction117 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction117()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// MemberToStr node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionMemberToStr(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction117 Instance = new FunctionReduction117();
		}

		[Serializable]
		internal sealed class FunctionReduction118 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction118()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// StrToSet node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionStrToSet(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction118 Instance = new FunctionReduction118();
		}

		[Serializable]
		internal sealed class FunctionReduction119 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction119()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// TupleToStr node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionTupleToStr(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction119 Instance = new FunctionReduction119();
		}

		/// <summary>
		/// This rule action is for UserName written with no parentheses at all. It builds a
		/// FunctionNoParamaters node, which is a different node kind from the empty-argument
		/// Function that FunctionReduction121 builds. Code that walks the tree must handle both.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction120 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction120()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				// Only position 1 exists for this rule, so no list is read or unboxed.
				string str = (string)parseState.GetInput(1);
				return stmt.NewFunctionNoParamaters(stmt.NewFunctionUserName(null));
			}

			internal static readonly FunctionReduction120 Instance = new FunctionReduction120();
		}

		[Serializable]
		internal sealed class FunctionReduction121 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction121()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// Empty list for the parenthesised but empty UserName call. This action reads only
				// position 1.
				return stmt.NewFunction(stmt.NewFunctionUserName(null), FSharpList<stmt>.Empty);
			}

			internal static readonly FunctionReduction121 Instance = new FunctionReduction121();
		}

		[Serializable]
		internal sealed class FunctionReduction122 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction122()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// IsAncestor node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionIsAncestor(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction122 Instance = new FunctionReduction122();
		}

		[Serializable]
		internal sealed class FunctionReduction123 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction123()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// IsEmpty node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionIsEmpty(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction123 Instance = new FunctionReduction123();
		}

		[Serializable]
		internal sealed class FunctionReduction124 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction124()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// IsGeneration node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionIsGeneration(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction124 Instance = new FunctionReduction124();
		}

		[Serializable]
		internal sealed class FunctionReduction125 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction125()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// IsLeaf node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionIsLeaf(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction125 Instance = new FunctionReduction125();
		}

		[Serializable]
		internal sealed class FunctionReduction126 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction126()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// IsSibling node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionIsSibling(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction126 Instance = new FunctionReduction126();
		}

		[Serializable]
		internal sealed class FunctionReduction127 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction127()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Dimensions node with its arguments reversed into source order.
				return stmt.NewFunction(stmt.NewFunctionDimensions(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction127 Instance = new FunctionReduction127();
		}

		/// <summary>
		/// This rule action is for Root without arguments. The FunctionReduction129 action covers the form with
		/// arguments.
		/// </summary>
		[Serializable]
		internal sealed class FunctionReduction128 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction128()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// Empty list for the bare Root form, giving a Function node with zero arguments.
				return stmt.NewFunction(stmt.NewFunctionRoot(null), FSharpList<stmt>.Empty);
			}

			internal static readonly FunctionReduction128 Instance = new FunctionReduction128();
		}

		[Serializable]
		internal sealed class FunctionReduction129 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction129()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Argued Root. The list is reversed here because it is stored last-argument-first.
				return stmt.NewFunction(stmt.NewFunctionRoot(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction129 Instance = new FunctionReduction129();
		}

		[Serializable]
		internal sealed class FunctionReduction130 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal FunctionReduction130()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// StrToTuple node with its arguments reversed into source order. This is the last
				// argued action that follows the FunctionReduction99 pattern.
				return stmt.NewFunction(stmt.NewFunctionStrToTuple(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly FunctionReduction130 Instance = new FunctionReduction130();
		}

		[Serializable]
		internal sealed partial class FunctionReduction131 : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			/// <summary>
			/// Takes no arguments and sets no state, like the constructors of the other reduction
			/// classes.
			/// </summary>
			[DebuggerNonUserCode]
			internal FunctionReduction131()
			{
			}
		}
	}
}
