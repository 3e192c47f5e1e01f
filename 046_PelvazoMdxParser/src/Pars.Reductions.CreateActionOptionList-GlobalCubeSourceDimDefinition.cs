/*
 * Turns the values the parser has already built for the symbols of a matched grammar rule into
 * Ast.stmt nodes, or F# lists of them, with one class per reduction. Each class overrides
 * FSharpFunc.Invoke. It reads the rule's symbols through IParseState.GetInput, counting from 1,
 * unboxes them, and returns the result as object, which the parser hands on as the value of that
 * rule. List rules grow by consing each new item to the front, so a list is held newest-first;
 * every node builder here that wraps such a list reverses it back into source order. Parts an
 * alternative lacks are filled with Ast.stmt.NewNull(null), so nodes of one kind keep the same
 * slots whichever alternative built them. Every class keeps no state and exposes one shared
 * Instance.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    /// <summary>
    /// Starts a list with its first item. When another item follows, the one-element list returned
    /// here arrives at position 1 of CreateActionOptionListReduction2, which grows it from this
    /// seed.
    /// </summary>
    [Serializable]
    internal sealed class CreateActionOptionListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// DebuggerNonUserCode makes the debugger step over this constructor. It takes nothing and
      /// sets nothing, because the action keeps no state between calls.
      /// </summary>
      [DebuggerNonUserCode]
      internal CreateActionOptionListReduction1() { }
      /// <summary>
      /// The parser calls this when it reduces by the rule. The returned object becomes the value
      /// of the rule's left-hand symbol for whatever rule encloses it.
      /// </summary>
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // UnboxGeneric throws InvalidCastException if position 1 does not hold an Ast.stmt, which
        // would mean this action is attached to a rule whose first symbol builds something else.
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      /// <summary>
      /// Invoke reads only its argument, so this single shared instance can serve every reduction
      /// of the rule, including nested or repeated ones.
      /// </summary>
      internal static readonly Pars.CreateActionOptionListReduction1 Instance = new Pars.CreateActionOptionListReduction1();
    }

    /// <summary>
    /// Extends a list by one item: position 1 is the list built so far, position 3 is the new item,
    /// and position 2 is not read. For items a, b, c the value goes [a], then [b; a], then [c; b;
    /// a].
    /// </summary>
    [Serializable]
    internal sealed class CreateActionOptionListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateActionOptionListReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // Cons takes constant time and leaves the earlier list unchanged, whereas appending at the
        // end would copy the whole list for each item. The price is that the list is held
        // newest-first.
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.CreateActionOptionListReduction2 Instance = new Pars.CreateActionOptionListReduction2();
    }

    /// <summary>
    /// Builds a Property node that pairs the text at position 1 with the node at position 3.
    /// Position 2 is not read.
    /// </summary>
    [Serializable]
    internal sealed class CreateActionOptionReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateActionOptionReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        // The cast throws InvalidCastException if position 1 carries anything other than a string
        // or null.
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.CreateActionOptionReduction1 Instance = new Pars.CreateActionOptionReduction1();
    }

    /// <summary>
    /// Reads the same positions and builds the same Property node as CreateActionOptionReduction1,
    /// so the tree does not record which of these alternatives matched.
    /// </summary>
    [Serializable]
    internal sealed class CreateActionOptionReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateActionOptionReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.CreateActionOptionReduction2 Instance = new Pars.CreateActionOptionReduction2();
    }

    /// <summary>
    /// Also identical to CreateActionOptionReduction1. A change to how options are stored has to be
    /// made in all three classes to keep their nodes alike.
    /// </summary>
    [Serializable]
    internal sealed class CreateActionOptionReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateActionOptionReduction3() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string name = (string) parseState.GetInput(1);
        Ast.stmt value = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return Ast.stmt.NewProperty(name, value);
      }

      internal static readonly Pars.CreateActionOptionReduction3 Instance = new Pars.CreateActionOptionReduction3();
    }

    /// <summary>
    /// Builds a CreateCellCalculation node from the node at position 4 alone. Positions 1 to 3 are
    /// not read.
    /// </summary>
    [Serializable]
    internal sealed class CreateCellCalculationReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateCellCalculationReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // This alternative has no list, so the second slot gets a Null node. Code reading the node
        // therefore finds Null here but a List in the alternatives that carry one.
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.CreateCellCalculationReduction1 Instance = new Pars.CreateCellCalculationReduction1();
    }

    /// <summary>
    /// Same body as CreateCellCalculationReduction1: the calculation comes from position 4 and the
    /// second slot is Null.
    /// </summary>
    [Serializable]
    internal sealed class CreateCellCalculationReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateCellCalculationReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.CreateCellCalculationReduction2 Instance = new Pars.CreateCellCalculationReduction2();
    }

    /// <summary>
    /// Variant with a preceding list. The list sits at position 1, which moves the calculation from
    /// position 4 to position 5.
    /// </summary>
    [Serializable]
    internal sealed class CreateCellCalculationReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateCellCalculationReduction3() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        // Reverse restores source order before the list is wrapped. A newest-first list held as
        // [c; b; a] goes into the node as [a; b; c].
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewList(ListModule.Reverse(list)));
      }

      internal static readonly Pars.CreateCellCalculationReduction3 Instance = new Pars.CreateCellCalculationReduction3();
    }

    /// <summary>
    /// Same body as CreateCellCalculationReduction3: the list comes from position 1 and is
    /// reversed, and the calculation comes from position 5.
    /// </summary>
    [Serializable]
    internal sealed class CreateCellCalculationReduction4 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateCellCalculationReduction4() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt calculation = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        return Ast.stmt.NewCreateCellCalculation(calculation, Ast.stmt.NewList(ListModule.Reverse(list)));
      }

      internal static readonly Pars.CreateCellCalculationReduction4 Instance = new Pars.CreateCellCalculationReduction4();
    }

    /// <summary>
    /// Seeds a one-element list, the same way CreateActionOptionListReduction1 does.
    /// </summary>
    [Serializable]
    internal sealed class CellCalculationListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CellCalculationListReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      internal static readonly Pars.CellCalculationListReduction1 Instance = new Pars.CellCalculationListReduction1();
    }

    /// <summary>
    /// Grows the list by consing the item at position 3 onto the list at position 1, so the list is
    /// held newest-first. Items x then y give [y; x].
    /// </summary>
    [Serializable]
    internal sealed class CellCalculationListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CellCalculationListReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.CellCalculationListReduction2 Instance = new Pars.CellCalculationListReduction2();
    }

    /// <summary>
    /// Builds a four-slot WithCellCalculation node. The target comes from position 3 and the
    /// formula from position 6, the third slot is Null in place of a property list, and the
    /// condition comes from position 8.
    /// </summary>
    [Serializable]
    internal sealed class WithCellCalculationReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal WithCellCalculationReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt target = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        string openQuote = (string) parseState.GetInput(5);
        Ast.stmt formula = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        string closeQuote = (string) parseState.GetInput(7);
        Ast.stmt condition = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
        // The formula is wrapped in a QuotedExpr with a fixed single-quote string, so the quote
        // texts read from positions 5 and 7 do not reach the tree, whatever they contain.
        return Ast.stmt.NewWithCellCalculation(target, Ast.stmt.NewQuotedExpr("'", formula), Ast.stmt.NewNull(null), condition);
      }

      internal static readonly Pars.WithCellCalculationReduction1 Instance = new Pars.WithCellCalculationReduction1();
    }

    /// <summary>
    /// Variant that carries a property list at position 8, which pushes the condition to position
    /// 9.
    /// </summary>
    [Serializable]
    internal sealed class WithCellCalculationReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal WithCellCalculationReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt target = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        string openQuote = (string) parseState.GetInput(5);
        Ast.stmt formula = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        string closeQuote = (string) parseState.GetInput(7);
        FSharpList<Ast.stmt> properties = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(8));
        Ast.stmt condition = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(9));
        // The property list is reversed into source order and placed in the third slot, where the
        // shorter alternative puts Null.
        return Ast.stmt.NewWithCellCalculation(target, Ast.stmt.NewQuotedExpr("'", formula), Ast.stmt.NewList(ListModule.Reverse(properties)), condition);
      }

      internal static readonly Pars.WithCellCalculationReduction2 Instance = new Pars.WithCellCalculationReduction2();
    }

    /// <summary>
    /// Builds a GlobalCube node from the name at position 4, the source at position 6, the measures
    /// at position 8 and the item list at position 10. Positions 1, 2, 5, 7 and 9 are not read, and
    /// position 3 does not enter the node.
    /// </summary>
    [Serializable]
    internal sealed class CreateGlobalCubeReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal CreateGlobalCubeReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(3);
        Ast.stmt cubeName = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt sourceCube = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        Ast.stmt measures = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(8));
        FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(10));
        // The item list arrives newest-first and is reversed, so the node lists items in source
        // order; [c; b; a] becomes [a; b; c].
        return Ast.stmt.NewGlobalCube(cubeName, sourceCube, measures, Ast.stmt.NewList(ListModule.Reverse(items)));
      }

      internal static readonly Pars.CreateGlobalCubeReduction1 Instance = new Pars.CreateGlobalCubeReduction1();
    }

    /// <summary>
    /// Seeds the parameter list with its first entry.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeParamListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeParamListReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        return FSharpList<Ast.stmt>.Cons(item, FSharpList<Ast.stmt>.Empty);
      }

      internal static readonly Pars.GlobalCubeParamListReduction1 Instance = new Pars.GlobalCubeParamListReduction1();
    }

    /// <summary>
    /// Adds the parameter at position 3 to the front of the list at position 1, so entries are held
    /// newest-first. This is why CreateGlobalCubeReduction1 reverses the list it wraps.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeParamListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeParamListReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        FSharpList<Ast.stmt> list = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
        Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        return FSharpList<Ast.stmt>.Cons(item, list);
      }

      internal static readonly Pars.GlobalCubeParamListReduction2 Instance = new Pars.GlobalCubeParamListReduction2();
    }

    /// <summary>
    /// Pass-through: the parameter is the node already built for position 1, returned unchanged, so
    /// no wrapper node marks which kind of parameter it was.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeParamReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeParamReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.GlobalCubeParamReduction1 Instance = new Pars.GlobalCubeParamReduction1();
    }

    /// <summary>
    /// Same pass-through as GlobalCubeParamReduction1, so the two alternatives yield values that
    /// cannot be told apart.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeParamReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeParamReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.GlobalCubeParamReduction2 Instance = new Pars.GlobalCubeParamReduction2();
    }

    /// <summary>
    /// Four measure alternatives map to four node cases. Here the node at position 2 becomes a
    /// plain Measure, and position 1 is not read.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeMeasureReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeMeasureReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        return Ast.stmt.NewMeasure(measure);
      }

      internal static readonly Pars.GlobalCubeMeasureReduction1 Instance = new Pars.GlobalCubeMeasureReduction1();
    }

    /// <summary>
    /// With a marker at position 3, the same measure becomes MeasureHidden. The marker's text is
    /// not part of the node.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeMeasureReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeMeasureReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        string hiddenKeyword = (string) parseState.GetInput(3);
        // MeasureHidden takes only the measure node; the node case itself carries the hidden flag,
        // so no extra field is needed.
        return Ast.stmt.NewMeasureHidden(measure);
      }

      internal static readonly Pars.GlobalCubeMeasureReduction2 Instance = new Pars.GlobalCubeMeasureReduction2();
    }

    /// <summary>
    /// Measure with an alias: the alias sits at position 4, and the pair becomes MeasureAsString.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeMeasureReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeMeasureReduction3() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt alias = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        // The alias is kept as its own node beside the measure, so the measure node is stored
        // unchanged.
        return Ast.stmt.NewMeasureAsString(measure, alias);
      }

      internal static readonly Pars.GlobalCubeMeasureReduction3 Instance = new Pars.GlobalCubeMeasureReduction3();
    }

    /// <summary>
    /// Hidden measure with an alias. The marker at position 3 shifts the alias from position 4 to
    /// position 5, and the result is MeasureHiddenAsString.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeMeasureReduction4 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeMeasureReduction4() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        Ast.stmt measure = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        string hiddenKeyword = (string) parseState.GetInput(3);
        Ast.stmt alias = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        return Ast.stmt.NewMeasureHiddenAsString(measure, alias);
      }

      internal static readonly Pars.GlobalCubeMeasureReduction4 Instance = new Pars.GlobalCubeMeasureReduction4();
    }

    /// <summary>
    /// Pass-through of the node at position 1, returned as it is.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeDimsDefinitionReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeDimsDefinitionReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
      }

      internal static readonly Pars.GlobalCubeDimsDefinitionReduction1 Instance = new Pars.GlobalCubeDimsDefinitionReduction1();
    }

    /// <summary>
    /// Builds a six-slot Dimension node. Slot 1 is the dimension from position 2, and slots 2 and 3
    /// are Null in each of alternatives 1 to 8. The alternatives differ only in which of slots 4, 5
    /// and 6 they fill, and from which positions.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction1() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        // This alternative has no options, so the five slots after the dimension are all Null. The
        // slot count stays at six regardless.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction1 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction1();
    }

    /// <summary>
    /// Only slot 6 is filled, from position 3.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction2() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
        // The option that directly follows the dimension goes to the last slot, so it is found by
        // slot rather than by how many options were written.
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption);
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction2 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction2();
    }

    /// <summary>
    /// Slot 5 is filled from position 4. Position 3 is skipped, so here the option comes one symbol
    /// later than in GlobalCubeSourceDimDefinitionReduction2.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction3 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction3() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction3 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction3();
    }

    /// <summary>
    /// Slots 5 and 6 are filled from positions 4 and 5, and slot 4 stays Null.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction4 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction4() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption);
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction4 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction4();
    }

    /// <summary>
    /// Slot 4 is filled from position 4, and slots 5 and 6 stay Null. In
    /// GlobalCubeSourceDimDefinitionReduction3 the same position lands in slot 5, so the slot
    /// depends on the alternative, not on the position.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction5 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction5() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction5 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction5();
    }

    /// <summary>
    /// Slots 4 and 6 are filled from positions 4 and 5, leaving slot 5 Null.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction6 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction6() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, Ast.stmt.NewNull(null), secondOption);
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction6 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction6();
    }

    /// <summary>
    /// Slots 4 and 5 are filled from positions 4 and 6, position 5 is skipped, and slot 6 stays
    /// Null.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction7 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction7() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption, Ast.stmt.NewNull(null));
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction7 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction7();
    }

    /// <summary>
    /// All three option slots are filled, the fullest form among these alternatives. Positions 4, 6
    /// and 7 go to slots 4, 5 and 6.
    /// </summary>
    [Serializable]
    internal sealed class GlobalCubeSourceDimDefinitionReduction8 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction8() { }
      public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
      {
        string keyword = (string) parseState.GetInput(1);
        Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
        Ast.stmt firstOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
        Ast.stmt secondOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
        Ast.stmt thirdOption = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
        // With values p, q and r at positions 4, 6 and 7 and dimension d at position 2, the node
        // is Dimension(d, Null, Null, p, q, r).
        return Ast.stmt.NewDimension(dimension, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), firstOption, secondOption, thirdOption);
      }

      internal static readonly Pars.GlobalCubeSourceDimDefinitionReduction8 Instance = new Pars.GlobalCubeSourceDimDefinitionReduction8();
    }

    [Serializable]
    internal sealed partial class GlobalCubeSourceDimDefinitionReduction9 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
    {
      /// <summary>
      /// Same stateless constructor as the other actions, hidden from debugger stepping.
      /// </summary>
      [DebuggerNonUserCode]
      internal GlobalCubeSourceDimDefinitionReduction9() { }
    }
  }
}
