/*
 * Builds and tests part of the stmt discriminated union: the parameterless MDX function cases
 * numbered 167 to 205. Each New… factory passes an F# unit value to the matching case class and
 * returns the result typed as the abstract stmt. Each Is… property tells whether an existing stmt
 * is one case by comparing its Tag with that case's number. The CompilationMapping attribute on a
 * factory records the same number for F# reflection, so the attribute, the case class built and
 * the Is… comparison must all agree. The members shown keep no state of their own, so they can be
 * called in any order.
 */
using System;  
using System.Collections;  
using System.Diagnostics;  
using Microsoft.FSharp.Core;  
using Microsoft.FSharp.Collections;  
using Microsoft.FSharp.Control;  
using System.Numerics;  
  
namespace Pelvazo.Mdx.Parser  
{  
  public static partial class Ast  
  {  
    public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable  
    {  
      /// <summary>
      /// These attributes hide the property from debugger variable windows and make stepping pass
      /// over it. They change nothing about the value it returns.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionKPIWeight  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // FunctionKPIWeight is case 167. Only Tag is read, so the result is true for that one
          // number and false for every other stmt, including the next cases, 168 and 169.
          return Tag == 167;  
        }  
      }  
      /// <summary>
      /// The second attribute argument, 168, is this case's number in the union. It must match the
      /// number that IsFunctionKPICurrentTimeMember checks, because F# reflection uses it to
      /// connect this factory to its case.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 168)]  
      public static stmt NewFunctionKPICurrentTimeMember(Unit item)  
      {  
        // The case carries only an F# unit, so the argument goes straight to the
        // FunctionKPICurrentTimeMember constructor. The caller gets the value back as the base
        // type stmt.
        return new FunctionKPICurrentTimeMember(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionKPICurrentTimeMember  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // This is true only for a stmt whose Tag is 168, the number given to the
          // NewFunctionKPICurrentTimeMember factory above. For such a value, IsFunctionKPIValue
          // (169) returns false.
          return Tag == 168;  
        }  
      }  
      /// <summary>
      /// Case 169 follows the same pattern as the factory above. If the number were changed here
      /// without also changing IsFunctionKPIValue, reflection and the property test would name
      /// different cases.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 169)]  
      public static stmt NewFunctionKPIValue(Unit item)  
      {  
        return new FunctionKPIValue(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionKPIValue  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // A single integer comparison stands in for a runtime type test. Any stmt whose Tag is
          // not 169 fails it, whatever its concrete class.
          return Tag == 169;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 170)]  
      public static stmt NewFunctionLag(Unit item)  
      {  
        // The result is typed as stmt, not FunctionLag, so code that needs the concrete case
        // should first check IsFunctionLag (Tag 170) and then cast.
        return new FunctionLag(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLag  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Lag and Lead are separate cases, 170 and 175. A value that passes this check therefore
          // always fails IsFunctionLead, and the reverse holds too.
          return Tag == 170;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 171)]  
      public static stmt NewFunctionLevels(Unit item)  
      {  
        // FunctionLevels is case 171, and the singular FunctionLevel further down is case 177. The
        // names differ by one letter, so calling the wrong factory yields a stmt whose Tag is off
        // by six.
        return new FunctionLevels(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLevels  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Example: for a stmt built by NewFunctionLevel, Tag is 177, so this comparison with 171
          // returns false.
          return Tag == 171;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 172)]  
      public static stmt NewFunctionLastChild(Unit item)  
      {  
        return new FunctionLastChild(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLastChild  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // FunctionLastChild is 172, and FunctionLastSibling is 174. These cases are not numbered
          // in name order, so a check over a range of Tag values does not match names in
          // alphabetical order.
          return Tag == 172;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 173)]  
      public static stmt NewFunctionLastPeriods(Unit item)  
      {  
        return new FunctionLastPeriods(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLastPeriods  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 173 sits between LastChild and LastSibling. Only an exact match returns true, so
          // neighbouring tags never count as this case.
          return Tag == 173;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 174)]  
      public static stmt NewFunctionLastSibling(Unit item)  
      {  
        return new FunctionLastSibling(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLastSibling  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 174;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 175)]  
      public static stmt NewFunctionLead(Unit item)  
      {  
        // Like the other factories, this one takes unit, so two calls differ in nothing a caller
        // provides. Any later test of the result can rely only on Tag (175).
        return new FunctionLead(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLead  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 175;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 176)]  
      public static stmt NewFunctionLeaves(Unit item)  
      {  
        return new FunctionLeaves(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLeaves  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Tag 176 marks FunctionLeaves. This is the only test shown that accepts that number.
          return Tag == 176;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 177)]  
      public static stmt NewFunctionLevel(Unit item)  
      {  
        return new FunctionLevel(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLevel  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 177;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 178)]  
      public static stmt NewFunctionLinkMember(Unit item)  
      {  
        // FunctionLinkMember is 178, just before the LinReg cases. Despite the similar prefix, it
        // is not part of that consecutive group.
        return new FunctionLinkMember(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinkMember  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 178;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 179)]  
      public static stmt NewFunctionLinRegIntercept(Unit item)  
      {  
        // The five LinReg cases use the numbers 179 to 183 in a row. Code that wants any of them
        // has to combine the five Is… properties or check that Tag lies from 179 through 183.
        return new FunctionLinRegIntercept(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinRegIntercept  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 179;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 180)]  
      public static stmt NewFunctionLinRegPoint(Unit item)  
      {  
        return new FunctionLinRegPoint(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinRegPoint  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 180 is only an exact match: a FunctionLinRegIntercept (179) or FunctionLinRegR2
          // (181) value returns false here.
          return Tag == 180;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 181)]  
      public static stmt NewFunctionLinRegR2(Unit item)  
      {  
        return new FunctionLinRegR2(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinRegR2  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 181;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 182)]  
      public static stmt NewFunctionLinRegSlope(Unit item)  
      {  
        return new FunctionLinRegSlope(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinRegSlope  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 182. Each LinReg property tests a single number, so changing the order of these
          // cases means updating every attribute and comparison in the group.
          return Tag == 182;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 183)]  
      public static stmt NewFunctionLinRegVariance(Unit item)  
      {  
        return new FunctionLinRegVariance(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLinRegVariance  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 183 is the last of the consecutive LinReg numbers. The next number, 184, belongs
          // to FunctionLookupCube.
          return Tag == 183;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 184)]  
      public static stmt NewFunctionLookupCube(Unit item)  
      {  
        return new FunctionLookupCube(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionLookupCube  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 184;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 185)]  
      public static stmt NewFunctionMax(Unit item)  
      {  
        // FunctionMax is 185, and FunctionMin is 192. They are paired by meaning but far apart in
        // numbering, so no range test covers both.
        return new FunctionMax(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMax  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 185;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 186)]  
      public static stmt NewFunctionMeasureGroupMeasures(Unit item)  
      {  
        // FunctionMeasureGroupMeasures is case 186. The factory builds the case class with the
        // same name, and that pairing must stay in step with the attribute number.
        return new FunctionMeasureGroupMeasures(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMeasureGroupMeasures  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 186;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 187)]  
      public static stmt NewFunctionMedian(Unit item)  
      {  
        return new FunctionMedian(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMedian  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 187;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 188)]  
      public static stmt NewFunctionMembers(Unit item)  
      {  
        // FunctionMembers is 188, and FunctionMemberToStr, FunctionMemberTranslation and
        // FunctionMemberValue follow as 189, 190 and 191. Each has its own exact test.
        return new FunctionMembers(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMembers  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 188;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 189)]  
      public static stmt NewFunctionMemberToStr(Unit item)  
      {  
        return new FunctionMemberToStr(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMemberToStr  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 189;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 190)]  
      public static stmt NewFunctionMemberTranslation(Unit item)  
      {  
        return new FunctionMemberTranslation(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMemberTranslation  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 190;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 191)]  
      public static stmt NewFunctionMemberValue(Unit item)  
      {  
        return new FunctionMemberValue(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMemberValue  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Example: a stmt from NewFunctionMemberValue has Tag 191, so this returns true, while
          // IsFunctionMemberTranslation (190) and IsFunctionMin (192) return false for it.
          return Tag == 191;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 192)]  
      public static stmt NewFunctionMin(Unit item)  
      {  
        return new FunctionMin(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMin  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 192 is the Min counterpart to IsFunctionMax, which checks 185.
          return Tag == 192;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 193)]  
      public static stmt NewFunctionMtd(Unit item)  
      {  
        // FunctionMtd is case 193. The factory returns the new case as stmt and stores nothing on
        // this class.
        return new FunctionMtd(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionMtd  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 193;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 194)]  
      public static stmt NewFunctionName(Unit item)  
      {  
        return new FunctionName(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionName  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 194;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 195)]  
      public static stmt NewFunctionNameToSet(Unit item)  
      {  
        return new FunctionNameToSet(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionNameToSet  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 195;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 196)]  
      public static stmt NewFunctionNextMember(Unit item)  
      {  
        // FunctionNextMember is case 196. Like every factory here, it takes no operands, so any
        // arguments the function has are not held in this value.
        return new FunctionNextMember(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionNextMember  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 196;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 197)]  
      public static stmt NewFunctionNonEmpty(Unit item)  
      {  
        // FunctionNonEmpty is 197, and FunctionNonEmptyCrossjoin is 198. They are distinct cases,
        // so a NonEmptyCrossjoin value fails this test even though its name starts the same way.
        return new FunctionNonEmpty(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionNonEmpty  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 197;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 198)]  
      public static stmt NewFunctionNonEmptyCrossjoin(Unit item)  
      {  
        return new FunctionNonEmptyCrossjoin(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionNonEmptyCrossjoin  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // This is true only when Tag is 198. A plain FunctionNonEmpty value, with Tag 197,
          // returns false.
          return Tag == 198;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 199)]  
      public static stmt NewFunctionOpeningPeriod(Unit item)  
      {  
        return new FunctionOpeningPeriod(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionOpeningPeriod  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 199;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 200)]  
      public static stmt NewFunctionOrder(Unit item)  
      {  
        // FunctionOrder is 200, and FunctionOrdinal is 201. Each name maps to exactly one number.
        return new FunctionOrder(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionOrder  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 200;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 201)]  
      public static stmt NewFunctionOrdinal(Unit item)  
      {  
        return new FunctionOrdinal(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionOrdinal  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 201;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 202)]  
      public static stmt NewFunctionParallelPeriod(Unit item)  
      {  
        // FunctionParallelPeriod is case 202. Its attribute number and the comparison in
        // IsFunctionParallelPeriod must stay equal, or reflection and the property would disagree
        // about which case a value is.
        return new FunctionParallelPeriod(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionParallelPeriod  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          return Tag == 202;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 203)]  
      public static stmt NewFunctionParent(Unit item)  
      {  
        return new FunctionParent(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionParent  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // Case 203 marks FunctionParent. Like the other tests, it reads Tag and nothing else.
          return Tag == 203;  
        }  
      }  
      [CompilationMapping(SourceConstructFlags.UnionCase, 204)]  
      public static stmt NewFunctionPeriodsToDate(Unit item)  
      {  
        // FunctionPeriodsToDate is case 204. It is the last case in this group that has both a
        // factory and an Is… property.
        return new FunctionPeriodsToDate(item);  
      }  
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]  
      [DebuggerNonUserCode]  
      public bool IsFunctionPeriodsToDate  
      {  
        [DebuggerNonUserCode]  
        get  
        {  
          // True only when Tag is 204. Example: a stmt from NewFunctionParent (203) or
          // NewFunctionPredict (205) returns false.
          return Tag == 204;  
        }  
      }  
      /// <summary>
      /// Case 205 is the highest number here. Like the others, this factory passes the unit item to
      /// FunctionPredict and returns the result typed as stmt.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 205)]  
      public static stmt NewFunctionPredict(Unit item)  
      {  
        return new FunctionPredict(item);  
      }  
    }  
  }  
}
