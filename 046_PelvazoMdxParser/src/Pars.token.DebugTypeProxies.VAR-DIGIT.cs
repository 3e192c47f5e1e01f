/*
 * Gives the debugger simple views of several token union cases: each proxy class wraps one case
 * instance and shows its single payload as an Item property. A proxy gets the case object through
 * its constructor, which stores it in a hidden _obj field. Item then reads that object's item
 * field on every access, so the view always shows the live value. The VAR through YTD cases carry
 * a string and DIGIT carries an int. The file also adds tokenId's hidden integer tag, which tells
 * its union cases apart.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token : global::System.IEquatable<Pars.token>, global::System.Collections.IStructuralEquatable, global::System.IComparable<Pars.token>, global::System.IComparable, global::System.Collections.IStructuralComparable
        {
            internal partial class VAR_DebugTypeProxy
            {
                /// <summary>
                /// The Field mapping ties this property to union case number 255 and that case's
                /// first field (position 0), so F# reflection treats Item as the case's payload.
                /// </summary>
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 255, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public string Item => _obj.item;
            }

            [global::System.Runtime.CompilerServices.SpecialName]
            internal class VARP_DebugTypeProxy
            {
                /// <summary>
                /// Hidden from the debugger so the watch window shows only Item and not the wrapped
                /// case object.
                /// </summary>
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal Pars.token.VARP _obj;

                /// <summary>
                /// Case number 256, field 0; each proxy carries its own case's number, so a proxy
                /// written for a new case needs that case's number, not a copied one.
                /// </summary>
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 256, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public string Item => _obj.item;

                /// <summary>
                /// Stores the case without copying or checking it; a null argument makes Item throw
                /// a NullReferenceException when the debugger reads it.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                public VARP_DebugTypeProxy(Pars.token.VARP obj)
                {
                    _obj = obj;
                }
            }

            /// <summary>
            /// Same shape as the VARP proxy, here for the VISUALTOTALS case, number 257.
            /// </summary>
            [global::System.Runtime.CompilerServices.SpecialName]
            internal class VISUALTOTALS_DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal Pars.token.VISUALTOTALS _obj;

                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 257, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public string Item => _obj.item;

                [global::System.Diagnostics.DebuggerNonUserCode]
                public VISUALTOTALS_DebugTypeProxy(Pars.token.VISUALTOTALS obj)
                {
                    _obj = obj;
                }
            }

            [global::System.Runtime.CompilerServices.SpecialName]
            internal class WTD_DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal Pars.token.WTD _obj;

                /// <summary>
                /// Case number 258, following VISUALTOTALS' 257.
                /// </summary>
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 258, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public string Item => _obj.item;

                [global::System.Diagnostics.DebuggerNonUserCode]
                public WTD_DebugTypeProxy(Pars.token.WTD obj)
                {
                    _obj = obj;
                }
            }

            [global::System.Runtime.CompilerServices.SpecialName]
            internal class YTD_DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal Pars.token.YTD _obj;

                /// <summary>
                /// Case number 259, one past WTD's 258.
                /// </summary>
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 259, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public string Item => _obj.item;

                [global::System.Diagnostics.DebuggerNonUserCode]
                public YTD_DebugTypeProxy(Pars.token.YTD obj)
                {
                    _obj = obj;
                }
            }

            /// <summary>
            /// Unlike the string cases above, this proxy shows an int payload, and its case number
            /// 287 does not follow on from YTD's 259.
            /// </summary>
            [global::System.Runtime.CompilerServices.SpecialName]
            internal class DIGIT_DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal Pars.token.DIGIT _obj;

                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 287, 0)]
                [global::System.Diagnostics.DebuggerNonUserCode]
                public int Item => _obj.item;

                /// <summary>
                /// Like the other constructors, it only keeps the reference, so Item reads the item
                /// field of the same DIGIT instance.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode]
                public DIGIT_DebugTypeProxy(Pars.token.DIGIT obj)
                {
                    _obj = obj;
                }
            }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
        [global::System.Serializable]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
        public sealed partial class tokenId : global::System.IEquatable<Pars.tokenId>, global::System.Collections.IStructuralEquatable, global::System.IComparable<Pars.tokenId>, global::System.IComparable, global::System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Integer tag that says which tokenId case an instance is; it is hidden from the
            /// debugger, which shows the result of __DebugDisplay instead, with nq dropping the
            /// surrounding quotes.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly int _tag;
        }
    }
}
