/*
 * Turns matched grammar rules into AST nodes for global-cube dimension definitions and their FROM
 * clauses. Each sealed class is an FSharpFunc whose Invoke reads the values of the reduced rule's
 * symbols by position through IParseState.GetInput, casts them, and returns a single node typed as
 * object for the parser engine to store. The dimension reductions all build a six-slot Dimension
 * node: they place the node from position 2 first, wrap plain strings in String nodes, and fill
 * every slot the rule does not supply with a fresh Null node. Reductions 9 to 16 keep the level in
 * slot three, 17 to 24 keep it in slot two, and 25 to 32 add a member string in slot three. None
 * of the classes has fields, so each result depends only on the parse state passed in.
 */
namespace Pelvazo.Mdx.Parser
{
    using System;
    using Microsoft.FSharp.Core;
    using FSharp.Text.Parsing;
    
    public static partial class Pars
    {
        internal sealed partial class GlobalCubeSourceDimDefinitionReduction9 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Reads only positions 1 to 3 of the rule being reduced, so slots four to six of the
            /// result come out Null and later code sees a dimension with no optional parts.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // GetInput counts the symbols of the rule from 1; if the value at a position is of
                // another reference type, the cast throws InvalidCastException during the
                // reduction, not later.
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                // The level text is stored raw on the parse stack and only becomes an AST node
                // when wrapped by NewString in the return below.
                string _level = ((string)parseState.GetInput(3));
                // The level goes into the third slot while the second slot stays Null. The GlobalCubeSourceDimDefinitionReduction17
                // family below does the reverse, so the two families must not be merged.
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Holds no fields, so a single instance can serve any number of reductions without
        /// carrying anything from one parse to the next.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction10 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Same as GlobalCubeSourceDimDefinitionReduction9, plus the node at position 4, which goes into the last slot.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                // Position 4 follows the level directly, unlike the reductions below, where the
                // first node read after the level sits at position 5 or later.
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(4));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), _do);
            }
        }
        
        /// <summary>
        /// Skips position 4 and sends the node at position 5 to slot five, leaving slots four and
        /// six Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction11 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                // Whatever symbol sits at position 4 in this rule contributes nothing to the
                // result, since it is never read.
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(5));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _at, Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Extends GlobalCubeSourceDimDefinitionReduction11 with position 6, which fills slot six,
        /// so only slots two and four stay Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction12 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _at, _do);
            }
        }
        
        /// <summary>
        /// Reads position 5 like GlobalCubeSourceDimDefinitionReduction11 but sends it to slot four
        /// instead of slot five, so the slot a position feeds is fixed per rule, not per position.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction13 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                // This node ends up in slot four, the first of the three trailing slots.
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), _compare, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Combines GlobalCubeSourceDimDefinitionReduction13 with position 6 going to slot six;
        /// slot five stays Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction14 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), _compare, Ast.stmt.NewNull(null), _do);
            }
        }
        
        /// <summary>
        /// Skips positions 4 and 6; position 5 fills slot four and position 7 fills slot five, with
        /// slot six Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction15 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                // Position 7 is read because position 6 holds a symbol whose value this reduction
                // ignores.
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(7));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), _compare, _at, Ast.stmt.NewNull(null));
            }
        }
        
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction16 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// The fullest form of the GlobalCubeSourceDimDefinitionReduction9 family, with inputs from positions 5, 7 and 8 filling
            /// slots four to six.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(7));
                // Trace: with a dimension node D at 2, level "L" at 3, and nodes A, B and C at 5,
                // 7 and 8, the result is Dimension(D, Null, String "L", A, B, C).
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(8));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewNull(null), Ast.stmt.NewString(_level), _compare, _at, _do);
            }
        }
        
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction17 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Unlike GlobalCubeSourceDimDefinitionReduction9, the level fills the second slot and the third slot is Null.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                // With only positions 1 to 3 read, slots three to six all get Null nodes, and only
                // slot two carries the level.
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Level in slot two, and the node at position 4 goes straight to slot six; slots three to
        /// five are Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction18 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(4));
                // Each Null slot gets its own NewNull(null) call, so no Null node is shared
                // between slots.
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), _do);
            }
        }
        
        /// <summary>
        /// Skips position 4 and places position 5 in slot five, keeping slots three, four and six
        /// Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction19 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(5));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), _at, Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Like GlobalCubeSourceDimDefinitionReduction19, with position 6 added in slot six, so
        /// only slots three and four stay Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction20 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), _at, _do);
            }
        }
        
        /// <summary>
        /// Position 5 fills slot four here rather than slot five, mirroring
        /// GlobalCubeSourceDimDefinitionReduction13 with the level moved to slot two.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction21 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _compare, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Position 5 fills slot four and position 6 fills slot six, leaving slots three and five
        /// Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction22 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _compare, Ast.stmt.NewNull(null), _do);
            }
        }
        
        /// <summary>
        /// Skips positions 4 and 6; position 5 fills slot four and position 7 fills slot five, with
        /// slot six Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction23 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                // The value read here as _do is placed in slot five, the slot that position 7
                // feeds in GlobalCubeSourceDimDefinitionReduction15 as well.
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(7));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _compare, _do, Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Maps positions 5, 7 and 8 to slots four, five and six, the same positional mapping as
        /// GlobalCubeSourceDimDefinitionReduction16 with the level in slot two instead of three.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction24 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                Ast.stmt _compare = ((Ast.stmt)parseState.GetInput(5));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(7));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(8));
                // Only slot three is Null in this shape; every other slot carries a value from the
                // parse state.
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewNull(null), _compare, _do, _at);
            }
        }
        
        /// <summary>
        /// Reads a second string at position 4 and wraps it as a String node in slot three, so
        /// slots two and three both hold strings while four to six are Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction25 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                // Cast to string, not Ast.stmt; the member text comes off the parse stack raw,
                // like the level at position 3.
                string _member = ((string)parseState.GetInput(4));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Adds the node at position 5 in slot six; with the member taking position 4, the first
        /// optional node moves up one position compared with
        /// GlobalCubeSourceDimDefinitionReduction18.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction26 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(5));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), Ast.stmt.NewNull(null), Ast.stmt.NewNull(null), _do);
            }
        }
        
        /// <summary>
        /// Skips position 5 and places position 6 in slot five, leaving slots four and six Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction27 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), Ast.stmt.NewNull(null), _at, Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Positions 6 and 7 fill slots five and six; slot four is the only Null slot.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction28 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(6));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(7));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), Ast.stmt.NewNull(null), _at, _do);
            }
        }
        
        /// <summary>
        /// Position 6 fills slot four here, the same position that
        /// GlobalCubeSourceDimDefinitionReduction27 sends to slot five.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction29 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), _do, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }
        }
        
        /// <summary>
        /// Position 6 fills slot four and position 7 fills slot six, leaving slot five Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction30 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(7));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), _do, Ast.stmt.NewNull(null), _at);
            }
        }
        
        /// <summary>
        /// Skips positions 5 and 7; position 6 fills slot four and position 8 fills slot five, with
        /// slot six Null.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction31 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(8));
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), _do, _at, Ast.stmt.NewNull(null));
            }
        }
        
        [Serializable()]
        internal sealed class GlobalCubeSourceDimDefinitionReduction32 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Reads the most positions in this group, nine, and fills all six slots, so the result
            /// contains no Null node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string _dimensionName = ((string)parseState.GetInput(1));
                Ast.stmt _dimension = ((Ast.stmt)parseState.GetInput(2));
                string _level = ((string)parseState.GetInput(3));
                string _member = ((string)parseState.GetInput(4));
                Ast.stmt _do = ((Ast.stmt)parseState.GetInput(6));
                Ast.stmt _at = ((Ast.stmt)parseState.GetInput(8));
                Ast.stmt _in = ((Ast.stmt)parseState.GetInput(9));
                // Trace: with D at 2, "L" at 3, "M" at 4, and nodes A, B and C at 6, 8 and 9, the
                // result is Dimension(D, String "L", String "M", A, B, C).
                return Ast.stmt.NewDimension(_dimension, Ast.stmt.NewString(_level), Ast.stmt.NewString(_member), _do, _at, _in);
            }
        }
        
        /// <summary>
        /// Reads the axes node from position 2 and marks the clause with true, so position 1 of
        /// this rule is never read.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeDimFromClauseReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt _axes = ((Ast.stmt)parseState.GetInput(2));
                // The boolean flag is the only part of the result that records which rule shape
                // was matched, since the axes node is passed on unchanged.
                return Ast.stmt.NewSessionCubeDimFromClause(_axes, true);
            }
        }
        
        /// <summary>
        /// The shorter rule shape: the axes node sits at position 1 and the flag is false, which
        /// tells this result apart from GlobalCubeDimFromClauseReduction1's.
        /// </summary>
        [Serializable()]
        internal sealed class GlobalCubeDimFromClauseReduction2 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt _axes = ((Ast.stmt)parseState.GetInput(1));
                return Ast.stmt.NewSessionCubeDimFromClause(_axes, false);
            }
        }
        
        [Serializable()]
        internal sealed partial class GlobalCubeDimContentDefReduction1 : FSharpFunc<IParseState, object>
        {
        }
    }
}
