#pragma warning disable 1591
namespace Pelvazo.Mdx.Parser
{
    using System;
    using System.Collections.Generic;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;

    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, global::System.Collections.IStructuralEquatable, IComparable<stmt>, IComparable, global::System.Collections.IStructuralComparable
        {
            /// <summary>
            /// comp reaches every nested GetHashCode(comp) call and the F# generic hash for Unit
            /// fields, so one comparer governs the whole subtree; string fields bypass it. A node's
            /// hash therefore depends recursively on the hashes of the values it holds. Changing a
            /// case's seed or its field order changes the hash of every tree that contains that
            /// case, so any such change has to be matched on the equality side, where equal values
            /// must still hash equal.
            /// </summary>
            public int GetHashCode(global::System.Collections.IEqualityComparer comp)
            {
                // When this test fails, control skips the switch and reaches the final return 0.
                // Every branch inside the switch returns on its own, so no case falls through to
                // that return.
                if (this != null)
                {
                    // Accumulator for the fold. Each branch overwrites it with its own seed before
                    // using it, so this initial 0 never reaches a result on its own.
                    int num = 0;
                    // Seeds 0 to 252 follow the order of the cases listed here, one per case. Two
                    // cases holding equal payloads therefore still hash apart: String (seed 86)
                    // and StringConstant (seed 87) holding the same text differ by 5589 - 5525 =
                    // 64 in their results.
                    switch (Tag)
                    {
                        // ActionBodyCube shares its branch with default, so any Tag value that
                        // matches no listed case is hashed here too. The cast on the next line
                        // then throws InvalidCastException if this is not an ActionBodyCube.
                        case Tags.ActionBodyCube:
                        default:
                            {
                                ActionBodyCube actionBodyCube = (ActionBodyCube)this;
                                // With seed 0 the first mixing term (0 << 6) + (0 >> 2) is 0, so
                                // after the next line num is just -1640531527 plus the hash of
                                // item2.
                                num = 0;
                                // Fields are folded from item2 down to item1. Each step shifts the
                                // running value before adding the next field hash, so swapping two
                                // field hashes generally changes the result, and the order must
                                // stay fixed for the hash to stay stable.
                                num = -1640531527 + actionBodyCube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                // num now holds the mixed value from item2, usually a large number
                                // of either sign. >> on int is an arithmetic shift that keeps the
                                // sign (for example, -8 >> 2 = -2), and in the default unchecked
                                // context the sums wrap around instead of throwing.
                                num = -1640531527 + actionBodyCube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.ActionBodyMembers:
                            {
                                ActionBodyMembers actionBodyMembers = (ActionBodyMembers)this;
                                // Seed 1 gives a first mixing term of (1 << 6) + (1 >> 2) = 64 + 0
                                // = 64, which is added together with the hash of item4.
                                num = 1;
                                // Four fields are folded in the order item4, item3, item2, item1.
                                // One of them, item2, is a bool rather than a nested value.
                                num = -1640531527 + actionBodyMembers.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + actionBodyMembers.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                // The bool adds 1 for true and 0 for false. Two nodes that differ
                                // only in this flag start with sums one apart, and the final
                                // mixing step with item1 spreads that difference.
                                num = -1640531527 + (actionBodyMembers.item2 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + actionBodyMembers.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.ActionBodyCells:
                            {
                                ActionBodyCells actionBodyCells = (ActionBodyCells)this;
                                // Seed 2: the first mixing term is 128 + 0 = 128. item2 is folded
                                // first, then item1.
                                num = 2;
                                num = -1640531527 + actionBodyCells.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + actionBodyCells.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.ActionBodySet:
                            {
                                ActionBodySet actionBodySet = (ActionBodySet)this;
                                // Seed 3: the first mixing term is 192 + 0 = 192. Two fields,
                                // item2 then item1.
                                num = 3;
                                num = -1640531527 + actionBodySet.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + actionBodySet.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.AlterCube:
                            {
                                AlterCube alterCube = (AlterCube)this;
                                // Seed 4 is the first seed where the right shift adds something:
                                // (4 << 6) + (4 >> 2) = 256 + 1 = 257.
                                num = 4;
                                num = -1640531527 + alterCube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + alterCube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.As:
                            {
                                As @as = (As)this;
                                // Seed 5: 320 + 1 = 321 is the first mixing term, followed by
                                // item2 and then item1. The local is named @as because as is a C#
                                // keyword.
                                num = 5;
                                num = -1640531527 + @as.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + @as.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.AsString:
                            {
                                AsString asString = (AsString)this;
                                // For a single-field case the whole fold is one expression. With
                                // (6 << 6) + (6 >> 2) = 385, the result is -1640531527 + 385 +
                                // hash(item) = -1640531142 + hash(item).
                                num = 6;
                                return -1640531527 + asString.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.AttributeList:
                            {
                                AttributeList attributeList = (AttributeList)this;
                                // Seed 7: 448 + 1 = 449, so the result is -1640531078 plus the
                                // comparer hash of item.
                                num = 7;
                                return -1640531527 + attributeList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.BracketedString:
                            {
                                BracketedString bracketedString = (BracketedString)this;
                                num = 8;
                                // This field is hashed with string.GetHashCode() rather than comp,
                                // so a custom comparer has no say in how it is hashed. num2 and
                                // num3 only hold the step constant and the string hash.
                                int num2 = -1640531527;
                                string item = bracketedString.item;
                                int num3;
                                // A null string adds 0 instead of throwing, so null produces the
                                // same result as any string whose own hash is 0.
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                // Seed 8 gives 512 + 2 = 514, so the result is -1640531013 + num3.
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.CallStatement:
                            {
                                CallStatement callStatement = (CallStatement)this;
                                // Seed 9: 576 + 2 = 578 is the first mixing term. Three fields are
                                // folded: item3, item2, item1.
                                num = 9;
                                num = -1640531527 + callStatement.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + callStatement.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + callStatement.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CaseSimpleStmt:
                            {
                                CaseSimpleStmt caseSimpleStmt = (CaseSimpleStmt)this;
                                // Seed 10: 640 + 2 = 642, then item3, item2 and item1 in that
                                // order.
                                num = 10;
                                num = -1640531527 + caseSimpleStmt.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + caseSimpleStmt.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + caseSimpleStmt.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CaseSearchStmt:
                            {
                                CaseSearchStmt caseSearchStmt = (CaseSearchStmt)this;
                                // Seed 11: 704 + 2 = 706. Two fields, item2 first.
                                num = 11;
                                num = -1640531527 + caseSearchStmt.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + caseSearchStmt.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.UpdateCellCalculation:
                            {
                                UpdateCellCalculation updateCellCalculation = (UpdateCellCalculation)this;
                                // Seed 12 sits between CaseSearchStmt (11) and
                                // CellCalculationBodyClause (13) because seeds follow the case
                                // listing. The first term is 768 + 3 = 771, then four fields from
                                // item4 down.
                                num = 12;
                                num = -1640531527 + updateCellCalculation.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCellCalculation.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCellCalculation.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCellCalculation.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CellCalculationBodyClause:
                            {
                                CellCalculationBodyClause cellCalculationBodyClause = (CellCalculationBodyClause)this;
                                // Seed 13: 832 + 3 = 835. Four fields are folded from item4 to
                                // item1.
                                num = 13;
                                num = -1640531527 + cellCalculationBodyClause.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + cellCalculationBodyClause.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + cellCalculationBodyClause.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + cellCalculationBodyClause.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CellPropertyList:
                            {
                                CellPropertyList cellPropertyList = (CellPropertyList)this;
                                // Seed 14: 896 + 3 = 899, so the result is -1640530628 plus the
                                // comparer hash of item.
                                num = 14;
                                return -1640531527 + cellPropertyList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.CellPropertyListItem:
                            {
                                CellPropertyListItem cellPropertyListItem = (CellPropertyListItem)this;
                                // Seed 15: 960 + 3 = 963. item is a string, so the result is
                                // -1640530564 plus its string hash, or plus 0 when it is null.
                                num = 15;
                                int num2 = -1640531527;
                                string item = cellPropertyListItem.item;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.ClearCalculations:
                            {
                                ClearCalculations clearCalculations = (ClearCalculations)this;
                                // Seed 16: 1024 + 4 = 1028, giving -1640530499 plus the comparer
                                // hash of item.
                                num = 16;
                                return -1640531527 + clearCalculations.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.ContentDefinition:
                            {
                                ContentDefinition contentDefinition = (ContentDefinition)this;
                                // Seed 17: 1088 + 4 = 1092 is the first term. Four nested fields
                                // are folded from item4 to item1.
                                num = 17;
                                num = -1640531527 + contentDefinition.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + contentDefinition.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + contentDefinition.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + contentDefinition.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateAction:
                            {
                                CreateAction createAction = (CreateAction)this;
                                // Seed 18: 1152 + 4 = 1156 is added with the comparer hash of
                                // item3. item2 and item1 are strings and are handled separately
                                // below.
                                num = 18;
                                num = -1640531527 + createAction.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                // item2 is hashed with string.GetHashCode(), with 0 for null. num2
                                // and num3 carry the constant and that hash into the next mixing
                                // step.
                                int num2 = -1640531527;
                                string item = createAction.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                // item is reused for item1. Because num already includes item3 and
                                // item2, a null item1 adds 0 but still changes the result through
                                // the mixing term of that final step.
                                item = createAction.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateCellCalculation:
                            {
                                CreateCellCalculation createCellCalculation = (CreateCellCalculation)this;
                                // Seed 19: 1216 + 4 = 1220. Two fields, item2 then item1.
                                num = 19;
                                num = -1640531527 + createCellCalculation.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createCellCalculation.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateDimension:
                            {
                                CreateDimension createDimension = (CreateDimension)this;
                                // Seed 20: 1280 + 5 = 1285 opens the fold of item2 and item1.
                                num = 20;
                                num = -1640531527 + createDimension.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createDimension.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateKPI:
                            {
                                CreateKPI createKPI = (CreateKPI)this;
                                // Seed 21: 1344 + 5 = 1349. Two comparer-hashed fields (item4,
                                // item3) come first, then two string fields (item2, item1).
                                num = 21;
                                num = -1640531527 + createKPI.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createKPI.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                // Same null-to-0 rule as the other string fields: comp is not used
                                // here, and the running num from item4 and item3 is mixed before
                                // this hash is added.
                                string item = createKPI.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                item = createKPI.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateMember:
                            {
                                CreateMember createMember = (CreateMember)this;
                                // Seed 22: 1408 + 5 = 1413. Four nested fields are folded from
                                // item4 to item1.
                                num = 22;
                                num = -1640531527 + createMember.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createMember.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createMember.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createMember.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateSet:
                            {
                                CreateSet createSet = (CreateSet)this;
                                // Seed 23: 1472 + 5 = 1477. item3, item2 and item1 follow.
                                num = 23;
                                num = -1640531527 + createSet.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createSet.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createSet.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CreateSubcube:
                            {
                                CreateSubcube createSubcube = (CreateSubcube)this;
                                // Seed 24: 1536 + 6 = 1542. Two fields, item2 then item1.
                                num = 24;
                                num = -1640531527 + createSubcube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + createSubcube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CubeMember:
                            {
                                CubeMember cubeMember = (CubeMember)this;
                                // Seed 25: 1600 + 6 = 1606. Both fields are strings, so this case
                                // never consults comp, and its result depends only on the two
                                // string hashes and the seed.
                                num = 25;
                                int num2 = -1640531527;
                                string item = cubeMember.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                // If both strings are null, both steps add 0 and the result comes
                                // from the seed and the constant through two rounds of mixing.
                                item = cubeMember.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DataDefinitionStatement:
                            {
                                DataDefinitionStatement dataDefinitionStatement = (DataDefinitionStatement)this;
                                // Seed 26: 1664 + 6 = 1670, so the result is -1640529857 plus the
                                // comparer hash of item.
                                num = 26;
                                return -1640531527 + dataDefinitionStatement.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.DataManipulationStatement:
                            {
                                DataManipulationStatement dataManipulationStatement = (DataManipulationStatement)this;
                                // Seed 27: 1728 + 6 = 1734, giving -1640529793 plus hash(item).
                                num = 27;
                                return -1640531527 + dataManipulationStatement.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Dimension:
                            {
                                Dimension dimension = (Dimension)this;
                                // Seed 28: 1792 + 7 = 1799. Six fields are folded from item6 down
                                // to item1, the longest chain in this method, so item6 passes
                                // through six mixing rounds.
                                num = 28;
                                num = -1640531527 + dimension.item6.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dimension.item5.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dimension.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dimension.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dimension.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dimension.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DimensionPropertyList:
                            {
                                DimensionPropertyList dimensionPropertyList = (DimensionPropertyList)this;
                                // Seed 29: 1856 + 7 = 1863, giving -1640529664 plus hash(item).
                                num = 29;
                                return -1640531527 + dimensionPropertyList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.DrillthroughStatement:
                            {
                                DrillthroughStatement drillthroughStatement = (DrillthroughStatement)this;
                                // Seed 30: 1920 + 7 = 1927, so the result is -1640529600 plus
                                // hash(item).
                                num = 30;
                                return -1640531527 + drillthroughStatement.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.DrillthroughStatementAttributes:
                            {
                                DrillthroughStatementAttributes drillthroughStatementAttributes = (DrillthroughStatementAttributes)this;
                                // Seed 31: 1984 + 7 = 1991. Two fields, item2 then item1.
                                num = 31;
                                num = -1640531527 + drillthroughStatementAttributes.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + drillthroughStatementAttributes.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DrillthroughStatementMaxRows:
                            {
                                DrillthroughStatementMaxRows drillthroughStatementMaxRows = (DrillthroughStatementMaxRows)this;
                                // Seed 32: 2048 + 8 = 2056 opens a fold of item2 and item1.
                                num = 32;
                                num = -1640531527 + drillthroughStatementMaxRows.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + drillthroughStatementMaxRows.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DrillthroughStatementMaxRowsAttributes:
                            {
                                DrillthroughStatementMaxRowsAttributes drillthroughStatementMaxRowsAttributes = (DrillthroughStatementMaxRowsAttributes)this;
                                // Seed 33: 2112 + 8 = 2120. Three fields are folded from item3 to
                                // item1.
                                num = 33;
                                num = -1640531527 + drillthroughStatementMaxRowsAttributes.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + drillthroughStatementMaxRowsAttributes.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + drillthroughStatementMaxRowsAttributes.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DropAction:
                            {
                                DropAction dropAction = (DropAction)this;
                                // Seed 34: 2176 + 8 = 2184. Both fields are strings, so comp plays
                                // no part. Null strings count as 0.
                                num = 34;
                                int num2 = -1640531527;
                                string item = dropAction.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                item = dropAction.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DropCellCalculation:
                            {
                                DropCellCalculation dropCellCalculation = (DropCellCalculation)this;
                                // Seed 35: 2240 + 8 = 2248. A bool item3 comes first, followed by
                                // two string fields, so comp is not used in this case either.
                                num = 35;
                                // true adds 1 and false adds 0, on top of the constant and the
                                // seed's mixing term of 2248.
                                num = -1640531527 + (dropCellCalculation.item3 ? 1 : 0) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = dropCellCalculation.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                item = dropCellCalculation.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DropDimension:
                            {
                                DropDimension dropDimension = (DropDimension)this;
                                // Seed 36: 2304 + 9 = 2313. The bool item3 is folded first, then
                                // the comparer-hashed item2 and item1.
                                num = 36;
                                num = -1640531527 + (dropDimension.item3 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dropDimension.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + dropDimension.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DropKpi:
                            {
                                DropKpi dropKpi = (DropKpi)this;
                                // Seed 37: 2368 + 9 = 2377. Two string fields, item2 then item1,
                                // each with the null-to-0 rule.
                                num = 37;
                                int num2 = -1640531527;
                                string item = dropKpi.item2;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                num = num2 + num3 + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                item = dropKpi.item1;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.DropMember:
                            {
                                DropMember dropMember = (DropMember)this;
                                // Seed 38: 2432 + 9 = 2441, so the result is -1640529086 plus
                                // hash(item).
                                num = 38;
                                return -1640531527 + dropMember.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.DropSet:
                            {
                                DropSet dropSet = (DropSet)this;
                                // Seed 39: 2496 + 9 = 2505, giving -1640529022 plus hash(item).
                                num = 39;
                                return -1640531527 + dropSet.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.DropSubcube:
                            {
                                DropSubcube dropSubcube = (DropSubcube)this;
                                // Seed 40: 2560 + 10 = 2570, so the result is -1640528957 plus
                                // hash(item).
                                num = 40;
                                return -1640531527 + dropSubcube.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.ElseStmt:
                            {
                                ElseStmt elseStmt = (ElseStmt)this;
                                // Seed 41: 2624 + 10 = 2634, giving -1640528893 plus hash(item).
                                num = 41;
                                return -1640531527 + elseStmt.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.ExternalFunctionIdentifier:
                            {
                                ExternalFunctionIdentifier externalFunctionIdentifier = (ExternalFunctionIdentifier)this;
                                // Seed 42: 2688 + 10 = 2698. The comparer-hashed item2 is folded
                                // first, then the string item1.
                                num = 42;
                                num = -1640531527 + externalFunctionIdentifier.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num3 = -1640531527;
                                string item = externalFunctionIdentifier.item1;
                                int num4;
                                if (item != null)
                                {
                                    num4 = item.GetHashCode();
                                }
                                else
                                {
                                    num4 = 0;
                                }
                                // The last step is returned directly rather than stored in num
                                // first. The value is the same as a final assignment to num would
                                // give.
                                return num3 + num4 + ((num << 6) + (num >> 2));
                            }
                        case Tags.Freeze:
                            {
                                Freeze freeze = (Freeze)this;
                                // Seed 43: 2752 + 10 = 2762, so the result is -1640528765 plus
                                // hash(item).
                                num = 43;
                                return -1640531527 + freeze.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FromSubcube:
                            {
                                FromSubcube fromSubcube = (FromSubcube)this;
                                // Seed 44: 2816 + 11 = 2827. Three fields are folded from item3 to
                                // item1.
                                num = 44;
                                num = -1640531527 + fromSubcube.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + fromSubcube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + fromSubcube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.Function:
                            {
                                Function function = (Function)this;
                                // Seed 45: 2880 + 11 = 2891. Two fields, item2 then item1.
                                num = 45;
                                num = -1640531527 + function.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + function.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.AttributeElement:
                            {
                                AttributeElement attributeElement = (AttributeElement)this;
                                // Seed 46: 2944 + 11 = 2955. item is a string, so the result is
                                // -1640528572 plus its string hash, or plus 0 for null.
                                num = 46;
                                int num2 = -1640531527;
                                string item = attributeElement.item;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionNoParamaters:
                            {
                                FunctionNoParamaters functionNoParamaters = (FunctionNoParamaters)this;
                                // Seed 47: 3008 + 11 = 3019, giving -1640528508 plus hash(item).
                                num = 47;
                                return -1640531527 + functionNoParamaters.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.GlobalCube:
                            {
                                GlobalCube globalCube = (GlobalCube)this;
                                // Seed 48: 3072 + 12 = 3084. Four fields are folded from item4 to
                                // item1.
                                num = 48;
                                num = -1640531527 + globalCube.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + globalCube.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + globalCube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + globalCube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.GroupingEntity:
                            {
                                GroupingEntity groupingEntity = (GroupingEntity)this;
                                // Seed 49: 3136 + 12 = 3148. item2 is folded first, then item1.
                                num = 49;
                                num = -1640531527 + groupingEntity.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + groupingEntity.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.If:
                            {
                                If @if = (If)this;
                                // Seed 50: 3200 + 12 = 3212. Two fields, item2 then item1. The
                                // local is named @if because if is a keyword.
                                num = 50;
                                num = -1640531527 + @if.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + @if.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.Key:
                            {
                                Key key = (Key)this;
                                // Seed 51: 3264 + 12 = 3276, so the result is -1640528251 plus
                                // hash(item).
                                num = 51;
                                return -1640531527 + key.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.KeyList:
                            {
                                KeyList keyList = (KeyList)this;
                                // Seed 52: 3328 + 13 = 3341, giving -1640528186 plus hash(item).
                                num = 52;
                                return -1640531527 + keyList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.LevelDefinition:
                            {
                                LevelDefinition levelDefinition = (LevelDefinition)this;
                                // Seed 53: 3392 + 13 = 3405. Four fields are folded from item4 to
                                // item1.
                                num = 53;
                                num = -1640531527 + levelDefinition.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + levelDefinition.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + levelDefinition.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + levelDefinition.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.List:
                            {
                                List list = (List)this;
                                // Seed 54: 3456 + 13 = 3469, so the result is -1640528058 plus
                                // hash(item).
                                num = 54;
                                return -1640531527 + list.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Measure:
                            {
                                Measure measure = (Measure)this;
                                // Seed 55: 3520 + 13 = 3533, giving -1640527994 plus hash(item).
                                num = 55;
                                return -1640531527 + measure.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MeasureAsString:
                            {
                                MeasureAsString measureAsString = (MeasureAsString)this;
                                // Seed 56: 3584 + 14 = 3598. Two fields, item2 then item1.
                                num = 56;
                                num = -1640531527 + measureAsString.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + measureAsString.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.MeasureHidden:
                            {
                                MeasureHidden measureHidden = (MeasureHidden)this;
                                // Seed 57: 3648 + 14 = 3662, so the result is -1640527865 plus
                                // hash(item).
                                num = 57;
                                return -1640531527 + measureHidden.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MeasureHiddenAsString:
                            {
                                MeasureHiddenAsString measureHiddenAsString = (MeasureHiddenAsString)this;
                                // Seed 58: 3712 + 14 = 3726. item2 is folded first, then item1.
                                num = 58;
                                num = -1640531527 + measureHiddenAsString.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + measureHiddenAsString.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.MemberDefinition:
                            {
                                MemberDefinition memberDefinition = (MemberDefinition)this;
                                // Seed 59: 3776 + 14 = 3790, giving -1640527737 plus hash(item).
                                num = 59;
                                return -1640531527 + memberDefinition.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MemberExpression:
                            {
                                MemberExpression memberExpression = (MemberExpression)this;
                                // Seed 60: 3840 + 15 = 3855, so the result is -1640527672 plus
                                // hash(item).
                                num = 60;
                                return -1640531527 + memberExpression.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MemberFunction:
                            {
                                MemberFunction memberFunction = (MemberFunction)this;
                                // Seed 61: 3904 + 15 = 3919. Two fields, item2 then item1.
                                num = 61;
                                num = -1640531527 + memberFunction.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + memberFunction.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.MemberFunction2:
                            {
                                MemberFunction2 memberFunction2 = (MemberFunction2)this;
                                // Seed 62: 3968 + 15 = 3983, giving -1640527544 plus hash(item).
                                num = 62;
                                return -1640531527 + memberFunction2.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MemberFunctionBrackets:
                            {
                                MemberFunctionBrackets memberFunctionBrackets = (MemberFunctionBrackets)this;
                                // Seed 63: 4032 + 15 = 4047. Three fields are folded from item3 to
                                // item1.
                                num = 63;
                                num = -1640531527 + memberFunctionBrackets.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + memberFunctionBrackets.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + memberFunctionBrackets.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.MemberFunctionBrackets2:
                            {
                                // The local's name leaves off the 2, but it holds a
                                // MemberFunctionBrackets2. Seed 64 gives 4096 + 16 = 4112, then
                                // item2 and item1 are folded.
                                MemberFunctionBrackets2 memberFunctionBrackets = (MemberFunctionBrackets2)this;
                                num = 64;
                                num = -1640531527 + memberFunctionBrackets.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + memberFunctionBrackets.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.MemberList:
                            {
                                MemberList memberList = (MemberList)this;
                                // Seed 65: 4160 + 16 = 4176, so the result is -1640527351 plus
                                // hash(item).
                                num = 65;
                                return -1640531527 + memberList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.MoveDimension:
                            {
                                MoveDimension moveDimension = (MoveDimension)this;
                                // Seed 66: 4224 + 16 = 4240. The bool item4 is folded first (1 or
                                // 0), then three comparer-hashed fields from item3 to item1.
                                num = 66;
                                num = -1640531527 + (moveDimension.item4 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + moveDimension.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + moveDimension.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + moveDimension.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.NonEmptyClause:
                            {
                                NonEmptyClause nonEmptyClause = (NonEmptyClause)this;
                                // Seed 67: 4288 + 16 = 4304, giving -1640527223 plus hash(item).
                                num = 67;
                                return -1640531527 + nonEmptyClause.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Null:
                            {
                                Null @null = (Null)this;
                                // Seed 68: 4352 + 17 = 4369. item is a Unit, which has a single
                                // value, so for a given comp this case always yields the same
                                // hash: -1640527158 plus the generic hash of that value.
                                num = 68;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, @null.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Number:
                            {
                                Number number = (Number)this;
                                // Seed 69: 4416 + 17 = 4433. The string item gives -1640527094
                                // plus its hash, or plus 0 when null.
                                num = 69;
                                int num2 = -1640531527;
                                string item = number.item;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.On:
                            {
                                On on = (On)this;
                                // Seed 70: 4480 + 17 = 4497. The comparer-hashed item2 comes
                                // first, then the string item1 in the returned expression.
                                num = 70;
                                num = -1640531527 + on.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = on.item1;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.OnProperties:
                            {
                                OnProperties onProperties = (OnProperties)this;
                                // Seed 71: 4544 + 17 = 4561. item3 and item2 use comp, and the
                                // string item1 closes the fold in the return.
                                num = 71;
                                num = -1640531527 + onProperties.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + onProperties.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = onProperties.item1;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.Operation:
                            {
                                Operation operation = (Operation)this;
                                // Seed 72: 4608 + 18 = 4626. Two comparer-hashed fields come
                                // before the string item1, whose null value adds 0.
                                num = 72;
                                num = -1640531527 + operation.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + operation.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = operation.item1;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.Parenthesis:
                            {
                                Parenthesis parenthesis = (Parenthesis)this;
                                // Seed 73: 4672 + 18 = 4690, so the result is -1640526837 plus
                                // hash(item).
                                num = 73;
                                return -1640531527 + parenthesis.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Property:
                            {
                                Property property = (Property)this;
                                // Seed 74: 4736 + 18 = 4754. item2 goes through comp, and the
                                // string item1 is added in the final returned step.
                                num = 74;
                                num = -1640531527 + property.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = property.item1;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.PropertyList:
                            {
                                PropertyList propertyList = (PropertyList)this;
                                // Seed 75: 4800 + 18 = 4818, giving -1640526709 plus hash(item).
                                num = 75;
                                return -1640531527 + propertyList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.QueryStmtList:
                            {
                                QueryStmtList queryStmtList = (QueryStmtList)this;
                                // Seed 76: 4864 + 19 = 4883, so the result is -1640526644 plus
                                // hash(item).
                                num = 76;
                                return -1640531527 + queryStmtList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.QuotedExpr:
                            {
                                QuotedExpr quotedExpr = (QuotedExpr)this;
                                // Seed 77: 4928 + 19 = 4947. item2 goes through comp first, then
                                // the string item1.
                                num = 77;
                                num = -1640531527 + quotedExpr.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num2 = -1640531527;
                                string item = quotedExpr.item1;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.RefreshCube:
                            {
                                RefreshCube refreshCube = (RefreshCube)this;
                                // Seed 78: 4992 + 19 = 5011, giving -1640526516 plus hash(item).
                                num = 78;
                                return -1640531527 + refreshCube.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.Scope:
                            {
                                Scope scope = (Scope)this;
                                // Seed 79: 5056 + 19 = 5075. Two fields, item2 then item1.
                                num = 79;
                                num = -1640531527 + scope.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + scope.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.SelectCellCalculation:
                            {
                                SelectCellCalculation selectCellCalculation = (SelectCellCalculation)this;
                                // Seed 80: 5120 + 20 = 5140, so the result is -1640526387 plus
                                // hash(item).
                                num = 80;
                                return -1640531527 + selectCellCalculation.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.SelectStatement:
                            {
                                SelectStatement selectStatement = (SelectStatement)this;
                                // Seed 81: 5184 + 20 = 5204. item2 is folded first, then item1.
                                num = 81;
                                num = -1640531527 + selectStatement.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + selectStatement.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.SelectStatementWith:
                            {
                                SelectStatementWith selectStatementWith = (SelectStatementWith)this;
                                // Seed 82: 5248 + 20 = 5268. Three fields are folded from item3 to
                                // item1.
                                num = 82;
                                num = -1640531527 + selectStatementWith.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + selectStatementWith.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + selectStatementWith.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.SessionCube:
                            {
                                SessionCube sessionCube = (SessionCube)this;
                                // Seed 83: 5312 + 20 = 5332. item3, item2 and item1 follow in that
                                // order.
                                num = 83;
                                num = -1640531527 + sessionCube.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + sessionCube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + sessionCube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.SessionCubeDimFromClause:
                            {
                                SessionCubeDimFromClause sessionCubeDimFromClause = (SessionCubeDimFromClause)this;
                                // Seed 84: 5376 + 21 = 5397. The bool item2 adds 1 or 0 first,
                                // then the comparer-hashed item1 is mixed in.
                                num = 84;
                                num = -1640531527 + (sessionCubeDimFromClause.item2 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + sessionCubeDimFromClause.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.SetList:
                            {
                                SetList setList = (SetList)this;
                                // Seed 85: 5440 + 21 = 5461, giving -1640526066 plus hash(item).
                                num = 85;
                                return -1640531527 + setList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.String:
                            {
                                // The local is called obj rather than string. Seed 86 gives 5504 +
                                // 21 = 5525, so the result is -1640526002 plus the string hash, or
                                // plus 0 for null.
                                String obj = (String)this;
                                num = 86;
                                int num2 = -1640531527;
                                string item = obj.item;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.StringConstant:
                            {
                                StringConstant stringConstant = (StringConstant)this;
                                // Seed 87: 5568 + 21 = 5589, giving -1640525938 plus the string
                                // hash. This is exactly 64 more than String for the same text.
                                num = 87;
                                int num2 = -1640531527;
                                string item = stringConstant.item;
                                int num3;
                                if (item != null)
                                {
                                    num3 = item.GetHashCode();
                                }
                                else
                                {
                                    num3 = 0;
                                }
                                return num2 + num3 + ((num << 6) + (num >> 2));
                            }
                        case Tags.StringExpression:
                            {
                                StringExpression stringExpression = (StringExpression)this;
                                // Seed 88: 5632 + 22 = 5654, so the result is -1640525873 plus the
                                // comparer hash of item.
                                num = 88;
                                return -1640531527 + stringExpression.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.UpdateClause:
                            {
                                UpdateClause updateClause = (UpdateClause)this;
                                // Seed 89: 5696 + 22 = 5718. Four fields are folded from item4 to
                                // item1.
                                num = 89;
                                num = -1640531527 + updateClause.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateClause.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateClause.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateClause.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.UpdateCube:
                            {
                                UpdateCube updateCube = (UpdateCube)this;
                                // Seed 90: 5760 + 22 = 5782. The bool item3 goes first, then item2
                                // and item1 through comp.
                                num = 90;
                                num = -1640531527 + (updateCube.item3 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCube.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCube.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.UpdateCubeClause:
                            {
                                UpdateCubeClause updateCubeClause = (UpdateCubeClause)this;
                                // Seed 91: 5824 + 22 = 5846. The bool item4 goes first, then three
                                // comparer-hashed fields down to item1.
                                num = 91;
                                num = -1640531527 + (updateCubeClause.item4 ? 1 : 0) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCubeClause.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCubeClause.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateCubeClause.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.UpdateMemberStatement:
                            {
                                UpdateMemberStatement updateMemberStatement = (UpdateMemberStatement)this;
                                // Seed 92: 5888 + 23 = 5911. item4 and item3 use comp; item2 and
                                // item1 are strings with the null-to-0 rule.
                                num = 92;
                                num = -1640531527 + updateMemberStatement.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + updateMemberStatement.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num4 = -1640531527;
                                string item = updateMemberStatement.item2;
                                int num5;
                                if (item != null)
                                {
                                    num5 = item.GetHashCode();
                                }
                                else
                                {
                                    num5 = 0;
                                }
                                num = num4 + num5 + ((num << 6) + (num >> 2));
                                int num7 = -1640531527;
                                // The running num already mixes item4, item3 and item2, so even a
                                // null item1 changes the result through this final step's shifts.
                                item = updateMemberStatement.item1;
                                int num8;
                                if (item != null)
                                {
                                    num8 = item.GetHashCode();
                                }
                                else
                                {
                                    num8 = 0;
                                }
                                num = num7 + num8 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.WhenStmt:
                            {
                                WhenStmt whenStmt = (WhenStmt)this;
                                // Seed 93: 5952 + 23 = 5975. Two fields, item2 then item1.
                                num = 93;
                                num = -1640531527 + whenStmt.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + whenStmt.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.WhenStmtList:
                            {
                                WhenStmtList whenStmtList = (WhenStmtList)this;
                                // Seed 94: 6016 + 23 = 6039, giving -1640525488 plus hash(item).
                                num = 94;
                                return -1640531527 + whenStmtList.item.GetHashCode(comp) + ((num << 6) + (num >> 2));
                            }
                        case Tags.WithCalculatedMember:
                            {
                                WithCalculatedMember withCalculatedMember = (WithCalculatedMember)this;
                                // Seed 95: 6080 + 23 = 6103. Three fields are folded from item3 to
                                // item1.
                                num = 95;
                                num = -1640531527 + withCalculatedMember.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withCalculatedMember.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withCalculatedMember.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.WithCellCalculation:
                            {
                                WithCellCalculation withCellCalculation = (WithCellCalculation)this;
                                // Seed 96: 6144 + 24 = 6168. Four fields are folded from item4 to
                                // item1.
                                num = 96;
                                num = -1640531527 + withCellCalculation.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withCellCalculation.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withCellCalculation.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withCellCalculation.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.WithMember:
                            {
                                WithMember withMember = (WithMember)this;
                                // Seed 97: 6208 + 24 = 6232. item3, item2 and item1 follow.
                                num = 97;
                                num = -1640531527 + withMember.item3.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withMember.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withMember.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.WithSet:
                            {
                                WithSet withSet = (WithSet)this;
                                // Seed 98: 6272 + 24 = 6296. Two fields, item2 then item1.
                                num = 98;
                                num = -1640531527 + withSet.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                num = -1640531527 + withSet.item1.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                return num;
                            }
                        // The cases from here through FunctionYtd each hold a single Unit item,
                        // hashed with F#'s generic hash and comp. Unit has one value, so for a
                        // given comp each of these cases always hashes to the same value, and its
                        // seed alone tells it apart from the others.
                        case Tags.FunctionAddCalculatedMembers:
                            {
                                FunctionAddCalculatedMembers functionAddCalculatedMembers = (FunctionAddCalculatedMembers)this;
                                // Seed 99: (99 << 6) + (99 >> 2) = 6336 + 24 = 6360, so the result
                                // is -1640525167 plus the Unit hash.
                                num = 99;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAddCalculatedMembers.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAggregate:
                            {
                                FunctionAggregate functionAggregate = (FunctionAggregate)this;
                                // Seed 100: 6400 + 25 = 6425, giving -1640525102 plus the Unit
                                // hash.
                                num = 100;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAggregate.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAllMembers:
                            {
                                FunctionAllMembers functionAllMembers = (FunctionAllMembers)this;
                                // Seed 101: 6464 + 25 = 6489, so the result is -1640525038 plus
                                // the Unit hash.
                                num = 101;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAllMembers.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAncestor:
                            {
                                FunctionAncestor functionAncestor = (FunctionAncestor)this;
                                // Seed 102: 6528 + 25 = 6553, giving -1640524974 plus the Unit
                                // hash.
                                num = 102;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAncestor.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAncestors:
                            {
                                FunctionAncestors functionAncestors = (FunctionAncestors)this;
                                // Seed 103: 6592 + 25 = 6617, so the result is -1640524910 plus
                                // the Unit hash.
                                num = 103;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAncestors.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAscendants:
                            {
                                FunctionAscendants functionAscendants = (FunctionAscendants)this;
                                // Seed 104: 6656 + 26 = 6682, giving -1640524845 plus the Unit
                                // hash.
                                num = 104;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAscendants.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAvg:
                            {
                                FunctionAvg functionAvg = (FunctionAvg)this;
                                // Seed 105: 6720 + 26 = 6746, so the result is -1640524781 plus
                                // the Unit hash.
                                num = 105;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAvg.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionAxis:
                            {
                                FunctionAxis functionAxis = (FunctionAxis)this;
                                // Seed 106: 6784 + 26 = 6810, giving -1640524717 plus the Unit
                                // hash.
                                num = 106;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionAxis.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionBottomCount:
                            {
                                FunctionBottomCount functionBottomCount = (FunctionBottomCount)this;
                                // Seed 107: 6848 + 26 = 6874, so the result is -1640524653 plus
                                // the Unit hash.
                                num = 107;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionBottomCount.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionBottomPercent:
                            {
                                FunctionBottomPercent functionBottomPercent = (FunctionBottomPercent)this;
                                // Seed 108: 6912 + 27 = 6939, giving -1640524588 plus the Unit
                                // hash.
                                num = 108;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionBottomPercent.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionBottomSum:
                            {
                                FunctionBottomSum functionBottomSum = (FunctionBottomSum)this;
                                // Seed 109: 6976 + 27 = 7003, so the result is -1640524524 plus
                                // the Unit hash.
                                num = 109;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionBottomSum.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCalculationCurrentPass:
                            {
                                FunctionCalculationCurrentPass functionCalculationCurrentPass = (FunctionCalculationCurrentPass)this;
                                // Seed 110: 7040 + 27 = 7067, giving -1640524460 plus the Unit
                                // hash.
                                num = 110;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCalculationCurrentPass.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCalculationPassValue:
                            {
                                FunctionCalculationPassValue functionCalculationPassValue = (FunctionCalculationPassValue)this;
                                // Seed 111: 7104 + 27 = 7131, so the result is -1640524396 plus
                                // the Unit hash.
                                num = 111;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCalculationPassValue.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCaption:
                            {
                                FunctionCaption functionCaption = (FunctionCaption)this;
                                // Seed 112: 7168 + 28 = 7196, giving -1640524331 plus the Unit
                                // hash.
                                num = 112;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCaption.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionChildren:
                            {
                                FunctionChildren functionChildren = (FunctionChildren)this;
                                // Seed 113: 7232 + 28 = 7260, so the result is -1640524267 plus
                                // the Unit hash.
                                num = 113;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionChildren.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionClosingPeriod:
                            {
                                FunctionClosingPeriod functionClosingPeriod = (FunctionClosingPeriod)this;
                                // Seed 114: 7296 + 28 = 7324, giving -1640524203 plus the Unit
                                // hash.
                                num = 114;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionClosingPeriod.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCoalesceEmpty:
                            {
                                FunctionCoalesceEmpty functionCoalesceEmpty = (FunctionCoalesceEmpty)this;
                                // Seed 115: 7360 + 28 = 7388, so the result is -1640524139 plus
                                // the Unit hash.
                                num = 115;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCoalesceEmpty.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCorrelation:
                            {
                                FunctionCorrelation functionCorrelation = (FunctionCorrelation)this;
                                // Seed 116: 7424 + 29 = 7453, giving -1640524074 plus the Unit
                                // hash.
                                num = 116;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCorrelation.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCount:
                            {
                                FunctionCount functionCount = (FunctionCount)this;
                                // Seed 117: 7488 + 29 = 7517, so the result is -1640524010 plus
                                // the Unit hash.
                                num = 117;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCount.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCousin:
                            {
                                FunctionCousin functionCousin = (FunctionCousin)this;
                                // Seed 118: 7552 + 29 = 7581, giving -1640523946 plus the Unit
                                // hash.
                                num = 118;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCousin.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCovariance:
                            {
                                FunctionCovariance functionCovariance = (FunctionCovariance)this;
                                // Seed 119: 7616 + 29 = 7645, so the result is -1640523882 plus
                                // the Unit hash.
                                num = 119;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCovariance.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCovarianceN:
                            {
                                FunctionCovarianceN functionCovarianceN = (FunctionCovarianceN)this;
                                // Seed 120: 7680 + 30 = 7710, giving -1640523817 plus the Unit
                                // hash.
                                num = 120;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCovarianceN.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCrossjoin:
                            {
                                FunctionCrossjoin functionCrossjoin = (FunctionCrossjoin)this;
                                // Seed 121: 7744 + 30 = 7774, so the result is -1640523753 plus
                                // the Unit hash.
                                num = 121;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCrossjoin.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCurrent:
                            {
                                FunctionCurrent functionCurrent = (FunctionCurrent)this;
                                // Seed 122: 7808 + 30 = 7838, giving -1640523689 plus the Unit
                                // hash.
                                num = 122;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCurrent.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCurrentMember:
                            {
                                FunctionCurrentMember functionCurrentMember = (FunctionCurrentMember)this;
                                // Seed 123: 7872 + 30 = 7902, so the result is -1640523625 plus
                                // the Unit hash.
                                num = 123;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCurrentMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCurrentOrdinal:
                            {
                                FunctionCurrentOrdinal functionCurrentOrdinal = (FunctionCurrentOrdinal)this;
                                // Seed 124: 7936 + 31 = 7967, giving -1640523560 plus the Unit
                                // hash.
                                num = 124;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCurrentOrdinal.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCustomData:
                            {
                                FunctionCustomData functionCustomData = (FunctionCustomData)this;
                                // Seed 125: 8000 + 31 = 8031, so the result is -1640523496 plus
                                // the Unit hash.
                                num = 125;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCustomData.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCustomRollup:
                            {
                                FunctionCustomRollup functionCustomRollup = (FunctionCustomRollup)this;
                                // Seed 126: 8064 + 31 = 8095, giving -1640523432 plus the Unit
                                // hash.
                                num = 126;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCustomRollup.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionCustomRollupProperties:
                            {
                                FunctionCustomRollupProperties functionCustomRollupProperties = (FunctionCustomRollupProperties)this;
                                // Seed 127: 8128 + 31 = 8159, so the result is -1640523368 plus
                                // the Unit hash.
                                num = 127;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionCustomRollupProperties.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDataMember:
                            {
                                FunctionDataMember functionDataMember = (FunctionDataMember)this;
                                // Seed 128: 8192 + 32 = 8224, giving -1640523303 plus the Unit
                                // hash.
                                num = 128;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDataMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDefaultMember:
                            {
                                FunctionDefaultMember functionDefaultMember = (FunctionDefaultMember)this;
                                // Seed 129: 8256 + 32 = 8288, so the result is -1640523239 plus
                                // the Unit hash.
                                num = 129;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDefaultMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDescendants:
                            {
                                FunctionDescendants functionDescendants = (FunctionDescendants)this;
                                // Seed 130: 8320 + 32 = 8352, giving -1640523175 plus the Unit
                                // hash.
                                num = 130;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDescendants.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDimension:
                            {
                                FunctionDimension functionDimension = (FunctionDimension)this;
                                // Seed 131: 8384 + 32 = 8416, so the result is -1640523111 plus
                                // the Unit hash.
                                num = 131;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDimension.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDimensions:
                            {
                                FunctionDimensions functionDimensions = (FunctionDimensions)this;
                                // Seed 132: 8448 + 33 = 8481, giving -1640523046 plus the Unit
                                // hash.
                                num = 132;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDimensions.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDistinct:
                            {
                                FunctionDistinct functionDistinct = (FunctionDistinct)this;
                                // Seed 133: 8512 + 33 = 8545, so the result is -1640522982 plus
                                // the Unit hash.
                                num = 133;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDistinct.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDistinctCount:
                            {
                                FunctionDistinctCount functionDistinctCount = (FunctionDistinctCount)this;
                                // Seed 134: 8576 + 33 = 8609, giving -1640522918 plus the Unit
                                // hash.
                                num = 134;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDistinctCount.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownLevel:
                            {
                                FunctionDrilldownLevel functionDrilldownLevel = (FunctionDrilldownLevel)this;
                                // Seed 135: 8640 + 33 = 8673, so the result is -1640522854 plus
                                // the Unit hash.
                                num = 135;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownLevel.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownLevelBottom:
                            {
                                FunctionDrilldownLevelBottom functionDrilldownLevelBottom = (FunctionDrilldownLevelBottom)this;
                                // Seed 136: 8704 + 34 = 8738, giving -1640522789 plus the Unit
                                // hash.
                                num = 136;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownLevelBottom.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownLevelTop:
                            {
                                FunctionDrilldownLevelTop functionDrilldownLevelTop = (FunctionDrilldownLevelTop)this;
                                // Seed 137: 8768 + 34 = 8802, so the result is -1640522725 plus
                                // the Unit hash.
                                num = 137;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownLevelTop.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownMember:
                            {
                                FunctionDrilldownMember functionDrilldownMember = (FunctionDrilldownMember)this;
                                // Seed 138: 8832 + 34 = 8866, giving -1640522661 plus the Unit
                                // hash.
                                num = 138;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownMemberBottom:
                            {
                                FunctionDrilldownMemberBottom functionDrilldownMemberBottom = (FunctionDrilldownMemberBottom)this;
                                // Seed 139: 8896 + 34 = 8930, so the result is -1640522597 plus
                                // the Unit hash.
                                num = 139;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownMemberBottom.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrilldownMemberTop:
                            {
                                FunctionDrilldownMemberTop functionDrilldownMemberTop = (FunctionDrilldownMemberTop)this;
                                // Seed 140: 8960 + 35 = 8995, giving -1640522532 plus the Unit
                                // hash.
                                num = 140;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrilldownMemberTop.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrillupLevel:
                            {
                                FunctionDrillupLevel functionDrillupLevel = (FunctionDrillupLevel)this;
                                // Seed 141: 9024 + 35 = 9059, so the result is -1640522468 plus
                                // the Unit hash.
                                num = 141;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrillupLevel.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionDrillupMember:
                            {
                                FunctionDrillupMember functionDrillupMember = (FunctionDrillupMember)this;
                                // Seed 142: 9088 + 35 = 9123, giving -1640522404 plus the Unit
                                // hash.
                                num = 142;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionDrillupMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionError:
                            {
                                FunctionError functionError = (FunctionError)this;
                                // Seed 143: 9152 + 35 = 9187, so the result is -1640522340 plus
                                // the Unit hash.
                                num = 143;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionError.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionExcept:
                            {
                                FunctionExcept functionExcept = (FunctionExcept)this;
                                // Seed 144: 9216 + 36 = 9252, giving -1640522275 plus the Unit
                                // hash.
                                num = 144;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionExcept.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionExisting:
                            {
                                FunctionExisting functionExisting = (FunctionExisting)this;
                                // Seed 145: 9280 + 36 = 9316, so the result is -1640522211 plus
                                // the Unit hash.
                                num = 145;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionExisting.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionExists:
                            {
                                FunctionExists functionExists = (FunctionExists)this;
                                // Seed 146: 9344 + 36 = 9380, giving -1640522147 plus the Unit
                                // hash.
                                num = 146;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionExists.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionExtract:
                            {
                                FunctionExtract functionExtract = (FunctionExtract)this;
                                // Seed 147: 9408 + 36 = 9444, so the result is -1640522083 plus
                                // the Unit hash.
                                num = 147;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionExtract.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionFilter:
                            {
                                FunctionFilter functionFilter = (FunctionFilter)this;
                                // Seed 148: 9472 + 37 = 9509, giving -1640522018 plus the Unit
                                // hash.
                                num = 148;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionFilter.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionFirstChild:
                            {
                                FunctionFirstChild functionFirstChild = (FunctionFirstChild)this;
                                // Seed 149: 9536 + 37 = 9573, so the result is -1640521954 plus
                                // the Unit hash.
                                num = 149;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionFirstChild.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionFirstSibling:
                            {
                                FunctionFirstSibling functionFirstSibling = (FunctionFirstSibling)this;
                                // Seed 150: 9600 + 37 = 9637, giving -1640521890 plus the Unit
                                // hash.
                                num = 150;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionFirstSibling.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionGenerate:
                            {
                                FunctionGenerate functionGenerate = (FunctionGenerate)this;
                                // Seed 151: 9664 + 37 = 9701, so the result is -1640521826 plus
                                // the Unit hash.
                                num = 151;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionGenerate.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionHead:
                            {
                                FunctionHead functionHead = (FunctionHead)this;
                                // Seed 152: 9728 + 38 = 9766, giving -1640521761 plus the Unit
                                // hash.
                                num = 152;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionHead.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionHierarchize:
                            {
                                FunctionHierarchize functionHierarchize = (FunctionHierarchize)this;
                                // Seed 153: 9792 + 38 = 9830, so the result is -1640521697 plus
                                // the Unit hash.
                                num = 153;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionHierarchize.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionHierarchy:
                            {
                                FunctionHierarchy functionHierarchy = (FunctionHierarchy)this;
                                // Seed 154: 9856 + 38 = 9894, giving -1640521633 plus the Unit
                                // hash.
                                num = 154;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionHierarchy.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIIf:
                            {
                                FunctionIIf functionIIf = (FunctionIIf)this;
                                // Seed 155: 9920 + 38 = 9958, so the result is -1640521569 plus
                                // the Unit hash.
                                num = 155;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIIf.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIntersect:
                            {
                                FunctionIntersect functionIntersect = (FunctionIntersect)this;
                                // Seed 156: 9984 + 39 = 10023, giving -1640521504 plus the Unit
                                // hash.
                                num = 156;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIntersect.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIsAncestor:
                            {
                                FunctionIsAncestor functionIsAncestor = (FunctionIsAncestor)this;
                                // Seed 157: 10048 + 39 = 10087, so the result is -1640521440 plus
                                // the Unit hash.
                                num = 157;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIsAncestor.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIsEmpty:
                            {
                                FunctionIsEmpty functionIsEmpty = (FunctionIsEmpty)this;
                                // Seed 158: 10112 + 39 = 10151, giving -1640521376 plus the Unit
                                // hash.
                                num = 158;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIsEmpty.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIsGeneration:
                            {
                                FunctionIsGeneration functionIsGeneration = (FunctionIsGeneration)this;
                                // Seed 159: 10176 + 39 = 10215, so the result is -1640521312 plus
                                // the Unit hash.
                                num = 159;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIsGeneration.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIsLeaf:
                            {
                                FunctionIsLeaf functionIsLeaf = (FunctionIsLeaf)this;
                                // Seed 160: 10240 + 40 = 10280, giving -1640521247 plus the Unit
                                // hash.
                                num = 160;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIsLeaf.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionIsSibling:
                            {
                                FunctionIsSibling functionIsSibling = (FunctionIsSibling)this;
                                // Seed 161: 10304 + 40 = 10344, so the result is -1640521183 plus
                                // the Unit hash.
                                num = 161;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionIsSibling.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionItem:
                            {
                                FunctionItem functionItem = (FunctionItem)this;
                                // Seed 162: 10368 + 40 = 10408, giving -1640521119 plus the Unit
                                // hash.
                                num = 162;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionItem.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKey:
                            {
                                FunctionKey functionKey = (FunctionKey)this;
                                // Seed 163: 10432 + 40 = 10472, so the result is -1640521055 plus
                                // the Unit hash.
                                num = 163;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKey.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPIGoal:
                            {
                                FunctionKPIGoal functionKPIGoal = (FunctionKPIGoal)this;
                                // Seed 164: 10496 + 41 = 10537, giving -1640520990 plus the Unit
                                // hash.
                                num = 164;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPIGoal.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPIStatus:
                            {
                                FunctionKPIStatus functionKPIStatus = (FunctionKPIStatus)this;
                                // Seed 165: 10560 + 41 = 10601, so the result is -1640520926 plus
                                // the Unit hash.
                                num = 165;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPIStatus.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPITrend:
                            {
                                FunctionKPITrend functionKPITrend = (FunctionKPITrend)this;
                                // Seed 166: 10624 + 41 = 10665, giving -1640520862 plus the Unit
                                // hash.
                                num = 166;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPITrend.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPIWeight:
                            {
                                FunctionKPIWeight functionKPIWeight = (FunctionKPIWeight)this;
                                // Seed 167: 10688 + 41 = 10729, so the result is -1640520798 plus
                                // the Unit hash.
                                num = 167;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPIWeight.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPICurrentTimeMember:
                            {
                                FunctionKPICurrentTimeMember functionKPICurrentTimeMember = (FunctionKPICurrentTimeMember)this;
                                // Seed 168: 10752 + 42 = 10794, giving -1640520733 plus the Unit
                                // hash.
                                num = 168;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPICurrentTimeMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionKPIValue:
                            {
                                FunctionKPIValue functionKPIValue = (FunctionKPIValue)this;
                                // Seed 169: 10816 + 42 = 10858, so the result is -1640520669 plus
                                // the Unit hash.
                                num = 169;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionKPIValue.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLag:
                            {
                                FunctionLag functionLag = (FunctionLag)this;
                                // Seed 170: 10880 + 42 = 10922, giving -1640520605 plus the Unit
                                // hash.
                                num = 170;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLag.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLevels:
                            {
                                FunctionLevels functionLevels = (FunctionLevels)this;
                                // Seed 171: 10944 + 42 = 10986, so the result is -1640520541 plus
                                // the Unit hash.
                                num = 171;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLevels.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLastChild:
                            {
                                FunctionLastChild functionLastChild = (FunctionLastChild)this;
                                // Seed 172: 11008 + 43 = 11051, giving -1640520476 plus the Unit
                                // hash.
                                num = 172;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLastChild.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLastPeriods:
                            {
                                FunctionLastPeriods functionLastPeriods = (FunctionLastPeriods)this;
                                // Seed 173: 11072 + 43 = 11115, so the result is -1640520412 plus
                                // the Unit hash.
                                num = 173;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLastPeriods.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLastSibling:
                            {
                                FunctionLastSibling functionLastSibling = (FunctionLastSibling)this;
                                // Seed 174: 11136 + 43 = 11179, giving -1640520348 plus the Unit
                                // hash.
                                num = 174;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLastSibling.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLead:
                            {
                                FunctionLead functionLead = (FunctionLead)this;
                                // Seed 175: 11200 + 43 = 11243, so the result is -1640520284 plus
                                // the Unit hash.
                                num = 175;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLead.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLeaves:
                            {
                                FunctionLeaves functionLeaves = (FunctionLeaves)this;
                                // Seed 176: 11264 + 44 = 11308, giving -1640520219 plus the Unit
                                // hash.
                                num = 176;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLeaves.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLevel:
                            {
                                FunctionLevel functionLevel = (FunctionLevel)this;
                                // Seed 177: 11328 + 44 = 11372, so the result is -1640520155 plus
                                // the Unit hash.
                                num = 177;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLevel.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinkMember:
                            {
                                FunctionLinkMember functionLinkMember = (FunctionLinkMember)this;
                                // Seed 178: 11392 + 44 = 11436, giving -1640520091 plus the Unit
                                // hash.
                                num = 178;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinkMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinRegIntercept:
                            {
                                FunctionLinRegIntercept functionLinRegIntercept = (FunctionLinRegIntercept)this;
                                // Seed 179: 11456 + 44 = 11500, so the result is -1640520027 plus
                                // the Unit hash.
                                num = 179;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinRegIntercept.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinRegPoint:
                            {
                                FunctionLinRegPoint functionLinRegPoint = (FunctionLinRegPoint)this;
                                // Seed 180: 11520 + 45 = 11565, giving -1640519962 plus the Unit
                                // hash.
                                num = 180;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinRegPoint.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinRegR2:
                            {
                                FunctionLinRegR2 functionLinRegR = (FunctionLinRegR2)this;
                                // The local drops the trailing 2 of FunctionLinRegR2. Seed 181:
                                // 11584 + 45 = 11629, so the result is -1640519898 plus the Unit
                                // hash.
                                num = 181;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinRegR.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinRegSlope:
                            {
                                FunctionLinRegSlope functionLinRegSlope = (FunctionLinRegSlope)this;
                                // Seed 182: 11648 + 45 = 11693, giving -1640519834 plus the Unit
                                // hash.
                                num = 182;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinRegSlope.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLinRegVariance:
                            {
                                FunctionLinRegVariance functionLinRegVariance = (FunctionLinRegVariance)this;
                                // Seed 183: 11712 + 45 = 11757, so the result is -1640519770 plus
                                // the Unit hash.
                                num = 183;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLinRegVariance.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionLookupCube:
                            {
                                FunctionLookupCube functionLookupCube = (FunctionLookupCube)this;
                                // Seed 184: 11776 + 46 = 11822, giving -1640519705 plus the Unit
                                // hash.
                                num = 184;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionLookupCube.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMax:
                            {
                                FunctionMax functionMax = (FunctionMax)this;
                                // Seed 185: 11840 + 46 = 11886, so the result is -1640519641 plus
                                // the Unit hash.
                                num = 185;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMax.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMeasureGroupMeasures:
                            {
                                FunctionMeasureGroupMeasures functionMeasureGroupMeasures = (FunctionMeasureGroupMeasures)this;
                                // Seed 186: 11904 + 46 = 11950, giving -1640519577 plus the Unit
                                // hash.
                                num = 186;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMeasureGroupMeasures.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMedian:
                            {
                                FunctionMedian functionMedian = (FunctionMedian)this;
                                // Seed 187: 11968 + 46 = 12014, so the result is -1640519513 plus
                                // the Unit hash.
                                num = 187;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMedian.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMembers:
                            {
                                FunctionMembers functionMembers = (FunctionMembers)this;
                                // Seed 188: 12032 + 47 = 12079, giving -1640519448 plus the Unit
                                // hash.
                                num = 188;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMembers.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMemberToStr:
                            {
                                FunctionMemberToStr functionMemberToStr = (FunctionMemberToStr)this;
                                // Seed 189: 12096 + 47 = 12143, so the result is -1640519384 plus
                                // the Unit hash.
                                num = 189;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMemberToStr.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMemberTranslation:
                            {
                                FunctionMemberTranslation functionMemberTranslation = (FunctionMemberTranslation)this;
                                // Seed 190: 12160 + 47 = 12207, giving -1640519320 plus the Unit
                                // hash.
                                num = 190;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMemberTranslation.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMemberValue:
                            {
                                FunctionMemberValue functionMemberValue = (FunctionMemberValue)this;
                                // Seed 191: 12224 + 47 = 12271, so the result is -1640519256 plus
                                // the Unit hash.
                                num = 191;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMemberValue.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMin:
                            {
                                FunctionMin functionMin = (FunctionMin)this;
                                // Seed 192: 12288 + 48 = 12336, giving -1640519191 plus the Unit
                                // hash.
                                num = 192;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMin.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionMtd:
                            {
                                FunctionMtd functionMtd = (FunctionMtd)this;
                                // Seed 193: 12352 + 48 = 12400, so the result is -1640519127 plus
                                // the Unit hash.
                                num = 193;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionMtd.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionName:
                            {
                                FunctionName functionName = (FunctionName)this;
                                // Seed 194: 12416 + 48 = 12464, giving -1640519063 plus the Unit
                                // hash.
                                num = 194;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionName.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionNameToSet:
                            {
                                FunctionNameToSet functionNameToSet = (FunctionNameToSet)this;
                                // Seed 195: 12480 + 48 = 12528, so the result is -1640518999 plus
                                // the Unit hash.
                                num = 195;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionNameToSet.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionNextMember:
                            {
                                FunctionNextMember functionNextMember = (FunctionNextMember)this;
                                // Seed 196: 12544 + 49 = 12593, giving -1640518934 plus the Unit
                                // hash.
                                num = 196;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionNextMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionNonEmpty:
                            {
                                FunctionNonEmpty functionNonEmpty = (FunctionNonEmpty)this;
                                // Seed 197: 12608 + 49 = 12657, so the result is -1640518870 plus
                                // the Unit hash.
                                num = 197;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionNonEmpty.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionNonEmptyCrossjoin:
                            {
                                FunctionNonEmptyCrossjoin functionNonEmptyCrossjoin = (FunctionNonEmptyCrossjoin)this;
                                // Seed 198: 12672 + 49 = 12721, giving -1640518806 plus the Unit
                                // hash.
                                num = 198;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionNonEmptyCrossjoin.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionOpeningPeriod:
                            {
                                FunctionOpeningPeriod functionOpeningPeriod = (FunctionOpeningPeriod)this;
                                // Seed 199: 12736 + 49 = 12785, so the result is -1640518742 plus
                                // the Unit hash.
                                num = 199;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionOpeningPeriod.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionOrder:
                            {
                                FunctionOrder functionOrder = (FunctionOrder)this;
                                // Seed 200: 12800 + 50 = 12850, giving -1640518677 plus the Unit
                                // hash.
                                num = 200;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionOrder.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionOrdinal:
                            {
                                FunctionOrdinal functionOrdinal = (FunctionOrdinal)this;
                                // Seed 201: 12864 + 50 = 12914, so the result is -1640518613 plus
                                // the Unit hash.
                                num = 201;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionOrdinal.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionParallelPeriod:
                            {
                                FunctionParallelPeriod functionParallelPeriod = (FunctionParallelPeriod)this;
                                // Seed 202: 12928 + 50 = 12978, giving -1640518549 plus the Unit
                                // hash.
                                num = 202;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionParallelPeriod.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionParent:
                            {
                                FunctionParent functionParent = (FunctionParent)this;
                                // Seed 203: 12992 + 50 = 13042, so the result is -1640518485 plus
                                // the Unit hash.
                                num = 203;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionParent.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionPeriodsToDate:
                            {
                                FunctionPeriodsToDate functionPeriodsToDate = (FunctionPeriodsToDate)this;
                                // Seed 204: 13056 + 51 = 13107, giving -1640518420 plus the Unit
                                // hash.
                                num = 204;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionPeriodsToDate.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionPredict:
                            {
                                FunctionPredict functionPredict = (FunctionPredict)this;
                                // Seed 205: 13120 + 51 = 13171, so the result is -1640518356 plus
                                // the Unit hash.
                                num = 205;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionPredict.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionPrevMember:
                            {
                                FunctionPrevMember functionPrevMember = (FunctionPrevMember)this;
                                // Seed 206: 13184 + 51 = 13235, giving -1640518292 plus the Unit
                                // hash.
                                num = 206;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionPrevMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionProperty:
                            {
                                FunctionProperty functionProperty = (FunctionProperty)this;
                                // Seed 207: 13248 + 51 = 13299, so the result is -1640518228 plus
                                // the Unit hash.
                                num = 207;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionProperty.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionProperties:
                            {
                                FunctionProperties functionProperties = (FunctionProperties)this;
                                // Seed 208: 13312 + 52 = 13364, giving -1640518163 plus the Unit
                                // hash.
                                num = 208;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionProperties.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionQtd:
                            {
                                FunctionQtd functionQtd = (FunctionQtd)this;
                                // Seed 209: 13376 + 52 = 13428, so the result is -1640518099 plus
                                // the Unit hash.
                                num = 209;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionQtd.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionRank:
                            {
                                FunctionRank functionRank = (FunctionRank)this;
                                // Seed 210: 13440 + 52 = 13492, giving -1640518035 plus the Unit
                                // hash.
                                num = 210;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionRank.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionRollupChildren:
                            {
                                FunctionRollupChildren functionRollupChildren = (FunctionRollupChildren)this;
                                // Seed 211: 13504 + 52 = 13556, so the result is -1640517971 plus
                                // the Unit hash.
                                num = 211;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionRollupChildren.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionRoot:
                            {
                                FunctionRoot functionRoot = (FunctionRoot)this;
                                // Seed 212: 13568 + 53 = 13621, giving -1640517906 plus the Unit
                                // hash.
                                num = 212;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionRoot.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionSetToArray:
                            {
                                FunctionSetToArray functionSetToArray = (FunctionSetToArray)this;
                                // Seed 213: 13632 + 53 = 13685, so the result is -1640517842 plus
                                // the Unit hash.
                                num = 213;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionSetToArray.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionSetToStr:
                            {
                                FunctionSetToStr functionSetToStr = (FunctionSetToStr)this;
                                // Seed 214: 13696 + 53 = 13749, giving -1640517778 plus the Unit
                                // hash.
                                num = 214;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionSetToStr.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionSiblings:
                            {
                                FunctionSiblings functionSiblings = (FunctionSiblings)this;
                                // Seed 215: 13760 + 53 = 13813, so the result is -1640517714 plus
                                // the Unit hash.
                                num = 215;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionSiblings.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStddev:
                            {
                                FunctionStddev functionStddev = (FunctionStddev)this;
                                // Seed 216: 13824 + 54 = 13878, giving -1640517649 plus the Unit
                                // hash.
                                num = 216;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStddev.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStddevP:
                            {
                                FunctionStddevP functionStddevP = (FunctionStddevP)this;
                                // Seed 217: 13888 + 54 = 13942, so the result is -1640517585 plus
                                // the Unit hash.
                                num = 217;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStddevP.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStdev:
                            {
                                FunctionStdev functionStdev = (FunctionStdev)this;
                                // Seed 218: 13952 + 54 = 14006, giving -1640517521 plus the Unit
                                // hash.
                                num = 218;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStdev.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStdevP:
                            {
                                FunctionStdevP functionStdevP = (FunctionStdevP)this;
                                // Seed 219: 14016 + 54 = 14070, so the result is -1640517457 plus
                                // the Unit hash.
                                num = 219;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStdevP.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStripCalculatedMembers:
                            {
                                FunctionStripCalculatedMembers functionStripCalculatedMembers = (FunctionStripCalculatedMembers)this;
                                // Seed 220: 14080 + 55 = 14135, giving -1640517392 plus the Unit
                                // hash.
                                num = 220;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStripCalculatedMembers.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStrToMember:
                            {
                                FunctionStrToMember functionStrToMember = (FunctionStrToMember)this;
                                // Seed 221: 14144 + 55 = 14199, so the result is -1640517328 plus
                                // the Unit hash.
                                num = 221;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStrToMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStrToSet:
                            {
                                FunctionStrToSet functionStrToSet = (FunctionStrToSet)this;
                                // Seed 222: 14208 + 55 = 14263, giving -1640517264 plus the Unit
                                // hash.
                                num = 222;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStrToSet.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStrToTuple:
                            {
                                FunctionStrToTuple functionStrToTuple = (FunctionStrToTuple)this;
                                // Seed 223: 14272 + 55 = 14327, so the result is -1640517200 plus
                                // the Unit hash.
                                num = 223;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStrToTuple.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionStrToValue:
                            {
                                FunctionStrToValue functionStrToValue = (FunctionStrToValue)this;
                                // Seed 224: 14336 + 56 = 14392, giving -1640517135 plus the Unit
                                // hash.
                                num = 224;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionStrToValue.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionSubset:
                            {
                                FunctionSubset functionSubset = (FunctionSubset)this;
                                // Seed 225: 14400 + 56 = 14456, so the result is -1640517071 plus
                                // the Unit hash.
                                num = 225;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionSubset.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionSum:
                            {
                                FunctionSum functionSum = (FunctionSum)this;
                                // Seed 226: 14464 + 56 = 14520, giving -1640517007 plus the Unit
                                // hash.
                                num = 226;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionSum.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTail:
                            {
                                FunctionTail functionTail = (FunctionTail)this;
                                // Seed 227: 14528 + 56 = 14584, so the result is -1640516943 plus
                                // the Unit hash.
                                num = 227;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTail.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionThis:
                            {
                                FunctionThis functionThis = (FunctionThis)this;
                                // Seed 228: 14592 + 57 = 14649, giving -1640516878 plus the Unit
                                // hash.
                                num = 228;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionThis.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionToggleDrillState:
                            {
                                FunctionToggleDrillState functionToggleDrillState = (FunctionToggleDrillState)this;
                                // Seed 229: 14656 + 57 = 14713, so the result is -1640516814 plus
                                // the Unit hash.
                                num = 229;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionToggleDrillState.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTopCount:
                            {
                                FunctionTopCount functionTopCount = (FunctionTopCount)this;
                                // Seed 230: 14720 + 57 = 14777, giving -1640516750 plus the Unit
                                // hash.
                                num = 230;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTopCount.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTopPercent:
                            {
                                FunctionTopPercent functionTopPercent = (FunctionTopPercent)this;
                                // Seed 231: 14784 + 57 = 14841, so the result is -1640516686 plus
                                // the Unit hash.
                                num = 231;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTopPercent.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTopSum:
                            {
                                FunctionTopSum functionTopSum = (FunctionTopSum)this;
                                // Seed 232: 14848 + 58 = 14906, giving -1640516621 plus the Unit
                                // hash.
                                num = 232;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTopSum.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTranslation:
                            {
                                FunctionTranslation functionTranslation = (FunctionTranslation)this;
                                // Seed 233: 14912 + 58 = 14970, so the result is -1640516557 plus
                                // the Unit hash.
                                num = 233;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTranslation.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionTupleToStr:
                            {
                                FunctionTupleToStr functionTupleToStr = (FunctionTupleToStr)this;
                                // Seed 234: 14976 + 58 = 15034, giving -1640516493 plus the Unit
                                // hash.
                                num = 234;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionTupleToStr.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUnaryOperator:
                            {
                                FunctionUnaryOperator functionUnaryOperator = (FunctionUnaryOperator)this;
                                // Seed 235: 15040 + 58 = 15098, so the result is -1640516429 plus
                                // the Unit hash.
                                num = 235;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUnaryOperator.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUnion:
                            {
                                FunctionUnion functionUnion = (FunctionUnion)this;
                                // Seed 236: 15104 + 59 = 15163, giving -1640516364 plus the Unit
                                // hash.
                                num = 236;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUnion.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUniqueName:
                            {
                                FunctionUniqueName functionUniqueName = (FunctionUniqueName)this;
                                // Seed 237: 15168 + 59 = 15227, so the result is -1640516300 plus
                                // the Unit hash.
                                num = 237;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUniqueName.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUnknownMember:
                            {
                                FunctionUnknownMember functionUnknownMember = (FunctionUnknownMember)this;
                                // Seed 238: 15232 + 59 = 15291, giving -1640516236 plus the Unit
                                // hash.
                                num = 238;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUnknownMember.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUnorder:
                            {
                                FunctionUnorder functionUnorder = (FunctionUnorder)this;
                                // Seed 239: 15296 + 59 = 15355, so the result is -1640516172 plus
                                // the Unit hash.
                                num = 239;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUnorder.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionUserName:
                            {
                                FunctionUserName functionUserName = (FunctionUserName)this;
                                // Seed 240: 15360 + 60 = 15420, giving -1640516107 plus the Unit
                                // hash.
                                num = 240;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionUserName.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionValidMeasure:
                            {
                                FunctionValidMeasure functionValidMeasure = (FunctionValidMeasure)this;
                                // Seed 241: 15424 + 60 = 15484, so the result is -1640516043 plus
                                // the Unit hash.
                                num = 241;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionValidMeasure.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionValue:
                            {
                                FunctionValue functionValue = (FunctionValue)this;
                                // Seed 242: 15488 + 60 = 15548, giving -1640515979 plus the Unit
                                // hash.
                                num = 242;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionValue.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionVar:
                            {
                                FunctionVar functionVar = (FunctionVar)this;
                                // Seed 243: 15552 + 60 = 15612, so the result is -1640515915 plus
                                // the Unit hash.
                                num = 243;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionVar.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionVariance:
                            {
                                FunctionVariance functionVariance = (FunctionVariance)this;
                                // Seed 244: 15616 + 61 = 15677, giving -1640515850 plus the Unit
                                // hash.
                                num = 244;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionVariance.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionVarianceP:
                            {
                                FunctionVarianceP functionVarianceP = (FunctionVarianceP)this;
                                // Seed 245: 15680 + 61 = 15741, so the result is -1640515786 plus
                                // the Unit hash.
                                num = 245;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionVarianceP.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionVarP:
                            {
                                FunctionVarP functionVarP = (FunctionVarP)this;
                                // Seed 246: 15744 + 61 = 15805, giving -1640515722 plus the Unit
                                // hash.
                                num = 246;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionVarP.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionVisualTotals:
                            {
                                FunctionVisualTotals functionVisualTotals = (FunctionVisualTotals)this;
                                // Seed 247: 15808 + 61 = 15869, so the result is -1640515658 plus
                                // the Unit hash.
                                num = 247;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionVisualTotals.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionWtd:
                            {
                                FunctionWtd functionWtd = (FunctionWtd)this;
                                // Seed 248: 15872 + 62 = 15934, giving -1640515593 plus the Unit
                                // hash.
                                num = 248;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionWtd.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.FunctionYtd:
                            {
                                FunctionYtd functionYtd = (FunctionYtd)this;
                                // Seed 249 ends the run of Unit cases: 15936 + 62 = 15998, so the
                                // result is -1640515529 plus the Unit hash.
                                num = 249;
                                return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Unit>(comp, functionYtd.item) + ((num << 6) + (num >> 2));
                            }
                        case Tags.VbaFunction:
                            {
                                VbaFunction vbaFunction = (VbaFunction)this;
                                // Seed 250: 16000 + 62 = 16062 is added with the comparer hash of
                                // item4. Three string fields follow, from item3 down to item1.
                                num = 250;
                                num = -1640531527 + vbaFunction.item4.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                // item3 is the first of three strings hashed with
                                // string.GetHashCode() and null mapped to 0. Each has its own pair
                                // of temporaries (num3/num4, num6/num7, num9/num10), but all three
                                // steps use the same formula.
                                int num3 = -1640531527;
                                string item = vbaFunction.item3;
                                int num4;
                                if (item != null)
                                {
                                    num4 = item.GetHashCode();
                                }
                                else
                                {
                                    num4 = 0;
                                }
                                num = num3 + num4 + ((num << 6) + (num >> 2));
                                int num6 = -1640531527;
                                item = vbaFunction.item2;
                                int num7;
                                if (item != null)
                                {
                                    num7 = item.GetHashCode();
                                }
                                else
                                {
                                    num7 = 0;
                                }
                                num = num6 + num7 + ((num << 6) + (num >> 2));
                                int num9 = -1640531527;
                                // item1 is mixed last, after item4, item3 and item2 have all
                                // passed through the running num, so it undergoes the fewest
                                // mixing rounds of the four fields.
                                item = vbaFunction.item1;
                                int num10;
                                if (item != null)
                                {
                                    num10 = item.GetHashCode();
                                }
                                else
                                {
                                    num10 = 0;
                                }
                                num = num9 + num10 + ((num << 6) + (num >> 2));
                                return num;
                            }
                        case Tags.CustomFunction:
                            {
                                CustomFunction customFunction = (CustomFunction)this;
                                // Seed 251: 16064 + 62 = 16126. The comparer-hashed item2 goes
                                // first, then the string item1 in the returned step, with 0 for
                                // null.
                                num = 251;
                                num = -1640531527 + customFunction.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num3 = -1640531527;
                                string item = customFunction.item1;
                                int num4;
                                if (item != null)
                                {
                                    num4 = item.GetHashCode();
                                }
                                else
                                {
                                    num4 = 0;
                                }
                                return num3 + num4 + ((num << 6) + (num >> 2));
                            }
                        case Tags.CustomMemberFunctionBrackets:
                            {
                                CustomMemberFunctionBrackets customMemberFunctionBrackets = (CustomMemberFunctionBrackets)this;
                                // Seed 252 is the highest seed: 16128 + 63 = 16191. item2 goes
                                // through comp, and the string item1 closes the fold.
                                num = 252;
                                num = -1640531527 + customMemberFunctionBrackets.item2.GetHashCode(comp) + ((num << 6) + (num >> 2));
                                int num3 = -1640531527;
                                string item = customMemberFunctionBrackets.item1;
                                int num4;
                                if (item != null)
                                {
                                    num4 = item.GetHashCode();
                                }
                                else
                                {
                                    num4 = 0;
                                }
                                return num3 + num4 + ((num << 6) + (num >> 2));
                            }
                    }
                }
                // Reached only when the this != null test is false, so the hash in that case is 0.
                return 0;
            }
        }
    }
}
#pragma warning restore 1591
