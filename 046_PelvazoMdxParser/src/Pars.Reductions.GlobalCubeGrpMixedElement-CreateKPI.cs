using System;
using System.Linq;
using Microsoft.FSharp.Core;

[assembly: System.Reflection.AssemblyTitleAttribute("Pelvazo.Mdx.Parser")]
[assembly: System.Reflection.AssemblyProductAttribute("Pelvazo.Mdx.Parser")]
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.28")]
[assembly: System.Reflection.AssemblyFileVersionAttribute("1.0.28.0")]
namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    internal sealed partial class @pr : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// This is a reduction action for a rule whose value is its first right-hand symbol. GetInput
      /// counts from 1, so slot 1 is the leftmost symbol. The result is returned as object because
      /// the parser tables hold every semantic value boxed.
      /// </summary>
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // UnboxGeneric throws InvalidCastException if slot 1 holds anything other than an
        // Ast.stmt, so the grammar must give that symbol the stmt type.
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      /// <summary>
      /// The action keeps no state, so this one shared instance serves every reduction of its rule.
      /// </summary>
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pr @dgs = new global::Pelvazo.Mdx.Parser.Pars.@pr();
    }
    
    [global::System.Serializable()]
    internal sealed class @ps : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @ps()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@ps @dgt = new global::Pelvazo.Mdx.Parser.Pars.@ps();
    }
    
    /// <summary>
    /// This starts a statement list with a single element.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @pt : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @pt()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
        // This is a one-element list. Later items are pushed onto its head by @pu, so the list
        // grows newest first.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pt @dgu = new global::Pelvazo.Mdx.Parser.Pars.@pt();
    }
    
    /// <summary>
    /// This extends a statement list: slot 1 is the list so far and slot 3 is the new statement.
    /// Slot 2 is not read.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @pu : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @pu()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> list = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(1));
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // Cons puts the newest statement at the head. After statements s1, s2 and s3 the list is
        // [s3; s2; s1], so getting source order back takes a reversal, as the CreateMember and
        // CreateKPI actions do with their lists.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, list);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pu @dgv = new global::Pelvazo.Mdx.Parser.Pars.@pu();
    }
    
    /// <summary>
    /// This wraps the definition found at slot 2 in a MemberDefinition node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @pv : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @pv()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt definition = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(2));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewMemberDefinition(definition);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pv @dgw = new global::Pelvazo.Mdx.Parser.Pars.@pv();
    }
    
    /// <summary>
    /// This builds an alias as an "AS" operation.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @pw : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @pw()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // The operand order is the name first, as a String node, and then the expression from slot
        // 3.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewOperation("AS", global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(name), expression);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pw @dgx = new global::Pelvazo.Mdx.Parser.Pars.@pw();
    }
    
    /// <summary>
    /// This builds a calculated member with neither a level list nor a member list. The target is
    /// at slot 3 and the expression at slot 5.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @px : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @px()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        // The argument order is target, expression, levels, members. The two Null nodes fill the
        // absent levels and members, so a CreateMember node always carries four children.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@px @dgy = new global::Pelvazo.Mdx.Parser.Pars.@px();
    }
    
    [global::System.Serializable()]
    internal sealed class @py : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @py()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        // The level list was built newest first, so it is reversed back into source order: [l3;
        // l2; l1] becomes [l1; l2; l3]. An empty list stays empty and still yields a List node,
        // not a Null one.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@py @dgz = new global::Pelvazo.Mdx.Parser.Pars.@py();
    }
    
    [global::System.Serializable()]
    internal sealed class @pz : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @pz()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@pz @dha = new global::Pelvazo.Mdx.Parser.Pars.@pz();
    }
    
    [global::System.Serializable()]
    internal sealed class @qa : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qa()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qa @dhb = new global::Pelvazo.Mdx.Parser.Pars.@qa();
    }
    
    /// <summary>
    /// This builds a calculated member with a member list at slot 7 and no levels.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qb : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qb()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(7));
        // Only the members are reversed into source order. The levels slot stays Null.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qb @dhc = new global::Pelvazo.Mdx.Parser.Pars.@qb();
    }
    
    /// <summary>
    /// This builds a calculated member with levels at slot 2 and members at slot 8. Each list was
    /// built newest first and is reversed on its own.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qc : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qc()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(8));
        // Both lists keep their own order after reversal. Levels never mix with members, because
        // each goes into its own List node in its fixed argument position.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qc @dhd = new global::Pelvazo.Mdx.Parser.Pars.@qc();
    }
    
    [global::System.Serializable()]
    internal sealed class @qd : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qd()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(5));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(7));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qd @dhe = new global::Pelvazo.Mdx.Parser.Pars.@qd();
    }
    
    [global::System.Serializable()]
    internal sealed class @qe : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qe()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> levels = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(2));
        string name = (string)parseState.GetInput(3);
        global::Pelvazo.Mdx.Parser.Ast.stmt target = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(4));
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(6));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> members = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(8));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateMember(target, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(levels)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(members)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qe @dhf = new global::Pelvazo.Mdx.Parser.Pars.@qe();
    }
    
    /// <summary>
    /// This builds a one-part name list as a single String node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qf : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qf()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        // This is a plain cast. A non-string in slot 1 throws InvalidCastException, while a null
        // passes through into the String node.
        string text = (string)parseState.GetInput(1);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qf @dhg = new global::Pelvazo.Mdx.Parser.Pars.@qf();
    }
    
    [global::System.Serializable()]
    internal sealed class @qg : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qg()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string text = (string)parseState.GetInput(1);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qg @dhh = new global::Pelvazo.Mdx.Parser.Pars.@qg();
    }
    
    [global::System.Serializable()]
    internal sealed class @qh : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qh()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string text = (string)parseState.GetInput(1);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(text), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qh @dhi = new global::Pelvazo.Mdx.Parser.Pars.@qh();
    }
    
    /// <summary>
    /// This builds a two-part name list. It is assembled directly in source order, so unlike the
    /// accumulated lists it needs no reversal.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qi : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qi()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        // The inner Cons is built first, so the parts "x" and "y" give [String "x"; String "y"].
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qi @dhj = new global::Pelvazo.Mdx.Parser.Pars.@qi();
    }
    
    [global::System.Serializable()]
    internal sealed class @qj : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qj()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qj @dhk = new global::Pelvazo.Mdx.Parser.Pars.@qj();
    }
    
    [global::System.Serializable()]
    internal sealed class @qk : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qk()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qk @dhl = new global::Pelvazo.Mdx.Parser.Pars.@qk();
    }
    
    /// <summary>
    /// This builds a three-part name list, also directly in source order.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @ql : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @ql()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string first = (string)parseState.GetInput(1);
        string second = (string)parseState.GetInput(2);
        string third = (string)parseState.GetInput(3);
        // The parts "x", "y" and "z" give [String "x"; String "y"; String "z"].
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(first), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(second), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(third), global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@ql @dhm = new global::Pelvazo.Mdx.Parser.Pars.@ql();
    }
    
    [global::System.Serializable()]
    internal sealed class @qm : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qm()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qm dhn = new global::Pelvazo.Mdx.Parser.Pars.@qm();
    }
    
    /// <summary>
    /// This extends a list: slot 1 is the list so far and slot 3 is the new item. Slot 2 is not
    /// read.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qn : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qn()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> list = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(1));
        global::Pelvazo.Mdx.Parser.Ast.stmt item = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        // The newest item goes to the head, so the finished list is in reverse source order until
        // someone reverses it.
        return global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, list);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qn dho = new global::Pelvazo.Mdx.Parser.Pars.@qn();
    }
    
    /// <summary>
    /// This passes slot 1 through unchanged.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qo : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qo()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        return global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(1));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qo dhp = new global::Pelvazo.Mdx.Parser.Pars.@qo();
    }
    
    /// <summary>
    /// This builds a property whose value is an attribute reference. The name is at slot 1 and the
    /// attribute name at slot 3, wrapped in an AttributeElement node.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qp : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qp()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        string attribute = (string)parseState.GetInput(3);
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, global::Pelvazo.Mdx.Parser.Ast.stmt.NewAttributeElement(attribute));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qp @dhq = new global::Pelvazo.Mdx.Parser.Pars.@qp();
    }
    
    /// <summary>
    /// This builds a property whose value is the stmt at slot 3.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qq : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qq()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt value = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, value);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qq @dhr = new global::Pelvazo.Mdx.Parser.Pars.@qq();
    }
    
    [global::System.Serializable()]
    internal sealed class @qr : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qr()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(1);
        global::Pelvazo.Mdx.Parser.Ast.stmt value = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(3));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewProperty(name, value);
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qr @dhs = new global::Pelvazo.Mdx.Parser.Pars.@qr();
    }
    
    /// <summary>
    /// This builds a KPI without a child list. The id is at slot 3, the text at slot 5 and the
    /// expression at slot 7.
    /// </summary>
    [global::System.Serializable()]
    internal sealed class @qs : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qs()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        // The Null node fills the children position, so a CreateKPI node always carries four
        // arguments.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qs @dht = new global::Pelvazo.Mdx.Parser.Pars.@qs();
    }
    
    [global::System.Serializable()]
    internal sealed class @qt : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qt()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> children = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(9));
        // The children were accumulated newest first and are reversed into source order before
        // being wrapped in a List node.
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(children)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qt @dhu = new global::Pelvazo.Mdx.Parser.Pars.@qt();
    }
    
    [global::System.Serializable()]
    internal sealed class @qu : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qu()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull(null));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qu @dhv = new global::Pelvazo.Mdx.Parser.Pars.@qu();
    }
    
    [global::System.Serializable()]
    internal sealed class @qv : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qv()
      {
      }
      public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string)parseState.GetInput(2);
        string id = (string)parseState.GetInput(3);
        string text = (string)parseState.GetInput(5);
        global::Pelvazo.Mdx.Parser.Ast.stmt expression = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Pelvazo.Mdx.Parser.Ast.stmt>(parseState.GetInput(7));
        global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> children = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<global::Microsoft.FSharp.Collections.FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>>(parseState.GetInput(9));
        return global::Pelvazo.Mdx.Parser.Ast.stmt.NewCreateKPI(id, text, expression, global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(global::Microsoft.FSharp.Collections.ListModule.Reverse<global::Pelvazo.Mdx.Parser.Ast.stmt>(children)));
      }
      internal static readonly global::Pelvazo.Mdx.Parser.Pars.@qv @dhw = new global::Pelvazo.Mdx.Parser.Pars.@qv();
    }
    
    [global::System.Serializable()]
    internal sealed partial class @qw : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
    {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal @qw()
      {
      }
    }
  }
}
