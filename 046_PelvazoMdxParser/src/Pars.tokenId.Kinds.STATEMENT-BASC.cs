/*
 * Exposes the tokenId union cases tagged 87 through 115. Each case is a static property returning
 * a shared instance kept in a _unique_ field, paired with an instance Is property that compares
 * the receiver's Tag with the same number. The two halves meet only through Tag: a caller fetches
 * a case from the static getter, and later classifies any tokenId with the matching Is property or
 * by reading Tag directly. The CompilationMapping attribute on each static getter records the case
 * ordinal for the F# core library. None of the Is getters carries that attribute.
 */
namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class tokenId : global::System.IEquatable<tokenId>, global::System.Collections.IStructuralEquatable, global::System.IComparable<tokenId>, global::System.IComparable, global::System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Each case property pairs two debugger attributes. DebuggerNonUserCode lets the
            /// debugger step over the getter, and DebuggerBrowsable Never hides the property from
            /// variable windows, so inspecting a tokenId does not list all the cases beside it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_STATEMENT
            {
                // The getter only returns whatever _unique_TOKEN_STATEMENT holds and allocates
                // nothing. The ordinal 87 in the attribute must equal the number IsTOKEN_STATEMENT
                // tests, or a value read here could answer false to its own Is check.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 87)]
                get { return _unique_TOKEN_STATEMENT; }
            }
            /// <summary>
            /// The Is properties are instance members and the case properties are static, so
            /// classifying a value always needs an instance, for example
            /// tokenId.TOKEN_STATEMENT.IsTOKEN_STATEMENT.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_STATEMENT
            {
                // Classification is a single equality test on Tag, with no cast or type test.
                // Because this is an instance getter, calling it through a null tokenId reference
                // throws NullReferenceException instead of returning false.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 87; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_STDEV
            {
                // STDEV and STDEVP share a name prefix but have separate ordinals, 88 and 89, so
                // nothing in this type treats one as a variant of the other.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 88)]
                get { return _unique_TOKEN_STDEV; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_STDEV
            {
                // A value whose Tag is 89 gives false here and true for IsTOKEN_STDEVP. The test
                // is exact equality, never a range or a prefix match.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 88; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_STDEVP
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 89)]
                get { return _unique_TOKEN_STDEVP; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_STDEVP
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 89; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_SUBCUBE
            {
                // Ordinals climb by one per case, so SUBCUBE at 90 sits between STDEVP at 89 and
                // THEN at 91. If two cases shared a number, two Is properties would both be true
                // for the same value.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 90)]
                get { return _unique_TOKEN_SUBCUBE; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_SUBCUBE
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 90; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_THEN
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 91)]
                get { return _unique_TOKEN_THEN; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_THEN
            {
                // Worked case: for a value with Tag 91, this returns true, while IsTOKEN_SUBCUBE
                // and IsTOKEN_TYPE return false, because 91 differs from both 90 and 92.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 91; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_TYPE
            {
                // TYPE at 92 and TYPED at 93 differ by one letter yet are separate cases. Only the
                // number decides which case a value is, so a caller must pick the getter by its
                // exact name.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 92)]
                get { return _unique_TOKEN_TYPE; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_TYPE
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 92; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_TYPED
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 93)]
                get { return _unique_TOKEN_TYPED; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_TYPED
            {
                // Like every Is property here, this reads Tag on the receiving instance and not on
                // any static case. So tokenId.TOKEN_TYPED.IsTOKEN_TYPED depends on the Tag that
                // _unique_TOKEN_TYPED carries.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 93; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_UNARYOPERATOR
            {
                // The ordinal 94 is an integer literal with no link in this file to a named
                // constant. Keeping it in step with the test below is a manual rule for anyone who
                // renumbers cases.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 94)]
                get { return _unique_TOKEN_UNARYOPERATOR; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_UNARYOPERATOR
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 94; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_UNDER
            {
                // UNDER takes ordinal 95, so its test sits two below UNORDER's even though the
                // names look alike.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 95)]
                get { return _unique_TOKEN_UNDER; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_UNDER
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 95; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_UNKNOWNMEMBER
            {
                // UNKNOWNMEMBER holds 96, which lies between UNDER at 95 and UNORDER at 97.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 96)]
                get { return _unique_TOKEN_UNKNOWNMEMBER; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_UNKNOWNMEMBER
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 96; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_UNORDER
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 97)]
                get { return _unique_TOKEN_UNORDER; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_UNORDER
            {
                // IsTOKEN_UNORDER and IsTOKEN_UNDER differ only in the value they test, 97 against
                // 95. A value with Tag 96 fails both and passes IsTOKEN_UNKNOWNMEMBER instead.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 97; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_UPDATEABLE
            {
                // UPDATEABLE takes 98. Each ordinal here appears on exactly one getter attribute
                // and in exactly one Is test, and no number repeats between cases.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 98)]
                get { return _unique_TOKEN_UPDATEABLE; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_UPDATEABLE
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 98; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_URL
            {
                // URL holds 99, the last two-digit ordinal in this block; the next case moves to
                // 100.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 99)]
                get { return _unique_TOKEN_URL; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_URL
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 99; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_USE_EQUAL_INCREMENT
            {
                // Reaching 100 does not change how the test works: the ordinals are compared by
                // value, so the number of digits has no effect on classification.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 100)]
                get { return _unique_TOKEN_USE_EQUAL_INCREMENT; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_USE_EQUAL_INCREMENT
            {
                // Worked case: for a value with Tag 100, this returns true, while IsTOKEN_URL (99)
                // and IsTOKEN_VBA (101) both return false.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 100; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_VBA
            {
                // VBA holds 101. The getter, like the others, returns the stored field unchanged,
                // so reading it has no side effects.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 101)]
                get { return _unique_TOKEN_VBA; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_VBA
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 101; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_WHEN
            {
                // WHEN takes 102. Callers that branch on several cases can compare Tag against the
                // numbers directly, but the Is properties keep each number in one place beside its
                // case.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 102)]
                get { return _unique_TOKEN_WHEN; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_WHEN
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 102; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_WITH_DESCENDANTS
            {
                // WITH_DESCENDANTS holds 103, which closes the run of names in alphabetical order
                // that ends at 103.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 103)]
                get { return _unique_TOKEN_WITH_DESCENDANTS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_WITH_DESCENDANTS
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 103; }
            }
            /// <summary>
            /// From here the names restart near the start of the alphabet: SCOPE_ISOLATION takes
            /// 104 and ABSOLUTE takes 105. Ordinal order therefore does not follow name order, and
            /// code must not infer one from the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_SCOPE_ISOLATION
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 104)]
                get { return _unique_TOKEN_SCOPE_ISOLATION; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_SCOPE_ISOLATION
            {
                // A value with Tag 104 passes only this test among those here, even though its
                // name would sort among the earlier cases.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 104; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ABSOLUTE
            {
                // ABSOLUTE starts a new alphabetical run at 105, which continues up to BASC at
                // 115.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 105)]
                get { return _unique_TOKEN_ABSOLUTE; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ABSOLUTE
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 105; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ADDCALCULATEDMEMBERS
            {
                // ADDCALCULATEDMEMBERS holds 106; the getter returns
                // _unique_TOKEN_ADDCALCULATEDMEMBERS without any check or copy.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 106)]
                get { return _unique_TOKEN_ADDCALCULATEDMEMBERS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ADDCALCULATEDMEMBERS
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 106; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_AGGREGATE
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 107)]
                get { return _unique_TOKEN_AGGREGATE; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_AGGREGATE
            {
                // Worked case: Tag 107 makes this true, while 106 or 108 make it false. No other
                // Is property in this file tests 107.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 107; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ALL
            {
                // ALL takes 108 and ALLMEMBERS takes 109. They share a prefix but are distinct
                // cases with adjacent ordinals.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 108)]
                get { return _unique_TOKEN_ALL; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ALL
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 108; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ALLMEMBERS
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 109)]
                get { return _unique_TOKEN_ALLMEMBERS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ALLMEMBERS
            {
                // This tests 109, not 108, so a Tag of 108 makes it false and makes IsTOKEN_ALL
                // true.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 109; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ANCESTOR
            {
                // ANCESTOR holds 110 and ANCESTORS holds 111. The singular and plural names map to
                // separate cases.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 110)]
                get { return _unique_TOKEN_ANCESTOR; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ANCESTOR
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 110; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ANCESTORS
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 111)]
                get { return _unique_TOKEN_ANCESTORS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ANCESTORS
            {
                // A value with Tag 110 fails this test and passes IsTOKEN_ANCESTOR. The two
                // properties never both return true for the same value.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 111; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ASC
            {
                // ASC takes 112 and ASCENDANTS takes 113, another prefix pair that the code tells
                // apart only by number.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 112)]
                get { return _unique_TOKEN_ASC; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ASC
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 112; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_ASCENDANTS
            {
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 113)]
                get { return _unique_TOKEN_ASCENDANTS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ASCENDANTS
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 113; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_AXIS
            {
                // AXIS holds 114. Like every case getter here, it exposes the case as a read-only
                // property with no setter.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 114)]
                get { return _unique_TOKEN_AXIS; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_AXIS
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 114; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public static tokenId TOKEN_BASC
            {
                // BASC carries ordinal 115, the highest in this block. The attribute and the test
                // below must keep that number together.
                [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 115)]
                get { return _unique_TOKEN_BASC; }
            }
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_BASC
            {
                // 115 is the largest number tested in this file. A Tag above it, or below 87,
                // makes every Is property here return false.
                [global::System.Diagnostics.DebuggerNonUserCode]
                get { return Tag == 115; }
            }
        }
    }
}
