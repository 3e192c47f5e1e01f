/*
 * Supplies, for a run of cases of the abstract stmt type, the static New... factories and the
 * Is... tests that callers use to build and recognize cases that carry only an FSharp.Core Unit.
 * Each factory hands its Unit argument to the constructor of the nested subclass of the same name
 * and returns the result typed as stmt, so callers work with the base type only. Each Is...
 * property reads the instance's Tag and compares it with one fixed integer. That integer matches
 * the number the CompilationMapping attribute gives the neighbouring factory, and the numbers run
 * from 205 to 243 in this file. Renumbering one side without the other would make an Is test
 * answer for the wrong case.
 */
using System;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, System.Collections.IStructuralEquatable, IComparable<stmt>, IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// True only when Tag is 205. DebuggerNonUserCode lets the debugger step over this
            /// getter, and DebuggerBrowsable Never hides it from variable windows, so inspecting a
            /// stmt does not list dozens of Is flags.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionPredict { get { return this.Tag == 205; } }
            /// <summary>
            /// The attribute marks this factory as union case 206, and IsFunctionPrevMember below
            /// tests Tag against the same 206, so the two numbers have to change together. The Unit
            /// item is forwarded unchanged to the nested constructor with no check of its own.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 206)]
            public static stmt NewFunctionPrevMember(Unit item)
            { return new stmt.FunctionPrevMember(item); }
            /// <summary>
            /// Reads Tag once and compares it with 206; any other tag, including 205 or 207 from
            /// the neighbouring cases, yields false.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionPrevMember { get { return this.Tag == 206; } }
            /// <summary>
            /// Case 207. The declared return type is stmt rather than FunctionProperty, so the
            /// result can be stored wherever a stmt is expected without a cast.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 207)]
            public static stmt NewFunctionProperty(Unit item)
            { return new stmt.FunctionProperty(item); }
            /// <summary>
            /// Decides the case from the integer tag alone, with no type check against the nested
            /// subclass.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionProperty { get { return this.Tag == 207; } }
            /// <summary>
            /// Case 208. FunctionProperty (207) and FunctionProperties (208) differ only by a
            /// trailing s, so picking the wrong factory still compiles; only the tag numbers tell
            /// the two apart.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 208)]
            public static stmt NewFunctionProperties(Unit item)
            { return new stmt.FunctionProperties(item); }
            /// <summary>
            /// Compares Tag with 208. IsFunctionProperty checks 207, so for any one instance at
            /// most one of the two can be true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionProperties { get { return this.Tag == 208; } }
            /// <summary>
            /// Case 209. Like its neighbours it uses new on every call instead of handing back a
            /// shared instance, so two calls give two distinct references.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 209)]
            public static stmt NewFunctionQtd(Unit item)
            { return new stmt.FunctionQtd(item); }
            /// <summary>
            /// The getter only reads Tag, so it has no side effects and gives the same answer
            /// however often it is called.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionQtd { get { return this.Tag == 209; } }
            /// <summary>
            /// Case 210. Unit has a single value, so this case carries no data of its own and is
            /// identified by its subclass and tag alone.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 210)]
            public static stmt NewFunctionRank(Unit item)
            { return new stmt.FunctionRank(item); }
            /// <summary>
            /// True only for tag 210. Tags in this file rise by one per case in declaration order,
            /// so here it is 210 and the next case, FunctionRollupChildren, has 211.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionRank { get { return this.Tag == 210; } }
            /// <summary>
            /// Case 211. A new case added here needs an index that no other case uses; 205 through
            /// 243 are already taken in this file.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 211)]
            public static stmt NewFunctionRollupChildren(Unit item)
            { return new stmt.FunctionRollupChildren(item); }
            /// <summary>
            /// Tag test for 211; 210 or 212 give false.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionRollupChildren { get { return this.Tag == 211; } }
            /// <summary>
            /// Case 212, built the same way as the others: a new subclass instance, the Unit passed
            /// through, and the result widened to stmt.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 212)]
            public static stmt NewFunctionRoot(Unit item)
            { return new stmt.FunctionRoot(item); }
            /// <summary>
            /// Checks for tag 212.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionRoot { get { return this.Tag == 212; } }
            /// <summary>
            /// Case 213. The attribute's second argument is the case index and must stay distinct
            /// from every other case's index.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 213)]
            public static stmt NewFunctionSetToArray(Unit item)
            { return new stmt.FunctionSetToArray(item); }
            /// <summary>
            /// True for tag 213 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionSetToArray { get { return this.Tag == 213; } }
            /// <summary>
            /// Case 214, the next index after FunctionSetToArray's 213.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 214)]
            public static stmt NewFunctionSetToStr(Unit item)
            { return new stmt.FunctionSetToStr(item); }
            /// <summary>
            /// Compares Tag with 214.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionSetToStr { get { return this.Tag == 214; } }
            /// <summary>
            /// Case 215. The factory does nothing besides construct and return, so it never fails
            /// on its own account.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 215)]
            public static stmt NewFunctionSiblings(Unit item)
            { return new stmt.FunctionSiblings(item); }
            /// <summary>
            /// Tag test for 215.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionSiblings { get { return this.Tag == 215; } }
            /// <summary>
            /// Case 216. FunctionStddev (216), FunctionStddevP (217), FunctionStdev (218) and
            /// FunctionStdevP (219) are four separate cases with four separate tags, even though
            /// their names are close.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 216)]
            public static stmt NewFunctionStddev(Unit item)
            { return new stmt.FunctionStddev(item); }
            /// <summary>
            /// True only for 216. A value built by NewFunctionStdev tests against 218 instead, so
            /// it is not matched here.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStddev { get { return this.Tag == 216; } }
            /// <summary>
            /// Case 217, the second of the four close-named cases that run from 216 to 219.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 217)]
            public static stmt NewFunctionStddevP(Unit item)
            { return new stmt.FunctionStddevP(item); }
            /// <summary>
            /// Compares Tag with 217.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStddevP { get { return this.Tag == 217; } }
            /// <summary>
            /// Case 218. Note the single d, which separates it from FunctionStddev at 216.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 218)]
            public static stmt NewFunctionStdev(Unit item)
            { return new stmt.FunctionStdev(item); }
            /// <summary>
            /// Tag test for 218.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStdev { get { return this.Tag == 218; } }
            /// <summary>
            /// Case 219, the last of the four close-named cases.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 219)]
            public static stmt NewFunctionStdevP(Unit item)
            { return new stmt.FunctionStdevP(item); }
            /// <summary>
            /// True for tag 219 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStdevP { get { return this.Tag == 219; } }
            /// <summary>
            /// Case 220. The factory keeps the same shape as the others, taking one Unit parameter,
            /// which keeps it uniform with the other factories.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 220)]
            public static stmt NewFunctionStripCalculatedMembers(Unit item)
            { return new stmt.FunctionStripCalculatedMembers(item); }
            /// <summary>
            /// Compares Tag with 220.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStripCalculatedMembers { get { return this.Tag == 220; } }
            /// <summary>
            /// Case 221. FunctionStrToMember, StrToSet, StrToTuple and StrToValue take the
            /// consecutive indices 221 to 224.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 221)]
            public static stmt NewFunctionStrToMember(Unit item)
            { return new stmt.FunctionStrToMember(item); }
            /// <summary>
            /// Tag test for 221.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStrToMember { get { return this.Tag == 221; } }
            /// <summary>
            /// Case 222, between StrToMember at 221 and StrToTuple at 223.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 222)]
            public static stmt NewFunctionStrToSet(Unit item)
            { return new stmt.FunctionStrToSet(item); }
            /// <summary>
            /// True only for 222.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStrToSet { get { return this.Tag == 222; } }
            /// <summary>
            /// Case 223.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 223)]
            public static stmt NewFunctionStrToTuple(Unit item)
            { return new stmt.FunctionStrToTuple(item); }
            /// <summary>
            /// Compares Tag with 223.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStrToTuple { get { return this.Tag == 223; } }
            /// <summary>
            /// Case 224, the last of the StrTo cases.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 224)]
            public static stmt NewFunctionStrToValue(Unit item)
            { return new stmt.FunctionStrToValue(item); }
            /// <summary>
            /// Tag test for 224.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionStrToValue { get { return this.Tag == 224; } }
            /// <summary>
            /// Case 225. As with every factory here, the result is a fresh object typed as stmt.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 225)]
            public static stmt NewFunctionSubset(Unit item)
            { return new stmt.FunctionSubset(item); }
            /// <summary>
            /// True only for tag 225.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionSubset { get { return this.Tag == 225; } }
            /// <summary>
            /// Case 226.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 226)]
            public static stmt NewFunctionSum(Unit item)
            { return new stmt.FunctionSum(item); }
            /// <summary>
            /// Compares Tag with 226.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionSum { get { return this.Tag == 226; } }
            /// <summary>
            /// Case 227.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 227)]
            public static stmt NewFunctionTail(Unit item)
            { return new stmt.FunctionTail(item); }
            /// <summary>
            /// Tag test for 227.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTail { get { return this.Tag == 227; } }
            /// <summary>
            /// Case 228. The C# name is FunctionThis, so it does not clash with the this keyword.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 228)]
            public static stmt NewFunctionThis(Unit item)
            { return new stmt.FunctionThis(item); }
            /// <summary>
            /// True for tag 228 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionThis { get { return this.Tag == 228; } }
            /// <summary>
            /// Case 229.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 229)]
            public static stmt NewFunctionToggleDrillState(Unit item)
            { return new stmt.FunctionToggleDrillState(item); }
            /// <summary>
            /// Compares Tag with 229.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionToggleDrillState { get { return this.Tag == 229; } }
            /// <summary>
            /// Case 230. FunctionTopCount, TopPercent and TopSum hold 230, 231 and 232.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 230)]
            public static stmt NewFunctionTopCount(Unit item)
            { return new stmt.FunctionTopCount(item); }
            /// <summary>
            /// Tag test for 230.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTopCount { get { return this.Tag == 230; } }
            /// <summary>
            /// Case 231.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 231)]
            public static stmt NewFunctionTopPercent(Unit item)
            { return new stmt.FunctionTopPercent(item); }
            /// <summary>
            /// True only for 231.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTopPercent { get { return this.Tag == 231; } }
            /// <summary>
            /// Case 232, the last of the Top cases.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 232)]
            public static stmt NewFunctionTopSum(Unit item)
            { return new stmt.FunctionTopSum(item); }
            /// <summary>
            /// Compares Tag with 232.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTopSum { get { return this.Tag == 232; } }
            /// <summary>
            /// Case 233.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 233)]
            public static stmt NewFunctionTranslation(Unit item)
            { return new stmt.FunctionTranslation(item); }
            /// <summary>
            /// Tag test for 233.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTranslation { get { return this.Tag == 233; } }
            /// <summary>
            /// Case 234.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 234)]
            public static stmt NewFunctionTupleToStr(Unit item)
            { return new stmt.FunctionTupleToStr(item); }
            /// <summary>
            /// True for tag 234 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionTupleToStr { get { return this.Tag == 234; } }
            /// <summary>
            /// Case 235.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 235)]
            public static stmt NewFunctionUnaryOperator(Unit item)
            { return new stmt.FunctionUnaryOperator(item); }
            /// <summary>
            /// Compares Tag with 235.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUnaryOperator { get { return this.Tag == 235; } }
            /// <summary>
            /// Case 236.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 236)]
            public static stmt NewFunctionUnion(Unit item)
            { return new stmt.FunctionUnion(item); }
            /// <summary>
            /// Tag test for 236.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUnion { get { return this.Tag == 236; } }
            /// <summary>
            /// Case 237.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 237)]
            public static stmt NewFunctionUniqueName(Unit item)
            { return new stmt.FunctionUniqueName(item); }
            /// <summary>
            /// True only for 237.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUniqueName { get { return this.Tag == 237; } }
            /// <summary>
            /// Case 238.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 238)]
            public static stmt NewFunctionUnknownMember(Unit item)
            { return new stmt.FunctionUnknownMember(item); }
            /// <summary>
            /// Compares Tag with 238.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUnknownMember { get { return this.Tag == 238; } }
            /// <summary>
            /// Case 239.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 239)]
            public static stmt NewFunctionUnorder(Unit item)
            { return new stmt.FunctionUnorder(item); }
            /// <summary>
            /// Tag test for 239.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUnorder { get { return this.Tag == 239; } }
            /// <summary>
            /// Case 240.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 240)]
            public static stmt NewFunctionUserName(Unit item)
            { return new stmt.FunctionUserName(item); }
            /// <summary>
            /// True for tag 240 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionUserName { get { return this.Tag == 240; } }
            /// <summary>
            /// Case 241.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 241)]
            public static stmt NewFunctionValidMeasure(Unit item)
            { return new stmt.FunctionValidMeasure(item); }
            /// <summary>
            /// Compares Tag with 241.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionValidMeasure { get { return this.Tag == 241; } }
            /// <summary>
            /// Case 242. Any Is test in this file that compares with a number other than 242
            /// returns false for such a value.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 242)]
            public static stmt NewFunctionValue(Unit item)
            { return new stmt.FunctionValue(item); }
            /// <summary>
            /// Tag test for 242, the highest tag that any Is property in this file compares
            /// against.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFunctionValue { get { return this.Tag == 242; } }
            /// <summary>
            /// Case 243, the highest index declared here. Like the other factories, it passes its
            /// Unit to the nested FunctionVar constructor and returns the result as a stmt.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 243)]
            public static stmt NewFunctionVar(Unit item)
            { return new stmt.FunctionVar(item); }
        }
    }

}
