/*
 * Builds and tests stmt syntax-tree nodes for a run of MDX function cases, with one static factory
 * and one case test per case. Each factory takes a Unit value, wraps it in a new instance of the
 * matching nested case class, and returns it typed as the base stmt, so callers hold only the
 * union type. Each case test reads the node's integer Tag and compares it with a fixed number. In
 * this run the numbers rise by one per case, in declaration order, from 129 to 166. Code that
 * receives these nodes tells them apart through these tests or by switching on Tag.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// True only when Tag is 129. The test is a plain integer comparison, so it needs no
            /// type check or cast and costs the same for every case.
            /// </summary>
            public bool IsFunctionDefaultMember => Tag == 129;

            /// <summary>
            /// Unit carries no data, so the only thing a node records is which case it is. Every
            /// call allocates a fresh object rather than reusing a shared one.
            /// </summary>
            public static stmt NewFunctionDescendants(Unit item)
            {
                return new FunctionDescendants(item);
            }

            /// <summary>
            /// Each test here is bound to one hard-coded number, so these constants and the Tag
            /// values reported by the case classes have to agree. If they drift apart, a test
            /// answers for the wrong case.
            /// </summary>
            public bool IsFunctionDescendants => Tag == 130;

            public static stmt NewFunctionDimension(Unit item)
            {
                return new FunctionDimension(item);
            }

            public bool IsFunctionDimension => Tag == 131;

            public static stmt NewFunctionDimensions(Unit item)
            {
                return new FunctionDimensions(item);
            }

            public bool IsFunctionDimensions => Tag == 132;

            public static stmt NewFunctionDistinct(Unit item)
            {
                return new FunctionDistinct(item);
            }

            public bool IsFunctionDistinct => Tag == 133;

            public static stmt NewFunctionDistinctCount(Unit item)
            {
                return new FunctionDistinctCount(item);
            }

            public bool IsFunctionDistinctCount => Tag == 134;

            /// <summary>
            /// The three DrilldownLevel variants are separate cases with their own tags, 135, 136
            /// and 137. A test for one does not match the others, so code that wants all three must
            /// check each.
            /// </summary>
            public static stmt NewFunctionDrilldownLevel(Unit item)
            {
                return new FunctionDrilldownLevel(item);
            }

            public bool IsFunctionDrilldownLevel => Tag == 135;

            public static stmt NewFunctionDrilldownLevelBottom(Unit item)
            {
                return new FunctionDrilldownLevelBottom(item);
            }

            public bool IsFunctionDrilldownLevelBottom => Tag == 136;

            public static stmt NewFunctionDrilldownLevelTop(Unit item)
            {
                return new FunctionDrilldownLevelTop(item);
            }

            public bool IsFunctionDrilldownLevelTop => Tag == 137;

            public static stmt NewFunctionDrilldownMember(Unit item)
            {
                return new FunctionDrilldownMember(item);
            }

            public bool IsFunctionDrilldownMember => Tag == 138;

            public static stmt NewFunctionDrilldownMemberBottom(Unit item)
            {
                return new FunctionDrilldownMemberBottom(item);
            }

            public bool IsFunctionDrilldownMemberBottom => Tag == 139;

            public static stmt NewFunctionDrilldownMemberTop(Unit item)
            {
                return new FunctionDrilldownMemberTop(item);
            }

            public bool IsFunctionDrilldownMemberTop => Tag == 140;

            public static stmt NewFunctionDrillupLevel(Unit item)
            {
                return new FunctionDrillupLevel(item);
            }

            public bool IsFunctionDrillupLevel => Tag == 141;

            public static stmt NewFunctionDrillupMember(Unit item)
            {
                return new FunctionDrillupMember(item);
            }

            public bool IsFunctionDrillupMember => Tag == 142;

            /// <summary>
            /// Like the other factories, this only constructs a node. It does not raise or report
            /// anything, despite the case name.
            /// </summary>
            public static stmt NewFunctionError(Unit item)
            {
                return new FunctionError(item);
            }

            public bool IsFunctionError => Tag == 143;

            public static stmt NewFunctionExcept(Unit item)
            {
                return new FunctionExcept(item);
            }

            public bool IsFunctionExcept => Tag == 144;

            public static stmt NewFunctionExisting(Unit item)
            {
                return new FunctionExisting(item);
            }

            public bool IsFunctionExisting => Tag == 145;

            public static stmt NewFunctionExists(Unit item)
            {
                return new FunctionExists(item);
            }

            public bool IsFunctionExists => Tag == 146;

            public static stmt NewFunctionExtract(Unit item)
            {
                return new FunctionExtract(item);
            }

            public bool IsFunctionExtract => Tag == 147;

            public static stmt NewFunctionFilter(Unit item)
            {
                return new FunctionFilter(item);
            }

            public bool IsFunctionFilter => Tag == 148;

            public static stmt NewFunctionFirstChild(Unit item)
            {
                return new FunctionFirstChild(item);
            }

            public bool IsFunctionFirstChild => Tag == 149;

            public static stmt NewFunctionFirstSibling(Unit item)
            {
                return new FunctionFirstSibling(item);
            }

            public bool IsFunctionFirstSibling => Tag == 150;

            /// <summary>
            /// Because every factory returns the base type, the concrete class is lost at the call
            /// site. Code that needs the case afterwards must ask through these Is properties or
            /// Tag.
            /// </summary>
            public static stmt NewFunctionGenerate(Unit item)
            {
                return new FunctionGenerate(item);
            }

            public bool IsFunctionGenerate => Tag == 151;

            public static stmt NewFunctionHead(Unit item)
            {
                return new FunctionHead(item);
            }

            public bool IsFunctionHead => Tag == 152;

            public static stmt NewFunctionHierarchize(Unit item)
            {
                return new FunctionHierarchize(item);
            }

            public bool IsFunctionHierarchize => Tag == 153;

            public static stmt NewFunctionHierarchy(Unit item)
            {
                return new FunctionHierarchy(item);
            }

            public bool IsFunctionHierarchy => Tag == 154;

            public static stmt NewFunctionIIf(Unit item)
            {
                return new FunctionIIf(item);
            }

            /// <summary>
            /// For a node whose Tag is 155, this test is true. IsFunctionIntersect (156) and every
            /// other test in this run are false, since each compares against a different number.
            /// </summary>
            public bool IsFunctionIIf => Tag == 155;

            public static stmt NewFunctionIntersect(Unit item)
            {
                return new FunctionIntersect(item);
            }

            /// <summary>
            /// Intersect and Except (144) are distinct tags even though both take sets. Matching on
            /// one never catches the other.
            /// </summary>
            public bool IsFunctionIntersect => Tag == 156;

            public static stmt NewFunctionIsAncestor(Unit item)
            {
                return new FunctionIsAncestor(item);
            }

            public bool IsFunctionIsAncestor => Tag == 157;

            public static stmt NewFunctionIsEmpty(Unit item)
            {
                return new FunctionIsEmpty(item);
            }

            /// <summary>
            /// Only a node whose Tag equals exactly 158 passes this test. A node of the
            /// neighbouring IsAncestor (157) or IsGeneration (159) case yields false.
            /// </summary>
            public bool IsFunctionIsEmpty => Tag == 158;

            public static stmt NewFunctionIsGeneration(Unit item)
            {
                return new FunctionIsGeneration(item);
            }

            public bool IsFunctionIsGeneration => Tag == 159;

            public static stmt NewFunctionIsLeaf(Unit item)
            {
                return new FunctionIsLeaf(item);
            }

            public bool IsFunctionIsLeaf => Tag == 160;

            public static stmt NewFunctionIsSibling(Unit item)
            {
                return new FunctionIsSibling(item);
            }

            public bool IsFunctionIsSibling => Tag == 161;

            public static stmt NewFunctionItem(Unit item)
            {
                return new FunctionItem(item);
            }

            public bool IsFunctionItem => Tag == 162;

            public static stmt NewFunctionKey(Unit item)
            {
                return new FunctionKey(item);
            }

            public bool IsFunctionKey => Tag == 163;

            /// <summary>
            /// The KPI cases close this run: Goal 164, Status 165, Trend 166.
            /// </summary>
            public static stmt NewFunctionKPIGoal(Unit item)
            {
                return new FunctionKPIGoal(item);
            }

            public bool IsFunctionKPIGoal => Tag == 164;

            public static stmt NewFunctionKPIStatus(Unit item)
            {
                return new FunctionKPIStatus(item);
            }

            public bool IsFunctionKPIStatus => Tag == 165;

            public static stmt NewFunctionKPITrend(Unit item)
            {
                return new FunctionKPITrend(item);
            }

            /// <summary>
            /// For a node with Tag 166 this returns true. For Tag 164 or 165, IsFunctionKPIGoal or
            /// IsFunctionKPIStatus answers instead.
            /// </summary>
            public bool IsFunctionKPITrend => Tag == 166;

            /// <summary>
            /// Works the same way as the other factories: the Unit argument is passed through to
            /// the case constructor, and a new node comes back typed as stmt.
            /// </summary>
            public static stmt NewFunctionKPIWeight(Unit item)
            {
                return new FunctionKPIWeight(item);
            }
        }
    }
}
