// Cases of the syntax tree (Ast.stmt) whose classes the decompiled files lack: each written from its factory
// (NewX) and tag (IsX), holding its fields as the other cases do (item, or item1..itemN, read through Item/ItemN).
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt
        {
            /// <summary>
            /// A case holding one child stmt, with tag 38. The constructor is internal, so only
            /// this assembly creates it, and the readonly field never changes after construction.
            /// </summary>
            [Serializable]
            public class DropMember : stmt
            {
                internal readonly Ast.stmt item;
                /// <summary>
                /// The tag goes to the base constructor before the field is set, and the field is
                /// assigned only here.
                /// </summary>
                internal DropMember(Ast.stmt item) : base(38)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// Same shape as DropMember, one stmt child, but with tag 39. Cases of equal shape
            /// differ only in class and tag, so a match must test one of those.
            /// </summary>
            [Serializable]
            public class DropSet : stmt
            {
                internal readonly Ast.stmt item;
                internal DropSet(Ast.stmt item) : base(39)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// One stmt child, tag 40. Item hands back exactly the object that was passed to the
            /// constructor.
            /// </summary>
            [Serializable]
            public class DropSubcube : stmt
            {
                internal readonly Ast.stmt item;
                internal DropSubcube(Ast.stmt item) : base(40)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// One stmt child, tag 41. Nothing here checks that the child is non-null or of any
            /// particular case.
            /// </summary>
            [Serializable]
            public class ElseStmt : stmt
            {
                internal readonly Ast.stmt item;
                internal ElseStmt(Ast.stmt item) : base(41)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// Combines a string and a stmt: Item1 is the string and Item2 the stmt, in constructor
            /// order. Tag 42.
            /// </summary>
            [Serializable]
            public class ExternalFunctionIdentifier : stmt
            {
                /// <summary>
                /// Stored as given; nothing here checks it for null or empty.
                /// </summary>
                internal readonly string item1;
                internal readonly Ast.stmt item2;
                internal ExternalFunctionIdentifier(string item1, Ast.stmt item2) : base(42)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }
                public string Item1 => item1;
                public Ast.stmt Item2 => item2;
            }

            /// <summary>
            /// One stmt child, tag 43, read through Item.
            /// </summary>
            [Serializable]
            public class Freeze : stmt
            {
                internal readonly Ast.stmt item;
                internal Freeze(Ast.stmt item) : base(43)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// Three stmt children, kept in constructor order as Item1, Item2 and Item3. Tag 44.
            /// </summary>
            [Serializable]
            public class FromSubcube : stmt
            {
                internal readonly Ast.stmt item1;
                internal readonly Ast.stmt item2;
                internal readonly Ast.stmt item3;
                internal FromSubcube(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3) : base(44)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }
                public Ast.stmt Item1 => item1;
                public Ast.stmt Item2 => item2;
                public Ast.stmt Item3 => item3;
            }

            /// <summary>
            /// A stmt in Item1 plus an F# list of stmts in Item2, with tag 45. The list is
            /// immutable, so the node's children cannot change once it is built. Nothing here
            /// requires the list to be non-empty.
            /// </summary>
            [Serializable]
            public class Function : stmt
            {
                internal readonly Ast.stmt item1;
                /// <summary>
                /// Holds the children in list order, with the head first.
                /// </summary>
                internal readonly FSharpList<Ast.stmt> item2;
                internal Function(Ast.stmt item1, FSharpList<Ast.stmt> item2) : base(45)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }
                public Ast.stmt Item1 => item1;
                public FSharpList<Ast.stmt> Item2 => item2;
            }

            /// <summary>
            /// A leaf case with tag 46. It holds only a string and no child stmt, so a walk of the
            /// tree ends here.
            /// </summary>
            [Serializable]
            public class AttributeElement : stmt
            {
                /// <summary>
                /// The text is kept exactly as passed, with no trimming or checks.
                /// </summary>
                internal readonly string item;
                internal AttributeElement(string item) : base(46)
                {
                    this.item = item;
                }
                public string Item => item;
            }

            /// <summary>
            /// Wraps one stmt, tag 47. Unlike Function it has no list field, so it carries no
            /// argument children.
            /// </summary>
            [Serializable]
            public class FunctionNoParamaters : stmt
            {
                internal readonly Ast.stmt item;
                internal FunctionNoParamaters(Ast.stmt item) : base(47)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// Four stmt children, the most of any case here, read as Item1 to Item4 in constructor
            /// order. Tag 48.
            /// </summary>
            [Serializable]
            public class GlobalCube : stmt
            {
                internal readonly Ast.stmt item1;
                internal readonly Ast.stmt item2;
                internal readonly Ast.stmt item3;
                internal readonly Ast.stmt item4;
                internal GlobalCube(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4) : base(48)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }
                public Ast.stmt Item1 => item1;
                public Ast.stmt Item2 => item2;
                public Ast.stmt Item3 => item3;
                public Ast.stmt Item4 => item4;
            }

            /// <summary>
            /// Two stmt children in constructor order, tag 49.
            /// </summary>
            [Serializable]
            public class GroupingEntity : stmt
            {
                internal readonly Ast.stmt item1;
                internal readonly Ast.stmt item2;
                internal GroupingEntity(Ast.stmt item1, Ast.stmt item2) : base(49)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }
                public Ast.stmt Item1 => item1;
                public Ast.stmt Item2 => item2;
            }

            /// <summary>
            /// Two stmt children, tag 50. ElseStmt is a separate case, not a field of this one.
            /// </summary>
            [Serializable]
            public class If : stmt
            {
                internal readonly Ast.stmt item1;
                internal readonly Ast.stmt item2;
                internal If(Ast.stmt item1, Ast.stmt item2) : base(50)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }
                public Ast.stmt Item1 => item1;
                public Ast.stmt Item2 => item2;
            }

            /// <summary>
            /// One stmt child, tag 51.
            /// </summary>
            [Serializable]
            public class Key : stmt
            {
                internal readonly Ast.stmt item;
                internal Key(Ast.stmt item) : base(51)
                {
                    this.item = item;
                }
                public Ast.stmt Item => item;
            }

            /// <summary>
            /// Holds only an F# list of stmts, with no single child beside it. Tag 52. An empty
            /// list is stored as is.
            /// </summary>
            [Serializable]
            public class KeyList : stmt
            {
                /// <summary>
                /// Immutable, so a list shared between nodes cannot let one node alter another's
                /// children.
                /// </summary>
                internal readonly FSharpList<Ast.stmt> item;
                internal KeyList(FSharpList<Ast.stmt> item) : base(52)
                {
                    this.item = item;
                }
                public FSharpList<Ast.stmt> Item => item;
            }

            /// <summary>
            /// From here on each case holds only a Unit, which carries no data, so the class and
            /// its tag are all the node records. This one has tag 138.
            /// </summary>
            [Serializable]
            public class FunctionDrilldownMember : stmt
            {
                /// <summary>
                /// Matches the Item layout of the other cases; reading it yields nothing beyond the
                /// case itself.
                /// </summary>
                internal readonly Unit item;
                internal FunctionDrilldownMember(Unit item) : base(138)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 139. It differs from FunctionDrilldownMember only by class and
            /// tag.
            /// </summary>
            [Serializable]
            public class FunctionDrilldownMemberBottom : stmt
            {
                internal readonly Unit item;
                internal FunctionDrilldownMemberBottom(Unit item) : base(139)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 140. In this run each class passes a tag one above the class
            /// before it.
            /// </summary>
            [Serializable]
            public class FunctionDrilldownMemberTop : stmt
            {
                internal readonly Unit item;
                internal FunctionDrilldownMemberTop(Unit item) : base(140)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 141.
            /// </summary>
            [Serializable]
            public class FunctionDrillupLevel : stmt
            {
                internal readonly Unit item;
                internal FunctionDrillupLevel(Unit item) : base(141)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 142. It and FunctionDrillupLevel hold the same field and differ
            /// only by class and tag.
            /// </summary>
            [Serializable]
            public class FunctionDrillupMember : stmt
            {
                internal readonly Unit item;
                internal FunctionDrillupMember(Unit item) : base(142)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 143.
            /// </summary>
            [Serializable]
            public class FunctionError : stmt
            {
                internal readonly Unit item;
                internal FunctionError(Unit item) : base(143)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 144. It holds no operands, only its kind.
            /// </summary>
            [Serializable]
            public class FunctionExcept : stmt
            {
                internal readonly Unit item;
                internal FunctionExcept(Unit item) : base(144)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 145.
            /// </summary>
            [Serializable]
            public class FunctionExisting : stmt
            {
                internal readonly Unit item;
                internal FunctionExisting(Unit item) : base(145)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 146, one above FunctionExisting, whose name is nearly the same;
            /// only class and tag keep them apart.
            /// </summary>
            [Serializable]
            public class FunctionExists : stmt
            {
                internal readonly Unit item;
                internal FunctionExists(Unit item) : base(146)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 147.
            /// </summary>
            [Serializable]
            public class FunctionExtract : stmt
            {
                internal readonly Unit item;
                internal FunctionExtract(Unit item) : base(147)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 148.
            /// </summary>
            [Serializable]
            public class FunctionFilter : stmt
            {
                internal readonly Unit item;
                internal FunctionFilter(Unit item) : base(148)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 149.
            /// </summary>
            [Serializable]
            public class FunctionFirstChild : stmt
            {
                internal readonly Unit item;
                internal FunctionFirstChild(Unit item) : base(149)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 150. Like the rest of this run it is Serializable with a single
            /// readonly field.
            /// </summary>
            [Serializable]
            public class FunctionFirstSibling : stmt
            {
                internal readonly Unit item;
                internal FunctionFirstSibling(Unit item) : base(150)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 151.
            /// </summary>
            [Serializable]
            public class FunctionGenerate : stmt
            {
                internal readonly Unit item;
                internal FunctionGenerate(Unit item) : base(151)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 152.
            /// </summary>
            [Serializable]
            public class FunctionHead : stmt
            {
                internal readonly Unit item;
                internal FunctionHead(Unit item) : base(152)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 153. FunctionHierarchy follows with tag 154, so the two similar
            /// names are told apart only by class and tag.
            /// </summary>
            [Serializable]
            public class FunctionHierarchize : stmt
            {
                internal readonly Unit item;
                internal FunctionHierarchize(Unit item) : base(153)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 154.
            /// </summary>
            [Serializable]
            public class FunctionHierarchy : stmt
            {
                internal readonly Unit item;
                internal FunctionHierarchy(Unit item) : base(154)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 155.
            /// </summary>
            [Serializable]
            public class FunctionIIf : stmt
            {
                internal readonly Unit item;
                internal FunctionIIf(Unit item) : base(155)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 156.
            /// </summary>
            [Serializable]
            public class FunctionIntersect : stmt
            {
                internal readonly Unit item;
                internal FunctionIntersect(Unit item) : base(156)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 157.
            /// </summary>
            [Serializable]
            public class FunctionIsAncestor : stmt
            {
                internal readonly Unit item;
                internal FunctionIsAncestor(Unit item) : base(157)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 158.
            /// </summary>
            [Serializable]
            public class FunctionIsEmpty : stmt
            {
                internal readonly Unit item;
                internal FunctionIsEmpty(Unit item) : base(158)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 159, the last of this run of consecutive tags.
            /// </summary>
            [Serializable]
            public class FunctionIsGeneration : stmt
            {
                internal readonly Unit item;
                internal FunctionIsGeneration(Unit item) : base(159)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Starts a second run of Unit-only cases at tag 204. The tags rise by one per class up
            /// to FunctionSubset at 225.
            /// </summary>
            [Serializable]
            public class FunctionPeriodsToDate : stmt
            {
                internal readonly Unit item;
                internal FunctionPeriodsToDate(Unit item) : base(204)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 205.
            /// </summary>
            [Serializable]
            public class FunctionPredict : stmt
            {
                internal readonly Unit item;
                internal FunctionPredict(Unit item) : base(205)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 206.
            /// </summary>
            [Serializable]
            public class FunctionPrevMember : stmt
            {
                internal readonly Unit item;
                internal FunctionPrevMember(Unit item) : base(206)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 207. FunctionProperties next uses 208, so only class or tag
            /// separates the two.
            /// </summary>
            [Serializable]
            public class FunctionProperty : stmt
            {
                internal readonly Unit item;
                internal FunctionProperty(Unit item) : base(207)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 208.
            /// </summary>
            [Serializable]
            public class FunctionProperties : stmt
            {
                internal readonly Unit item;
                internal FunctionProperties(Unit item) : base(208)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 209.
            /// </summary>
            [Serializable]
            public class FunctionQtd : stmt
            {
                internal readonly Unit item;
                internal FunctionQtd(Unit item) : base(209)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 210.
            /// </summary>
            [Serializable]
            public class FunctionRank : stmt
            {
                internal readonly Unit item;
                internal FunctionRank(Unit item) : base(210)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 211.
            /// </summary>
            [Serializable]
            public class FunctionRollupChildren : stmt
            {
                internal readonly Unit item;
                internal FunctionRollupChildren(Unit item) : base(211)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 212.
            /// </summary>
            [Serializable]
            public class FunctionRoot : stmt
            {
                internal readonly Unit item;
                internal FunctionRoot(Unit item) : base(212)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 213.
            /// </summary>
            [Serializable]
            public class FunctionSetToArray : stmt
            {
                internal readonly Unit item;
                internal FunctionSetToArray(Unit item) : base(213)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 214.
            /// </summary>
            [Serializable]
            public class FunctionSetToStr : stmt
            {
                internal readonly Unit item;
                internal FunctionSetToStr(Unit item) : base(214)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 215.
            /// </summary>
            [Serializable]
            public class FunctionSiblings : stmt
            {
                internal readonly Unit item;
                internal FunctionSiblings(Unit item) : base(215)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 216. Three near-identical names follow (StddevP, Stdev, StdevP),
            /// each with its own tag from 217 to 219.
            /// </summary>
            [Serializable]
            public class FunctionStddev : stmt
            {
                internal readonly Unit item;
                internal FunctionStddev(Unit item) : base(216)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 217.
            /// </summary>
            [Serializable]
            public class FunctionStddevP : stmt
            {
                internal readonly Unit item;
                internal FunctionStddevP(Unit item) : base(217)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 218.
            /// </summary>
            [Serializable]
            public class FunctionStdev : stmt
            {
                internal readonly Unit item;
                internal FunctionStdev(Unit item) : base(218)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 219.
            /// </summary>
            [Serializable]
            public class FunctionStdevP : stmt
            {
                internal readonly Unit item;
                internal FunctionStdevP(Unit item) : base(219)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 220.
            /// </summary>
            [Serializable]
            public class FunctionStripCalculatedMembers : stmt
            {
                internal readonly Unit item;
                internal FunctionStripCalculatedMembers(Unit item) : base(220)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 221. The StrTo cases from here through FunctionStrToValue take
            /// tags 221 to 224.
            /// </summary>
            [Serializable]
            public class FunctionStrToMember : stmt
            {
                internal readonly Unit item;
                internal FunctionStrToMember(Unit item) : base(221)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 222.
            /// </summary>
            [Serializable]
            public class FunctionStrToSet : stmt
            {
                internal readonly Unit item;
                internal FunctionStrToSet(Unit item) : base(222)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 223.
            /// </summary>
            [Serializable]
            public class FunctionStrToTuple : stmt
            {
                internal readonly Unit item;
                internal FunctionStrToTuple(Unit item) : base(223)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 224.
            /// </summary>
            [Serializable]
            public class FunctionStrToValue : stmt
            {
                internal readonly Unit item;
                internal FunctionStrToValue(Unit item) : base(224)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }

            /// <summary>
            /// Unit-only case, tag 225, the highest tag passed to base in this file.
            /// </summary>
            [Serializable]
            public class FunctionSubset : stmt
            {
                internal readonly Unit item;
                internal FunctionSubset(Unit item) : base(225)
                {
                    this.item = item;
                }
                public Unit Item => item;
            }
        }
    }
}
