/*
 * Supplies twenty-nine tokenId kinds, LESSTHAN through FORMATTED_VALUE, each as two members: a
 * static property that returns the instance held in its _unique_ field, and an instance Is
 * property that tests a token's Tag against one integer. FSharp.Core's CompilationMapping
 * attribute on each static getter records the union case index, and the Is literal repeats that
 * number, so the two members agree only while both numbers are edited together. Callers take a
 * kind from the static property and classify an existing token through its Is properties. The
 * _unique_ fields are the only state involved, and these members read them without writing.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Pelvazo.Mdx;
using Pelvazo.Mdx.Parser;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public sealed partial class tokenId
    {
      /// <summary>
      /// Each token kind is a static property paired with an Is property. The number in the
      /// CompilationMapping attribute is the case index, and the Is test must compare Tag against
      /// that same number. Here both use 29, and the cases below run from 29 to 57 in declaration
      /// order with no gaps.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_LESSTHAN { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 29)]get {
                                                                                                            // Returns the stored _unique_TOKEN_LESSTHAN field
                                                                                                            // rather than building an object on each read.
                                                                                                            // Because the property takes no arguments, this kind
                                                                                                            // carries nothing beyond its tag.
                                                                                                            return _unique_TOKEN_LESSTHAN;
                                                                                                           } }
      
      /// <summary>
      /// DebuggerNonUserCode lets the debugger step over this getter, and DebuggerBrowsable Never
      /// hides it from watch windows. Neither attribute changes what the property returns.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_LESSTHAN { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                   // True only when Tag is 29, the index given to
                                                                                                   // TOKEN_LESSTHAN. If cases are renumbered, this
                                                                                                   // literal and the attribute above must change
                                                                                                   // together. Otherwise a less-than token would test
                                                                                                   // false here and true under another kind.
                                                                                                   return Tag == 29;
                                                                                                  } }
      
      /// <summary>
      /// Index 30 follows 29 directly. Inserting a new kind ahead of this one shifts every later
      /// index by one, so all the later attributes and Is tests would have to move with it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_XOR { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 30)]get {
                                                                                                    // Hands back the single stored instance for this
                                                                                                    // kind, like every other parameterless token here.
                                                                                                    return _unique_TOKEN_XOR;
                                                                                                   } }
      
      /// <summary>
      /// IsTOKEN_XOR is an instance member, so it needs an existing token: reading it through a
      /// null tokenId reference throws NullReferenceException before any Tag comparison happens.
      /// The static TOKEN_XOR property, by contrast, needs no instance at all.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_XOR { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Must match the 30 in the TOKEN_XOR attribute. A
                                                                                           // mismatch would make this test disagree with the
                                                                                           // kind the property returns.
                                                                                           return Tag == 30;
                                                                                          } }
      
      /// <summary>
      /// Index 31. No two kinds in this class share an index, and a shared index would make two Is
      /// properties true for the same token.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_NOT { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 31)]get {
                                                                                                     // The getter neither allocates nor branches and
                                                                                                     // hands out whatever _unique_TOKEN_NOT currently
                                                                                                     // holds. Two reads with no write to the field
                                                                                                     // between them therefore return the same reference,
                                                                                                     // which can be compared with ReferenceEquals as well
                                                                                                     // as through IsTOKEN_NOT.
                                                                                                     return _unique_TOKEN_NOT;
                                                                                                    } }
      
      /// <summary>
      /// The static kind getters carry CompilationMapping, but this getter carries only
      /// DebuggerNonUserCode, so no attribute ties it to union case 31. The literal inside is the
      /// sole link to TOKEN_NOT, and nothing checks the two against each other when the code is
      /// built.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_NOT { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                            // Only a token whose Tag is 31 passes. A token of
                                                                                            // any other kind, including the neighbouring
                                                                                            // operators, returns false.
                                                                                            return Tag == 31;
                                                                                           } }
      
      /// <summary>
      /// Index 32 marks the statement separator kind. The grammar reads it by kind, not by its
      /// text.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_SEMICOLON { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 32)]get {
                                                                                                          // Every caller of TOKEN_SEMICOLON gets the shared
                                                                                                          // instance from this field. Code that keeps the
                                                                                                          // result and later meets another semicolon token
                                                                                                          // obtained the same way is holding one object, as
                                                                                                          // long as the field has not been replaced.
                                                                                                          return _unique_TOKEN_SEMICOLON;
                                                                                                         } }
      
      /// <summary>
      /// Worked case: a token whose Tag is 32 makes this true, while IsTOKEN_NOT at 31 and
      /// IsTOKEN_ACTION at 33 are false for that same token. Each Is literal in this range is
      /// distinct, so no Tag value makes two of them true at once.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_SEMICOLON { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                 // Tag 32 and nothing else. Calling code can use this
                                                                                                 // to find where one statement ends and the next
                                                                                                 // begins without comparing strings.
                                                                                                 return Tag == 32;
                                                                                                } }
      
      /// <summary>
      /// From here on the kinds are keywords, starting at index 33. The numbering stays continuous
      /// with the punctuation and operators above.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ACTION { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 33)]get {
                                                                                                      // ACTION's stored instance is returned exactly the
                                                                                                      // way the kinds before it return theirs. The only
                                                                                                      // thing that sets it apart from them is its index,
                                                                                                      // 33.
                                                                                                      return _unique_TOKEN_ACTION;
                                                                                                     } }
      
      /// <summary>
      /// The test is an exact match, not a range, so Tag 32 or 34 gives false. Code that wants to
      /// know whether a token falls anywhere from ACTION onward must compare Tag itself or read
      /// each Is property, because none of these members tests a group.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ACTION { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                             // Compares against 33, the index in the TOKEN_ACTION
                                                                                             // attribute.
                                                                                             return Tag == 33;
                                                                                            } }
      
      /// <summary>
      /// TOKEN_ALTER takes index 34. From ACTION onward the indices follow the alphabetical order
      /// of the kind names, so ALTER sorts after ACTION and before APPLICATION, and its number
      /// falls between theirs.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ALTER { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 34)]get {
                                                                                                    // This is a plain field read with no branch. The
                                                                                                    // property cannot fail on its own, and its result is
                                                                                                    // exactly the field's current value.
                                                                                                    return _unique_TOKEN_ALTER;
                                                                                                   } }
      
      /// <summary>
      /// Worked example: with Tag 34 this returns true. The same token answers false from
      /// IsTOKEN_ACTION at 33 and from IsTOKEN_APPLICATION at 35, so ALTER is told apart from its
      /// alphabetical neighbours by one integer.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ALTER { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Compares against 34. Like every Is test here, it
                                                                                           // is a single integer comparison with no side
                                                                                           // effect.
                                                                                           return Tag == 34;
                                                                                          } }
      
      /// <summary>
      /// Index 35, one above TOKEN_ALTER. Keep this ordering when adding keywords alphabetically,
      /// or renumber every later case.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_APPLICATION { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 35)]get {
                                                                                                            // Returns the shared APPLICATION instance. The
                                                                                                            // static property takes no arguments, so no two
                                                                                                            // calls can produce differently configured
                                                                                                            // APPLICATION tokens.
                                                                                                            return _unique_TOKEN_APPLICATION;
                                                                                                           } }
      
      /// <summary>
      /// Index 35 must appear twice: once in the CompilationMapping attribute on TOKEN_APPLICATION
      /// and once in the literal below. The debugger attributes on this property play no part in
      /// the comparison.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_APPLICATION { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                   // True only for Tag 35.
                                                                                                   return Tag == 35;
                                                                                                  } }
      
      /// <summary>
      /// Index 36. This is a keyword token kind and holds no operand or value of its own.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_AVG { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 36)]get {
                                                                                                  // Like the other kind getters, AVG's getter only
                                                                                                  // reads a static field, so calling it repeatedly
                                                                                                  // inside a loop that builds or checks tokens costs
                                                                                                  // no more than one field read each time.
                                                                                                  return _unique_TOKEN_AVG;
                                                                                                 } }
      
      /// <summary>
      /// AVG, at 36, closes the names that begin with A. ACTION, ALTER, APPLICATION and AVG hold 33
      /// through 36, four consecutive numbers.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_AVG { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                         // Tag 36 only, matching the attribute on TOKEN_AVG.
                                                                                         return Tag == 36;
                                                                                        } }
      
      /// <summary>
      /// TOKEN_BATCH, at index 37, is the only kind here whose name starts with B. Inserting any
      /// new kind ahead of it would push BATCH to 38 and move every later kind up by one, ending
      /// with FORMATTED_VALUE at 58.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_BATCH { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 37)]get {
                                                                                                    // Returns the stored BATCH instance unchanged.
                                                                                                    return _unique_TOKEN_BATCH;
                                                                                                   } }
      
      /// <summary>
      /// Worked renumbering cost: a kind inserted at 37 shifts BATCH through FORMATTED_VALUE, which
      /// is 21 kinds. Each has one attribute number and one Is literal, so 42 numbers must change
      /// together.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_BATCH { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Compares against 37. It must stay in step with the
                                                                                           // TOKEN_BATCH attribute.
                                                                                           return Tag == 37;
                                                                                          } }
      
      /// <summary>
      /// Index 38. Gaps are not allowed: skipping a number would leave an index that no Is property
      /// reports.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CALCULATED { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 38)]get {
                                                                                                        // Hands back CALCULATED's stored instance. The
                                                                                                        // getter never reads Tag, so the kind it returns is
                                                                                                        // fixed by the field and not by any test.
                                                                                                        return _unique_TOKEN_CALCULATED;
                                                                                                       } }
      
      /// <summary>
      /// CALCULATED, at 38, opens the C names, which run through CUSTOM at 45: eight kinds, 38 to
      /// 45 inclusive.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CALCULATED { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                               // True only for Tag 38.
                                                                                               return Tag == 38;
                                                                                              } }
      
      /// <summary>
      /// TOKEN_CASE takes index 39. The order follows letter by letter, so CASE sorts after
      /// CALCULATED, since S follows L at the third letter.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CASE { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 39)]get {
                                                                                                 // Reads and returns _unique_TOKEN_CASE.
                                                                                                 return _unique_TOKEN_CASE;
                                                                                                } }
      
      /// <summary>
      /// The Is properties are instance members that read Tag. The same test therefore gives true
      /// for any tokenId whose Tag is 39, whether or not that token was taken from TOKEN_CASE.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CASE { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                          // Compares against 39, the index of TOKEN_CASE.
                                                                                          return Tag == 39;
                                                                                         } }
      
      /// <summary>
      /// Index 40. Each static property here returns the same stored field on every read.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CELLS { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 40)]get {
                                                                                                  // Every static kind property, this one included, has
                                                                                                  // only a getter, so no caller can replace the CELLS
                                                                                                  // instance through it.
                                                                                                  return _unique_TOKEN_CELLS;
                                                                                                 } }
      
      /// <summary>
      /// Only Tag 40 passes. A token with Tag 41 is COMMANDLINE and one with 39 is CASE, and both
      /// answer false here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CELLS { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Tag 40 only.
                                                                                           return Tag == 40;
                                                                                          } }
      
      /// <summary>
      /// TOKEN_COMMANDLINE, at 41, comes before COMMON_GRAIN_MEMBERS at 42 because the two names
      /// first differ at their fifth letter, where A comes before O.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_COMMANDLINE { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 41)]get {
                                                                                                         // Returns the stored COMMANDLINE instance.
                                                                                                         return _unique_TOKEN_COMMANDLINE;
                                                                                                        } }
      
      /// <summary>
      /// This block differs from IsTOKEN_CONSTRAINED two kinds later only in its number. Copying
      /// one of these blocks to make a new kind therefore needs both the attribute value and this
      /// literal changed.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_COMMANDLINE { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                // Compares against 41, the index in the
                                                                                                // TOKEN_COMMANDLINE attribute.
                                                                                                return Tag == 41;
                                                                                               } }
      
      /// <summary>
      /// Index 42. Underscores in the name are part of the identifier and do not split it into
      /// several tokens.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_COMMON_GRAIN_MEMBERS { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 42)]get {
                                                                                                               // Returns COMMON_GRAIN_MEMBERS's stored instance.
                                                                                                               // The long name changes nothing about how the kind
                                                                                                               // is produced.
                                                                                                               return _unique_TOKEN_COMMON_GRAIN_MEMBERS;
                                                                                                              } }
      
      /// <summary>
      /// Index 42 lies midway through the C group, which runs from 38 to 45.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_COMMON_GRAIN_MEMBERS { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                      // True only when Tag is 42.
                                                                                                      return Tag == 42;
                                                                                                     } }
      
      /// <summary>
      /// TOKEN_CONSTRAINED takes index 43. CONSTRAINED sorts after COMMON_GRAIN_MEMBERS because N
      /// follows M at the third letter.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CONSTRAINED { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 43)]get {
                                                                                                         // Returns the stored CONSTRAINED instance.
                                                                                                         return _unique_TOKEN_CONSTRAINED;
                                                                                                        } }
      
      /// <summary>
      /// A token with Tag 43 passes. Tag 42 or 44 fails, since those numbers belong to
      /// COMMON_GRAIN_MEMBERS and CURRENTORDINAL.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CONSTRAINED { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                // Compares against 43, matching TOKEN_CONSTRAINED.
                                                                                                return Tag == 43;
                                                                                               } }
      
      /// <summary>
      /// TOKEN_CURRENTORDINAL, at 44, is followed by CUSTOM at 45, since CUR sorts before CUS.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CURRENTORDINAL { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 44)]get {
                                                                                                        // Returns the stored CURRENTORDINAL instance.
                                                                                                        return _unique_TOKEN_CURRENTORDINAL;
                                                                                                       } }
      
      /// <summary>
      /// The comparison is exact, so no other tag, including 45 for CUSTOM, makes this true.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CURRENTORDINAL { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                               // Tag 44 only, the same number as in the
                                                                                               // TOKEN_CURRENTORDINAL attribute.
                                                                                               return Tag == 44;
                                                                                              } }
      
      /// <summary>
      /// TOKEN_CUSTOM, at index 45, is the last C name. DATAMEMBER takes 46, so the letter groups
      /// meet without a skipped number.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CUSTOM { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 45)]get {
                                                                                                   // Returns the stored CUSTOM instance.
                                                                                                   return _unique_TOKEN_CUSTOM;
                                                                                                  } }
      
      /// <summary>
      /// When renumbering, 45 appears both in this literal and as the CompilationMapping value.
      /// Nothing else in these members derives the number, so a search for the old value finds both
      /// places.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CUSTOM { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                          // Compares against 45. Renumbering TOKEN_CUSTOM
                                                                                          // without changing this literal would break the
                                                                                          // match.
                                                                                          return Tag == 45;
                                                                                         } }
      
      /// <summary>
      /// TOKEN_DATAMEMBER, at 46, begins the D names, which run through DRILLTHROUGH at 49: four
      /// kinds.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DATAMEMBER { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 46)]get {
                                                                                                      // Returns the stored DATAMEMBER instance.
                                                                                                      return _unique_TOKEN_DATAMEMBER;
                                                                                                     } }
      
      /// <summary>
      /// True for Tag 46. DATASET, whose name differs only after DATA, has 47 and answers false
      /// here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DATAMEMBER { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                             // True only for Tag 46.
                                                                                             return Tag == 46;
                                                                                            } }
      
      /// <summary>
      /// TOKEN_DATASET takes index 47. DATAMEMBER and DATASET differ at the fifth letter, where M
      /// comes before S, and that fixes their order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DATASET { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 47)]get {
                                                                                                  // Returns the stored DATASET instance.
                                                                                                  return _unique_TOKEN_DATASET;
                                                                                                 } }
      
      /// <summary>
      /// A DATAMEMBER token with Tag 46 reads false here even though the two names share the prefix
      /// DATA, because only the number matters.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DATASET { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Compares against 47, the index of TOKEN_DATASET.
                                                                                           return Tag == 47;
                                                                                          } }
      
      /// <summary>
      /// TOKEN_DIMENSIONS_COUNT takes index 48, between DATASET and DRILLTHROUGH in letter order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DIMENSIONS_COUNT { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 48)]get {
                                                                                                          // Returns the stored DIMENSIONS_COUNT instance.
                                                                                                          return _unique_TOKEN_DIMENSIONS_COUNT;
                                                                                                         } }
      
      /// <summary>
      /// Tag 48 passes. The underscore in the name has no bearing on the test, which looks only at
      /// the integer.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DIMENSIONS_COUNT { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                 // Tag 48 only, matching TOKEN_DIMENSIONS_COUNT.
                                                                                                 return Tag == 48;
                                                                                                } }
      
      /// <summary>
      /// TOKEN_DRILLTHROUGH, at index 49, closes the D group, and ELSE follows at 50.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DRILLTHROUGH { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 49)]get {
                                                                                                        // Returns the stored DRILLTHROUGH instance.
                                                                                                        return _unique_TOKEN_DRILLTHROUGH;
                                                                                                       } }
      
      /// <summary>
      /// Only a token with Tag 49 makes this true. That same token gives false from IsTOKEN_ELSE at
      /// 50.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DRILLTHROUGH { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                               // Compares against 49.
                                                                                               return Tag == 49;
                                                                                              } }
      
      /// <summary>
      /// Index 50. Each Is test stands on its own, so checking for this kind needs no knowledge of
      /// the kinds that end the same construct.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ELSE { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 50)]get {
                                                                                                 // Returns the stored ELSE instance. As with every
                                                                                                 // kind here, the getter is static, so it is reached
                                                                                                 // through the type rather than through a token.
                                                                                                 return _unique_TOKEN_ELSE;
                                                                                                } }
      
      /// <summary>
      /// ELSE, at 50, opens the E names, which run through EXISTS at 55: six kinds.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ELSE { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                          // True only for Tag 50.
                                                                                          return Tag == 50;
                                                                                         } }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ENDIF { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 51)]get {
                                                                                                 // Returns the stored ENDIF instance.
                                                                                                 return _unique_TOKEN_ENDIF;
                                                                                                } }
      
      /// <summary>
      /// Tag 51 passes, while Tag 50 for ELSE and Tag 52 for ENDSCOPE fail, so each of the three
      /// can be checked on its own.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ENDIF { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                          // Compares against 51, the index of TOKEN_ENDIF.
                                                                                          return Tag == 51;
                                                                                         } }
      
      /// <summary>
      /// TOKEN_ENDSCOPE takes index 52, one above ENDIF. Like every kind here, its getter carries
      /// the CompilationMapping attribute that FSharp.Core reads as its union case number.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ENDSCOPE { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 52)]get {
                                                                                                    // Returns the stored ENDSCOPE instance.
                                                                                                    return _unique_TOKEN_ENDSCOPE;
                                                                                                   } }
      
      /// <summary>
      /// The only accepted value is 52. A token with Tag 51 is ENDIF and answers false.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ENDSCOPE { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Tag 52 only.
                                                                                           return Tag == 52;
                                                                                          } }
      
      /// <summary>
      /// TOKEN_EXCEL, at 53, begins the EX names, which are EXCEL, EXISTING and EXISTS at 53
      /// through 55. C sorts before I, so EXCEL comes first.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_EXCEL { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 53)]get {
                                                                                                // Returns the stored EXCEL instance.
                                                                                                return _unique_TOKEN_EXCEL;
                                                                                               } }
      
      /// <summary>
      /// Worked case: a token with Tag 53 is true here and false for IsTOKEN_ENDSCOPE at 52 and for
      /// IsTOKEN_EXISTING at 54.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_EXCEL { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                         // Compares against 53, matching the TOKEN_EXCEL
                                                                                         // attribute.
                                                                                         return Tag == 53;
                                                                                        } }
      
      /// <summary>
      /// Index 54. The next kind has a similar name but its own index, 55, and each Is test
      /// separates the two by tag alone.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_EXISTING { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 54)]get {
                                                                                                    // Returns the stored EXISTING instance. The getter
                                                                                                    // takes nothing from TOKEN_EXISTS, even though the
                                                                                                    // two names share a prefix.
                                                                                                    return _unique_TOKEN_EXISTING;
                                                                                                   } }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_EXISTING { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // True only for Tag 54. A token of kind 55 returns
                                                                                           // false here.
                                                                                           return Tag == 54;
                                                                                          } }
      
      /// <summary>
      /// TOKEN_EXISTS, at 55, is the last E name, and FORMAT follows at 56.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_EXISTS { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 55)]get {
                                                                                                  // Returns the stored EXISTS instance.
                                                                                                  return _unique_TOKEN_EXISTS;
                                                                                                 } }
      
      /// <summary>
      /// Swapping the literals of IsTOKEN_EXISTING and IsTOKEN_EXISTS without touching the
      /// attributes would make each test answer true for the other kind's tokens.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_EXISTS { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                           // Tag 55 only. A token of kind 54 returns false
                                                                                           // here.
                                                                                           return Tag == 55;
                                                                                          } }
      
      /// <summary>
      /// Index 56. The next kind, at 57, is a separate token even though its name begins the same
      /// way.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_FORMAT { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 56)]get {
                                                                                                   // Returns the stored FORMAT instance.
                                                                                                   return _unique_TOKEN_FORMAT;
                                                                                                  } }
      
      /// <summary>
      /// FORMAT, at 56, opens the F names. FORMATTED_VALUE at 57 is the only other one, so this
      /// group has two kinds.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_FORMAT { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                          // Compares against 56. A token of kind 57 does not
                                                                                          // pass this test.
                                                                                          return Tag == 56;
                                                                                         } }
      
      /// <summary>
      /// Index 57 is the highest index in this part of the class. A kind added after it should take
      /// 58, with a matching Is test.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_FORMATTED_VALUE { [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 57)]get {
                                                                                                         // Returns the stored FORMATTED_VALUE instance, read
                                                                                                         // from its own _unique_ field like the other 28
                                                                                                         // kinds here.
                                                                                                         return _unique_TOKEN_FORMATTED_VALUE;
                                                                                                        } }
      
      /// <summary>
      /// Worked check for the whole range: from 29 to 57 there are 57 - 29 + 1 = 29 kinds. Each
      /// static property here pairs with exactly one Is test, which gives 58 members in all.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTOKEN_FORMATTED_VALUE { [global::System.Diagnostics.DebuggerNonUserCodeAttribute]get {
                                                                                                // True only for Tag 57, the same number as in the
                                                                                                // attribute above.
                                                                                                return Tag == 57;
                                                                                               } }
    }
  }
}
