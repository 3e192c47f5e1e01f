/*
 * Each class is a parser reduction action that turns one matched function-call rule into a boxed
 * Ast.stmt.Function node. The parser calls Invoke with the state of the rule just matched, and the
 * action reads the right-hand-side values by 1-based position: position 3 for the argument list
 * and, in the attribute forms, position 5 for an attribute string. The node pairs a function-kind
 * case, built with null, with that argument list, which is reversed before it is stored. Attribute
 * forms put an AttributeElement on the front of the list before reversing, so it ends up last.
 * Each class keeps one readonly _instance created at type initialization.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class FunctionReduction7 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// One shared instance, created when the type is initialized; because the field is readonly,
      /// every reader gets the same object for the life of the process.
      /// </summary>
      internal static readonly Pars.FunctionReduction7 _instance = new Pars.FunctionReduction7();
    }
    
    /// <summary>
    /// Marked serializable so the action, as an FSharpFunc value, can be serialized along with
    /// whatever holds it; the class declares no instance fields, so no per-object state is written.
    /// </summary>
    [global::System.Serializable]
    internal sealed class BottomSumReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// The constructor only runs the FSharpFunc base constructor; the attribute makes the
      /// debugger step over it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal BottomSumReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Runs when the parser reduces this rule. Values are read by 1-based position in the matched
      /// right-hand side, and positions 2 and 4 are never read. The result goes out boxed as
      /// object, because the FSharpFunc&lt;IParseState, object&gt; base fixes that return type.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        // UnboxGeneric casts the value at position 3 to an F# list of statements; a value of
        // another type makes the call throw, and this reduction fails.
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Reversing gives the tree the opposite order from the list at position 3: [c; b; a] is
        // stored as [a; b; c]. The kind case is built with null, so every operand of the call
        // lives in the list.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionBottomSum(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      /// <summary>
      /// Same pattern as every other action here: one readonly instance, so reading the field never
      /// allocates.
      /// </summary>
      internal static readonly Pars.BottomSumReduction _instance = new Pars.BottomSumReduction();
    }
    
    [global::System.Serializable]
    internal sealed class CrossjoinReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal CrossjoinReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Same shape as the BottomSum action, and only the kind case differs. A new function in this
      /// style needs a copy of this pattern with that one case changed.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // ListModule.Reverse returns a new list and leaves stmts as it was. An empty list at
        // position 3 gives a node with an empty argument list.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionCrossjoin(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.CrossjoinReduction _instance = new Pars.CrossjoinReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DescendantsReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DescendantsReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Reads the same positions as the actions above, 1 and 3, so the rule must supply at least
      /// three symbols for GetInput(3) to find the list.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // With a single argument [x], reversing changes nothing and the node holds [x]. Order
        // matters only once there are two or more arguments.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDescendants(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DescendantsReduction _instance = new Pars.DescendantsReduction();
    }

    [global::System.Serializable]
    internal sealed class DescendantsWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DescendantsWithAttributeReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Uses the same NewFunctionDescendants case as DescendantsReduction. The two rules produce
      /// the same node kind and differ only by the extra AttributeElement at the end of the
      /// argument list.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // The value at position 5 is cast to string. A non-string value throws
        // InvalidCastException, while null passes the cast and reaches NewAttributeElement
        // unchanged.
        string attribute = ((string)parseState.GetInput(5));
        // Cons puts the attribute at the head and the reversal then moves it to the tail. Traced:
        // stmts [s2; s1] becomes [attr; s2; s1], then [s1; s2; attr]. A consumer can therefore
        // find the attribute as the last argument.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDescendants(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.DescendantsWithAttributeReduction _instance = new Pars.DescendantsWithAttributeReduction();
    }

    [global::System.Serializable]
    internal sealed class DistinctReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DistinctReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Follows the plain pattern with no attribute: position 3 only, reversed, under the Distinct
      /// case.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // An empty list at position 3 still yields a Function node with no arguments. No argument
        // count is checked here, so any limit on arity is enforced elsewhere or not at all.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDistinct(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DistinctReduction _instance = new Pars.DistinctReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownLevelReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownLevelReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // The first element of the stored list is the last element of the list at position 3. For
        // example [z; y; x] is stored as [x; y; z].
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownLevel(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownLevelReduction _instance = new Pars.DrilldownLevelReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownLevelBottomReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownLevelBottomReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Same pattern as DrilldownLevelReduction, with its own kind case. The bottom and top
      /// variants below differ only in that case.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Arguments are reversed exactly as in the other level variants, so code that reads the
        // tree sees them in one order across the whole family.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownLevelBottom(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownLevelBottomReduction _instance = new Pars.DrilldownLevelBottomReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownLevelTopReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownLevelTopReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Only NewFunctionDrilldownLevelTop differs from the two actions above; the argument
        // handling is identical.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownLevelTop(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownLevelTopReduction _instance = new Pars.DrilldownLevelTopReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Plain form of the member drilldown. Its attribute form, next, shares this kind case and
        // adds one trailing AttributeElement.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMember(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownMemberReduction _instance = new Pars.DrilldownMemberReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberWithAttributeReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Position 5 must hold a string, or the cast throws. Positions 2 and 4 are skipped as in
        // every action here.
        string attribute = ((string)parseState.GetInput(5));
        // With stmts [m2; m1] and attribute a, Cons gives [a; m2; m1] and Reverse gives [m1; m2;
        // a]. The attribute always sits after every argument taken from position 3.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMember(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.DrilldownMemberWithAttributeReduction _instance = new Pars.DrilldownMemberWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberBottomReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberBottomReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Bottom member variant without an attribute; the argument list is stored reversed, as in
        // the plain member form.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMemberBottom(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownMemberBottomReduction _instance = new Pars.DrilldownMemberBottomReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberBottomWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberBottomWithAttributeReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        string attribute = ((string)parseState.GetInput(5));
        // Same Cons-then-Reverse step as the other attribute forms. An empty stmts gives just
        // [AttributeElement(attribute)], a one-element list.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMemberBottom(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.DrilldownMemberBottomWithAttributeReduction _instance = new Pars.DrilldownMemberBottomWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberTopReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberTopReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Top member variant without an attribute. It differs from DrilldownMemberReduction only
        // in the kind case.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMemberTop(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrilldownMemberTopReduction _instance = new Pars.DrilldownMemberTopReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrilldownMemberTopWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrilldownMemberTopWithAttributeReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        string attribute = ((string)parseState.GetInput(5));
        // The attribute is wrapped in an AttributeElement statement so it fits in the same
        // FSharpList<Ast.stmt> as the other arguments. The result is stmts reversed, then the
        // attribute.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrilldownMemberTop(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.DrilldownMemberTopWithAttributeReduction _instance = new Pars.DrilldownMemberTopWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrillupLevelReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrillupLevelReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Drill-up level action: position 3 reversed under the DrillupLevel case. There is no
        // attribute form for this kind in this set.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrillupLevel(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrillupLevelReduction _instance = new Pars.DrillupLevelReduction();
    }
    
    [global::System.Serializable]
    internal sealed class DrillupMemberReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal DrillupMemberReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Drill-up member action: same steps as the level form with its own case.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionDrillupMember(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.DrillupMemberReduction _instance = new Pars.DrillupMemberReduction();
    }
    
    [global::System.Serializable]
    internal sealed class ExceptReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ExceptReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Plain Except. With two operands delivered as [b; a], the node stores [a; b], so the
        // reversal alone decides which operand comes first.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExcept(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.ExceptReduction _instance = new Pars.ExceptReduction();
    }
    
    [global::System.Serializable]
    internal sealed class ExceptWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ExceptWithAttributeReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Reads positions 1, 3 and 5 in that order. Each read is independent, so a bad value at
      /// position 5 throws only after the list at position 3 has been unboxed.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        string attribute = ((string)parseState.GetInput(5));
        // Attribute placement follows the same trace as the other attribute forms: [b; a] plus
        // attr becomes [a; b; attr].
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExcept(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.ExceptWithAttributeReduction _instance = new Pars.ExceptWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class ExistsReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ExistsReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Exists action; its arguments are stored in reversed order from position 3.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExists(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.ExistsReduction _instance = new Pars.ExistsReduction();
    }
    
    [global::System.Serializable]
    internal sealed class ExtractReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ExtractReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Extract action, with the same steps and its own kind case.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExtract(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.ExtractReduction _instance = new Pars.ExtractReduction();
    }
    
    [global::System.Serializable]
    internal sealed class FilterReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal FilterReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Filter action. With [cond; set] at position 3, the node stores [set; cond]; the names
        // are placeholders, only the swap is shown by the code.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionFilter(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.FilterReduction _instance = new Pars.FilterReduction();
    }
    
    [global::System.Serializable]
    internal sealed class GenerateReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal GenerateReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Generate action; no extra values beyond the argument list are read.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionGenerate(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.GenerateReduction _instance = new Pars.GenerateReduction();
    }
    
    [global::System.Serializable]
    internal sealed class HeadReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal HeadReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Head action. Any count check on its arguments is left to code that reads the tree.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionHead(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.HeadReduction _instance = new Pars.HeadReduction();
    }
    
    [global::System.Serializable]
    internal sealed class HierarchizeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal HierarchizeReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Plain Hierarchize. Its attribute form below reuses NewFunctionHierarchize, so both
        // produce the same kind of node.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionHierarchize(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.HierarchizeReduction _instance = new Pars.HierarchizeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class HierarchizeWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal HierarchizeWithAttributeReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Extra value comes from position 5. Like the other attribute forms, it reads three values
      /// where the plain form reads two.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        string attribute = ((string)parseState.GetInput(5));
        // Hierarchize with attribute: one operand [s] plus attr becomes [attr; s] and then [s;
        // attr].
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionHierarchize(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.HierarchizeWithAttributeReduction _instance = new Pars.HierarchizeWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class IntersectReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal IntersectReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Plain Intersect, following the same steps as Except and Crossjoin with its own case.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionIntersect(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.IntersectReduction _instance = new Pars.IntersectReduction();
    }
    
    [global::System.Serializable]
    internal sealed class IntersectWithAttributeReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal IntersectWithAttributeReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Attribute form of Intersect. Position 5 is cast to string before the node is built, so a
      /// failed cast leaves no partial node.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        string attribute = ((string)parseState.GetInput(5));
        // Result is the reversed operand list followed by the AttributeElement. For example [b; a]
        // becomes [a; b; attr].
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionIntersect(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), stmts)));
      }
      
      internal static readonly Pars.IntersectWithAttributeReduction _instance = new Pars.IntersectWithAttributeReduction();
    }
    
    [global::System.Serializable]
    internal sealed class LastPeriodsReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LastPeriodsReduction()
        : base()
      {
      }
      
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // LastPeriods action: position 3 reversed under the LastPeriods case.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLastPeriods(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      internal static readonly Pars.LastPeriodsReduction _instance = new Pars.LastPeriodsReduction();
    }
    
    [global::System.Serializable]
    internal sealed class MtdEmptyReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal MtdEmptyReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Handles the rule with no argument list. Only position 1 is read and position 3 is never
      /// touched, so this action does not depend on a symbol there.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        // FSharpList.Empty gives the node an empty argument list rather than null. Code that walks
        // the arguments of this node sees the same shape MtdReduction produces when its list at
        // position 3 is empty.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMtd(null), FSharpList<Ast.stmt>.Empty);
      }
      
      internal static readonly Pars.MtdEmptyReduction _instance = new Pars.MtdEmptyReduction();
    }
    
    [global::System.Serializable]
    internal sealed class MtdReduction : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal MtdReduction()
        : base()
      {
      }
      
      /// <summary>
      /// Argument-carrying form of the MTD action. It pairs with MtdEmptyReduction above.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = ((string)parseState.GetInput(1));
        FSharpList<Ast.stmt> stmts = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        // Uses the same NewFunctionMtd case as MtdEmptyReduction. The two differ only in whether
        // the list comes from position 3, reversed, or is empty.
        return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMtd(null), global::Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(stmts));
      }
      
      /// <summary>
      /// Created once per type and never replaced, because the field is readonly.
      /// </summary>
      internal static readonly Pars.MtdReduction _instance = new Pars.MtdReduction();
    }
  }
}
