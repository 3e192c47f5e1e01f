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
		/// This is a rule action for a StrToValue call with an argument list. Each action in this
		/// file is a stateless FSharpFunc kept as a single static instance, and it returns the node
		/// boxed as object, as the parser tables expect.
		/// </summary>
		[Serializable]
		internal sealed class ajv : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			/// <summary>
			/// Marking the constructor as non-user code keeps the debugger from stepping into it.
			/// </summary>
			[DebuggerNonUserCode]
			internal ajv()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				// Input 1 holds the function-name token. This action reads it but does not pass it
				// on, because the node kind alone identifies the function.
				string str = (string)parseState.GetInput(1);
				// UnboxGeneric fails at run time if input 3 is not an FSharpList of stmt. The
				// grammar rule must therefore bind its argument-list symbol at that position.
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// The argument list at input 3 holds the arguments newest first, and Reverse puts
				// them back in source order. For f(a, b, c) the list [c; b; a] becomes [a; b; c].
				// Dropping the Reverse would hand every consumer its arguments backwards.
				return stmt.NewFunction(stmt.NewFunctionStrToValue(null), ListModule.Reverse<stmt>(list));
			}

			/// <summary>
			/// This is the shared instance the parser tables refer to. The class keeps no state, so
			/// one instance serves every parse.
			/// </summary>
			internal static readonly ajv eav = new ajv();
		}

		/// <summary>
		/// This rule action is for StrToValue with an argument list and a trailing name. The name
		/// comes from input 5 and is added as an extra argument.
		/// </summary>
		[Serializable]
		internal sealed class ajw : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ajw()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// Input 5 is cast straight to string, so the grammar must place a string-valued
				// symbol at that position.
				string str2 = (string)parseState.GetInput(5);
				// The trailing name is consed onto the head of the still-reversed list, so the
				// single Reverse both restores source order and places it last. For arguments a,
				// b, c and name n, the list [c; b; a] becomes [n; c; b; a], then [a; b; c; n].
				// Reversing first and then consing would put n first instead.
				return stmt.NewFunction(stmt.NewFunctionStrToValue(null), ListModule.Reverse<stmt>(FSharpList<stmt>.Cons(stmt.NewAttributeElement(str2), list)));
			}

			internal static readonly ajw eaw = new ajw();
		}

		[Serializable]
		internal sealed class ajx : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ajx()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a Sum node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionSum(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ajx eax = new ajx();
		}

		[Serializable]
		internal sealed class ajy : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ajy()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a Var node whose arguments are restored to source order.
				return stmt.NewFunction(stmt.NewFunctionVar(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ajy eay = new ajy();
		}

		[Serializable]
		internal sealed class ajz : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ajz()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a VarP node whose arguments are restored to source order.
				return stmt.NewFunction(stmt.NewFunctionVarP(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ajz eaz = new ajz();
		}

		[Serializable]
		internal sealed class aka : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal aka()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an Ancestor node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionAncestor(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly aka eba = new aka();
		}

		/// <summary>
		/// This rule action is for ClosingPeriod written without arguments. The akc action handles
		/// the form with arguments.
		/// </summary>
		[Serializable]
		internal sealed class akb : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akb()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// This form has no argument list, so it builds an explicit empty list rather than
				// reading input 3. It yields the same Function node shape as the form with
				// arguments, just with zero arguments.
				return stmt.NewFunction(stmt.NewFunctionClosingPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly akb ebb = new akb();
		}

		/// <summary>
		/// This rule action is for ClosingPeriod with arguments, given in source order through
		/// Reverse.
		/// </summary>
		[Serializable]
		internal sealed class akc : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akc()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				return stmt.NewFunction(stmt.NewFunctionClosingPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akc ebc = new akc();
		}

		[Serializable]
		internal sealed class akd : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akd()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a Cousin node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionCousin(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akd ebd = new akd();
		}

		[Serializable]
		internal sealed class ake : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ake()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a LinkMember node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionLinkMember(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ake ebe = new ake();
		}

		[Serializable]
		internal sealed class akf : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akf()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a Members node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionMembers(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akf ebf = new akf();
		}

		/// <summary>
		/// This rule action is for OpeningPeriod without arguments. The akh action covers the form
		/// with arguments.
		/// </summary>
		[Serializable]
		internal sealed class akg : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akg()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				return stmt.NewFunction(stmt.NewFunctionOpeningPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly akg ebg = new akg();
		}

		[Serializable]
		internal sealed class akh : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akh()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				return stmt.NewFunction(stmt.NewFunctionOpeningPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akh ebh = new akh();
		}

		/// <summary>
		/// This rule action is for ParallelPeriod without arguments. The akj action covers the form
		/// with arguments.
		/// </summary>
		[Serializable]
		internal sealed class aki : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal aki()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				return stmt.NewFunction(stmt.NewFunctionParallelPeriod(null), FSharpList<stmt>.Empty);
			}

			internal static readonly aki ebi = new aki();
		}

		[Serializable]
		internal sealed class akj : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akj()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				return stmt.NewFunction(stmt.NewFunctionParallelPeriod(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akj ebj = new akj();
		}

		[Serializable]
		internal sealed class akk : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akk()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a StrToMember node without a trailing name.
				return stmt.NewFunction(stmt.NewFunctionStrToMember(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akk ebk = new akk();
		}

		/// <summary>
		/// This rule action is for StrToMember with a trailing name appended as the last argument.
		/// The akk action covers the form without the name.
		/// </summary>
		[Serializable]
		internal sealed class akl : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akl()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				string str2 = (string)parseState.GetInput(5);
				// This follows the same order as the StrToValue rule with a name. The name is
				// wrapped as an AttributeElement and consed before the Reverse, so it becomes the
				// last argument. For arguments x, y and name n, the list [y; x] becomes [n; y; x],
				// then [x; y; n].
				return stmt.NewFunction(stmt.NewFunctionStrToMember(null), ListModule.Reverse<stmt>(FSharpList<stmt>.Cons(stmt.NewAttributeElement(str2), list)));
			}

			internal static readonly akl ebl = new akl();
		}

		[Serializable]
		internal sealed class akm : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akm()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a ValidMeasure node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionValidMeasure(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akm ebm = new akm();
		}

		[Serializable]
		internal sealed class akn : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akn()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a MemberToStr node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionMemberToStr(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akn ebn = new akn();
		}

		[Serializable]
		internal sealed class ako : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ako()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a StrToSet node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionStrToSet(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ako ebo = new ako();
		}

		[Serializable]
		internal sealed class akp : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akp()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a TupleToStr node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionTupleToStr(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akp ebp = new akp();
		}

		/// <summary>
		/// This rule action is for UserName written with no parentheses at all. It builds a
		/// FunctionNoParamaters node, which is a different node kind from the empty-argument
		/// Function that akr builds. Code that walks the tree must handle both.
		/// </summary>
		[Serializable]
		internal sealed class akq : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akq()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				// This uses a separate node case, not NewFunction with an empty list. Changing it
				// would merge two syntaxes that the tree currently keeps apart.
				return stmt.NewFunctionNoParamaters(stmt.NewFunctionUserName(null));
			}

			internal static readonly akq ebq = new akq();
		}

		/// <summary>
		/// This rule action is for UserName written with empty parentheses. It yields a Function
		/// node whose argument list is empty.
		/// </summary>
		[Serializable]
		internal sealed class akr : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akr()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				return stmt.NewFunction(stmt.NewFunctionUserName(null), FSharpList<stmt>.Empty);
			}

			internal static readonly akr ebr = new akr();
		}

		[Serializable]
		internal sealed class aks : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal aks()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an IsAncestor node. Argument order matters here, so the Reverse must
				// stay.
				return stmt.NewFunction(stmt.NewFunctionIsAncestor(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly aks ebs = new aks();
		}

		[Serializable]
		internal sealed class akt : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akt()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an IsEmpty node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionIsEmpty(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akt ebt = new akt();
		}

		[Serializable]
		internal sealed class aku : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal aku()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an IsGeneration node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionIsGeneration(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly aku ebu = new aku();
		}

		[Serializable]
		internal sealed class akv : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akv()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an IsLeaf node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionIsLeaf(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akv ebv = new akv();
		}

		[Serializable]
		internal sealed class akw : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akw()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds an IsSibling node. Argument order matters, so the Reverse must stay.
				return stmt.NewFunction(stmt.NewFunctionIsSibling(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akw ebw = new akw();
		}

		[Serializable]
		internal sealed class akx : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akx()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a Dimensions node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionDimensions(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akx ebx = new akx();
		}

		/// <summary>
		/// This rule action is for Root without arguments. The akz action covers the form with
		/// arguments.
		/// </summary>
		[Serializable]
		internal sealed class aky : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal aky()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				return stmt.NewFunction(stmt.NewFunctionRoot(null), FSharpList<stmt>.Empty);
			}

			internal static readonly aky eby = new aky();
		}

		[Serializable]
		internal sealed class akz : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal akz()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				return stmt.NewFunction(stmt.NewFunctionRoot(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly akz ebz = new akz();
		}

		[Serializable]
		internal sealed class ala : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal ala()
			{
			}

			public override object Invoke(IParseState parseState)
			{
				string str = (string)parseState.GetInput(1);
				FSharpList<stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<stmt>>(parseState.GetInput(3));
				// This builds a StrToTuple node whose arguments are in source order.
				return stmt.NewFunction(stmt.NewFunctionStrToTuple(null), ListModule.Reverse<stmt>(list));
			}

			internal static readonly ala eca = new ala();
		}

		[Serializable]
		internal sealed partial class alb : Microsoft.FSharp.Core.FSharpFunc<IParseState, object>
		{
			[DebuggerNonUserCode]
			internal alb()
			{
			}
		}
	}
}
