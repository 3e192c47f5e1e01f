using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    /// <summary>
    /// Each action type is stateless. The parser tables use the single static instance, so no
    /// per-parse state may be added here.
    /// </summary>
    [Serializable]
    internal sealed class mi : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mi() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        // This starts a one-element list that later list rules extend by prepending. The code
        // never builds an empty list, so a list from this rule always holds at least one item.
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      /// <summary>
      /// This is the shared instance the parser tables refer to. It is created once per type and
      /// reused across parses.
      /// </summary>
      internal static readonly Pars.mi ddl = new Pars.mi();
    }

    [Serializable]
    internal sealed class mj : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mj() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // The new item is prepended, so after items a, b, c the list is [c; b; a]. Every consumer
        // must reverse it once, and only once, to get source order. Prepending keeps each step
        // constant-time.
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.mj ddm = new Pars.mj();
    }

    [Serializable]
    internal sealed class mk : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mk() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // The name is cast straight to string, so the symbol at position 1 must carry a string
        // value. The property value comes from position 3.
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.mk ddn = new Pars.mk();
    }

    [Serializable]
    internal sealed class ml : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ml() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.ml ddo = new Pars.ml();
    }

    [Serializable]
    internal sealed class mm : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mm() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.mm ddp = new Pars.mm();
    }

    [Serializable]
    internal sealed class mn : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mn() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // Without a property list, the second slot gets an explicit Null node rather than an empty
        // list. Code reading this node must handle both Null and List in that slot.
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.mn ddq = new Pars.mn();
    }

    [Serializable]
    internal sealed class mo : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mo() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // This is the same shape as the sibling rule, with the calculation at position 4. Keep
        // both in step if the node layout changes.
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.mo ddr = new Pars.mo();
    }

    [Serializable]
    internal sealed class mp : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mp() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // The list at position 1 is built by prepending, so it holds items in reverse source
        // order. Reversing here restores the written order. Removing this would silently flip the
        // property order.
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewList(ListModule.Reverse(list)));
      }

      internal static readonly Pars.mp dds = new Pars.mp();
    }

    [Serializable]
    internal sealed class mq : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mq() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // Same reversal as the sibling rule, for the same reason. Both rules must reverse, or the
        // two spellings of the statement would produce lists in opposite orders.
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewList(ListModule.Reverse(list)));
      }

      internal static readonly Pars.mq ddt = new Pars.mq();
    }

    [Serializable]
    internal sealed class mr : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mr() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      internal static readonly Pars.mr ddu = new Pars.mr();
    }

    [Serializable]
    internal sealed class ms : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ms() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // This works the same way as the other list rules. The result stays in reverse order until
        // a consumer reverses it.
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.ms ddv = new Pars.ms();
    }

    [Serializable]
    internal sealed class mt : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mt() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt target = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        string openQuote = (string) parseState.GetInput(5);
        Ast.stmt formula = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        string closeQuote = (string) parseState.GetInput(7);
        Ast.stmt condition = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
        // The quoted-expression node is always built with a single quote character, whatever token
        // text sits at positions 5 and 7. A formula written with other quote characters would
        // still come out single-quoted.
        return Ast.stmt.NewWithCellCalculation(target, Ast.stmt.NewQuotedExpr("'", formula), Ast.stmt.NewNull(null), condition);
      }

      internal static readonly Pars.mt ddw = new Pars.mt();
    }

    [Serializable]
    internal sealed class mu : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mu() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt target = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        string openQuote = (string) parseState.GetInput(5);
        Ast.stmt formula = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        string closeQuote = (string) parseState.GetInput(7);
        FSharpList<Ast.stmt> properties = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(8));
        Ast.stmt condition = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(9));
        // The properties list arrives newest-first from the cons-building list rules, so it is
        // reversed here to restore source order. Without the reverse, properties would appear
        // last-to-first in the tree.
        return Ast.stmt.NewWithCellCalculation(target, Ast.stmt.NewQuotedExpr("'", formula), Ast.stmt.NewList(ListModule.Reverse(properties)), condition);
      }

      internal static readonly Pars.mu ddx = new Pars.mu();
    }

    [Serializable]
    internal sealed class mv : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mv() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(3);
        Ast.stmt cubeName = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt sourceCube = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        Ast.stmt measures = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
        FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(10));
        // The item list is reversed for the same reason as the other list-consuming actions.
        // Positions 3, 4, 6, 8 and 10 are one-based symbol positions in the matched rule. If the
        // grammar rule changes length, these indices must be updated.
        return Ast.stmt.NewGlobalCube(cubeName, sourceCube, measures, Ast.stmt.NewList(ListModule.Reverse(items)));
      }

      internal static readonly Pars.mv ddy = new Pars.mv();
    }

    [Serializable]
    internal sealed class mw : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mw() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      internal static readonly Pars.mw ddz = new Pars.mw();
    }

    [Serializable]
    internal sealed class mx : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mx() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.mx dea = new Pars.mx();
    }

    [Serializable]
    internal sealed class my : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal my() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // This passes the child node through unchanged. No wrapping node is added, so the tree
        // depth does not grow for this rule.
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.my deb = new Pars.my();
    }

    [Serializable]
    internal sealed class mz : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal mz() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.mz dec = new Pars.mz();
    }

    [Serializable]
    internal sealed class na : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal na() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        // Only the symbol at position 2 is kept. Position 1 is matched but dropped from the tree.
        return Ast.stmt.NewMeasure(measure);
      }

      internal static readonly Pars.na ded = new Pars.na();
    }

    [Serializable]
    internal sealed class nb : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nb() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        string hiddenKeyword = (string) parseState.GetInput(3);
        // The keyword at position 3 is read but only its presence matters. The node kind records
        // it, not the token text.
        return Ast.stmt.NewMeasureHidden(measure);
      }

      internal static readonly Pars.nb dee = new Pars.nb();
    }

    [Serializable]
    internal sealed class nc : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nc() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt alias = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        return Ast.stmt.NewMeasureAsString(measure, alias);
      }

      internal static readonly Pars.nc def = new Pars.nc();
    }

    [Serializable]
    internal sealed class nd : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nd() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        string hiddenKeyword = (string) parseState.GetInput(3);
        Ast.stmt alias = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // The alias comes from position 5 because the keyword occupies position 3. Shifting the
        // grammar symbols requires shifting these indices.
        return Ast.stmt.NewMeasureHiddenAsString(measure, alias);
      }

      internal static readonly Pars.nd deg = new Pars.nd();
    }

    [Serializable]
    internal sealed class ne : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ne() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.ne deh = new Pars.ne();
    }

    [Serializable]
    internal sealed class nf : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nf() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        // Every option slot is filled with a Null node, so the node always has six children. Code
        // reading it can index slots by position without null checks on the reference itself.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.nf dei = new Pars.nf();
    }

    [Serializable]
    internal sealed class ng : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ng() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // A single trailing option lands in the sixth slot. Which slot an option occupies depends
        // on the rule matched, not on the option's content.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption);
      }

      internal static readonly Pars.ng dej = new Pars.ng();
    }

    [Serializable]
    internal sealed class nh : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nh() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // An option after one extra symbol goes to the fifth slot, not the sixth. This is how the
        // tree tells the two forms apart.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.nh dek = new Pars.nh();
    }

    [Serializable]
    internal sealed class ni : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal ni() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // The fifth and sixth slots are filled here. The first three stay Null.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption);
      }

      internal static readonly Pars.ni del = new Pars.ni();
    }

    [Serializable]
    internal sealed class nj : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nj() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // The option at position 4 fills the fourth slot in this rule, unlike the neighbouring
        // rules that use the fifth.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.nj dem = new Pars.nj();
    }

    [Serializable]
    internal sealed class nk : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nk() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // The fourth and sixth slots are filled. The fifth stays Null, so slots are not packed to
        // the left.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null), secondOption);
      }

      internal static readonly Pars.nk den = new Pars.nk();
    }

    [Serializable]
    internal sealed class nl : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nl() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        // The fourth and fifth slots are filled from positions 4 and 6. Position 5 is a symbol
        // whose value is not used.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.nl deo = new Pars.nl();
    }

    [Serializable]
    internal sealed class nm : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nm() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        Ast.stmt thirdOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
        // The fourth to sixth slots are filled. The second and third slots stay Null in every rule
        // shown.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption, thirdOption);
      }

      internal static readonly Pars.nm dep = new Pars.nm();
    }

    [Serializable]
    internal sealed partial class nn : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal nn() { }
    }
  }
}
