/*
 * Models a tree of syntax nodes as one abstract base with twelve sealed nested cases, each keeping
 * its literal value or child nodes in read-only properties set once at construction. Callers build
 * nodes only through the static New* factories and read a node back by testing which nested type
 * it is, then reading its Item properties. Children are typed as stmt, so any composite case can
 * hold any other case, including further composites, and List keeps a sequence of nodes in an
 * immutable F# list.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Ast
{
    public abstract class stmt
    {
        /// <summary>
        /// The private constructor lets only types nested inside stmt derive from it, so the twelve
        /// cases below are the whole set and a type test that covers each of them covers every
        /// possible node.
        /// </summary>
        private stmt()
        {
        }

        /// <summary>
        /// Null carries a Unit, which holds no information of its own, so the node's type alone
        /// marks this case.
        /// </summary>
        public static stmt NewNull(Unit item)
        {
            return new Null(item);
        }

        public static stmt NewInt(int item)
        {
            return new Int(item);
        }

        public static stmt NewBool(bool item)
        {
            return new Bool(item);
        }

        public static stmt NewString(string item)
        {
            return new String(item);
        }

        /// <summary>
        /// FunctionCall pairs a string with exactly one stmt child, so several values fit only when
        /// that child is itself a composite such as List or ProductList.
        /// </summary>
        public static stmt NewFunctionCall(string item1, stmt item2)
        {
            return new FunctionCall(item1, item2);
        }

        public static stmt NewContentDefinition(stmt item1, stmt item2, stmt item3, stmt item4)
        {
            return new ContentDefinition(item1, item2, item3, item4);
        }

        public static stmt NewGroupingEntity(stmt item1, stmt item2)
        {
            return new GroupingEntity(item1, item2);
        }

        public static stmt NewLevelDefinition(stmt item1, stmt item2, stmt item3, stmt item4)
        {
            return new LevelDefinition(item1, item2, item3, item4);
        }

        /// <summary>
        /// Qualifier holds two raw strings, while Qualifiers takes two stmt children, which lets
        /// Qualifier nodes be nested into a binary tree of any depth.
        /// </summary>
        public static stmt NewQualifier(string item1, string item2)
        {
            return new Qualifier(item1, item2);
        }

        public static stmt NewQualifiers(stmt item1, stmt item2)
        {
            return new Qualifiers(item1, item2);
        }

        public static stmt NewProductList(stmt item1, stmt item2)
        {
            return new ProductList(item1, item2);
        }

        /// <summary>
        /// No factory checks its arguments, so a null string, child or list is stored exactly as
        /// given.
        /// </summary>
        public static stmt NewList(FSharpList<stmt> item)
        {
            return new List(item);
        }

        /// <summary>
        /// Each case constructor is internal, so code outside this assembly can obtain instances
        /// only from the factories above.
        /// </summary>
        public sealed class Null : stmt
        {
            internal Null(Unit item)
            {
                Item = item;
            }

            public Unit Item { get; }
        }

        public sealed class Int : stmt
        {
            internal Int(int item)
            {
                Item = item;
            }

            public int Item { get; }
        }

        public sealed class Bool : stmt
        {
            internal Bool(bool item)
            {
                Item = item;
            }

            public bool Item { get; }
        }

        public sealed class String : stmt
        {
            internal String(string item)
            {
                Item = item;
            }

            public string Item { get; }
        }

        public sealed class FunctionCall : stmt
        {
            internal FunctionCall(string item1, stmt item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public string Item1 { get; }

            public stmt Item2 { get; }
        }

        /// <summary>
        /// ContentDefinition and LevelDefinition have the same shape of four stmt children and
        /// differ only in their type, which is what tells them apart.
        /// </summary>
        public sealed class ContentDefinition : stmt
        {
            internal ContentDefinition(stmt item1, stmt item2, stmt item3, stmt item4)
            {
                Item1 = item1;
                Item2 = item2;
                Item3 = item3;
                Item4 = item4;
            }

            public stmt Item1 { get; }

            public stmt Item2 { get; }

            public stmt Item3 { get; }

            public stmt Item4 { get; }
        }

        public sealed class GroupingEntity : stmt
        {
            internal GroupingEntity(stmt item1, stmt item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public stmt Item1 { get; }

            public stmt Item2 { get; }
        }

        public sealed class LevelDefinition : stmt
        {
            internal LevelDefinition(stmt item1, stmt item2, stmt item3, stmt item4)
            {
                Item1 = item1;
                Item2 = item2;
                Item3 = item3;
                Item4 = item4;
            }

            public stmt Item1 { get; }

            public stmt Item2 { get; }

            public stmt Item3 { get; }

            public stmt Item4 { get; }
        }

        public sealed class Qualifier : stmt
        {
            internal Qualifier(string item1, string item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public string Item1 { get; }

            public string Item2 { get; }
        }

        public sealed class Qualifiers : stmt
        {
            internal Qualifiers(stmt item1, stmt item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public stmt Item1 { get; }

            public stmt Item2 { get; }
        }

        public sealed class ProductList : stmt
        {
            internal ProductList(stmt item1, stmt item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public stmt Item1 { get; }

            public stmt Item2 { get; }
        }

        /// <summary>
        /// List is the only case with a variable number of children; an empty FSharpList gives a
        /// node with no children at all.
        /// </summary>
        public sealed class List : stmt
        {
            internal List(FSharpList<stmt> item)
            {
                Item = item;
            }

            public FSharpList<stmt> Item { get; }
        }
    }
}
