/*
 * Exposes cases 116 through 144 of the tokenId union as members of the partial Pars.tokenId class,
 * running from TOKEN_BDESC to TOKEN_DIMENSION. Each case adds a pair of members: a static property
 * that returns the instance held in its matching _unique_ field, and an instance property that
 * reports whether a token's Tag equals that case's number. Both members of each pair carry the
 * same debugger attributes, so the debugger does not list them among an object's members and does
 * not step into them. Callers can test a token by reading an Is property or by comparing it with
 * one of the static instances.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class tokenId : IEquatable<tokenId>, System.Collections.IStructuralEquatable, IComparable<tokenId>, IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// The number given to CompilationMapping is this case's index among the union's cases,
            /// which F# reflection reads to tell cases apart. It must stay equal to the value that
            /// IsTOKEN_BDESC compares Tag against, 116 here, or reflection and the Is test would
            /// disagree about which case a token is.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 116)]
            public static tokenId TOKEN_BDESC => _unique_TOKEN_BDESC;
            /// <summary>
            /// Only the static property above carries the CompilationMapping attribute, so
            /// reflection treats that property as the case and this one as a plain test. The check
            /// is a single integer comparison: a token with Tag 116 gives true, and one with Tag
            /// 117 (TOKEN_BOTTOMCOUNT) gives false.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_BDESC => Tag == 116;
            /// <summary>
            /// Tags in this file run consecutively, one per case, in the order the cases are
            /// declared. Inserting a case between two others would shift every later number, so
            /// each CompilationMapping index and the Tag value its Is property compares against
            /// would have to move together.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 117)]
            public static tokenId TOKEN_BOTTOMCOUNT => _unique_TOKEN_BOTTOMCOUNT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_BOTTOMCOUNT => Tag == 117;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 118)]
            public static tokenId TOKEN_BOTTOMPERCENT => _unique_TOKEN_BOTTOMPERCENT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_BOTTOMPERCENT => Tag == 118;
            /// <summary>
            /// TOKEN_BOTTOMCOUNT, TOKEN_BOTTOMPERCENT and TOKEN_BOTTOMSUM share a prefix but hold
            /// tags 117, 118 and 119. Nothing in these members groups them, so code that wants all
            /// three must test each one.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 119)]
            public static tokenId TOKEN_BOTTOMSUM => _unique_TOKEN_BOTTOMSUM;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_BOTTOMSUM => Tag == 119;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 120)]
            public static tokenId TOKEN_CALCULATE => _unique_TOKEN_CALCULATE;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CALCULATE => Tag == 120;
            /// <summary>
            /// TOKEN_CALCULATIONCURRENTPASS (121) and TOKEN_CALCULATIONPASSVALUE (122) are separate
            /// cases despite their shared prefix. Only the tag tells them apart.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 121)]
            public static tokenId TOKEN_CALCULATIONCURRENTPASS => _unique_TOKEN_CALCULATIONCURRENTPASS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CALCULATIONCURRENTPASS => Tag == 121;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 122)]
            public static tokenId TOKEN_CALCULATIONPASSVALUE => _unique_TOKEN_CALCULATIONPASSVALUE;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CALCULATIONPASSVALUE => Tag == 122;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 123)]
            public static tokenId TOKEN_CHAPTERS => _unique_TOKEN_CHAPTERS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CHAPTERS => Tag == 123;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 124)]
            public static tokenId TOKEN_CHILDREN => _unique_TOKEN_CHILDREN;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CHILDREN => Tag == 124;
            /// <summary>
            /// TOKEN_CLOSINGPERIOD keeps the pattern at 125. The index in the attribute here and
            /// the literal compared in IsTOKEN_CLOSINGPERIOD are the only two places this number
            /// appears in the file.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 125)]
            public static tokenId TOKEN_CLOSINGPERIOD => _unique_TOKEN_CLOSINGPERIOD;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CLOSINGPERIOD => Tag == 125;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 126)]
            public static tokenId TOKEN_COALESCEEMPTY => _unique_TOKEN_COALESCEEMPTY;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COALESCEEMPTY => Tag == 126;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 127)]
            public static tokenId TOKEN_COLUMNS => _unique_TOKEN_COLUMNS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COLUMNS => Tag == 127;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 128)]
            public static tokenId TOKEN_CORRELATION => _unique_TOKEN_CORRELATION;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CORRELATION => Tag == 128;
            /// <summary>
            /// TOKEN_COUNT holds tag 129 and follows TOKEN_CORRELATION at 128, keeping the run
            /// unbroken.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 129)]
            public static tokenId TOKEN_COUNT => _unique_TOKEN_COUNT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COUNT => Tag == 129;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 130)]
            public static tokenId TOKEN_COUSIN => _unique_TOKEN_COUSIN;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COUSIN => Tag == 130;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 131)]
            public static tokenId TOKEN_COVARIANCE => _unique_TOKEN_COVARIANCE;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COVARIANCE => Tag == 131;
            /// <summary>
            /// TOKEN_COVARIANCEN (132) is its own case beside TOKEN_COVARIANCE (131). Calling
            /// IsTOKEN_COVARIANCE on a COVARIANCEN token compares 132 with 131 and returns false.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 132)]
            public static tokenId TOKEN_COVARIANCEN => _unique_TOKEN_COVARIANCEN;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_COVARIANCEN => Tag == 132;
            /// <summary>
            /// TOKEN_CROSSJOIN at 133 returns its shared instance through a static property, like
            /// every case here, so no new object is made when a caller reads it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 133)]
            public static tokenId TOKEN_CROSSJOIN => _unique_TOKEN_CROSSJOIN;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CROSSJOIN => Tag == 133;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 134)]
            public static tokenId TOKEN_CUBE => _unique_TOKEN_CUBE;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CUBE => Tag == 134;
            /// <summary>
            /// TOKEN_CURRENT, TOKEN_CURRENTCUBE, TOKEN_CURRENTCUBEMEMBER and TOKEN_CURRENTMEMBER
            /// take tags 135 to 138 in that order. Each Is property matches one exact tag, so
            /// IsTOKEN_CURRENT is false for a CURRENTCUBE token even though the names overlap.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 135)]
            public static tokenId TOKEN_CURRENT => _unique_TOKEN_CURRENT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CURRENT => Tag == 135;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 136)]
            public static tokenId TOKEN_CURRENTCUBE => _unique_TOKEN_CURRENTCUBE;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CURRENTCUBE => Tag == 136;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 137)]
            public static tokenId TOKEN_CURRENTCUBEMEMBER => _unique_TOKEN_CURRENTCUBEMEMBER;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CURRENTCUBEMEMBER => Tag == 137;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 138)]
            public static tokenId TOKEN_CURRENTMEMBER => _unique_TOKEN_CURRENTMEMBER;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_CURRENTMEMBER => Tag == 138;
            /// <summary>
            /// TOKEN_DEFAULT_MEMBER (139) and TOKEN_DEFAULTMEMBER (140) differ only by the
            /// underscore, yet they are distinct cases. A check for one of them never matches the
            /// other.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 139)]
            public static tokenId TOKEN_DEFAULT_MEMBER => _unique_TOKEN_DEFAULT_MEMBER;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DEFAULT_MEMBER => Tag == 139;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 140)]
            public static tokenId TOKEN_DEFAULTMEMBER => _unique_TOKEN_DEFAULTMEMBER;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DEFAULTMEMBER => Tag == 140;
            /// <summary>
            /// TOKEN_DESC, TOKEN_DESCENDANTS and TOKEN_DESCRIPTION take tags 141, 142 and 143. As
            /// with the other overlapping names, each Is property accepts only its own tag.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 141)]
            public static tokenId TOKEN_DESC => _unique_TOKEN_DESC;
            /// <summary>
            /// For a DESCENDANTS token, whose Tag is 142, this comparison with 141 yields false, so
            /// a name prefix never leaks into the match.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DESC => Tag == 141;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 142)]
            public static tokenId TOKEN_DESCENDANTS => _unique_TOKEN_DESCENDANTS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DESCENDANTS => Tag == 142;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 143)]
            public static tokenId TOKEN_DESCRIPTION => _unique_TOKEN_DESCRIPTION;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DESCRIPTION => Tag == 143;
            /// <summary>
            /// TOKEN_DIMENSION closes this run at 144. The index given to CompilationMapping must
            /// again equal the literal used by IsTOKEN_DIMENSION below.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.UnionCase, 144)]
            public static tokenId TOKEN_DIMENSION => _unique_TOKEN_DIMENSION;
            /// <summary>
            /// Returns true exactly when Tag is 144, whichever instance carries that tag, and false
            /// for every other case in this file, from 116 to 143.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]

            public bool IsTOKEN_DIMENSION => Tag == 144;
        }
    }
}
