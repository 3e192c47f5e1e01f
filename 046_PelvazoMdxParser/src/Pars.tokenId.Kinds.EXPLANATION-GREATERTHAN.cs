/*
 * Holds part of tokenId, a tagged union of token kinds in which each instance carries a single
 * integer tag in _tag; the kinds here run from TOKEN_EXPLANATION at tag 0 to TOKEN_GREATERTHAN at
 * tag 28. Each kind has two members: a static getter that returns the value stored in its _unique_
 * field, and an Is property that compares _tag with a fixed constant. Callers pick a kind by name
 * and later branch on it through the Is checks. The FSharp.Core CompilationMapping index on each
 * getter equals the constant tested by its Is partner, which keeps case order and tag tests in
 * step. The debugger attributes keep all of these members out of stepping and out of variable
 * windows.
 */
namespace Pelvazo.Mdx.Parser
{
    using Pelvazo.Mdx;

    public static partial class Pars
    {
        public sealed partial class tokenId
        {
            /// <summary>
            /// Internal, so only code in this assembly can create a kind. The tag passed in is the
            /// only state. Nothing here checks that it lies in 0..28, so a tag such as 29 or -1
            /// makes every Is property in this file return false.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal tokenId(int tag)
            {
                // The Is properties read this field directly and do no other work, so an
                // instance's kind is fixed by the value stored here. Nothing in this file writes
                // _tag again.
                _tag = tag;
            }

            /// <summary>
            /// Union case 0. The mapping index matches the 0 tested by IsTOKEN_EXPLANATION. The
            /// getter reads _unique_TOKEN_EXPLANATION on each call and does not construct anything
            /// itself.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_EXPLANATION { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)] get { return _unique_TOKEN_EXPLANATION; } }
            /// <summary>
            /// This compares the tag, not the instance. Any tokenId built with tag 0 answers true
            /// here, whether or not it is the same object that TOKEN_EXPLANATION returns.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_EXPLANATION { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 0); } }

            /// <summary>
            /// Case 1. If cases are reordered or inserted, the attribute index here and the
            /// constant in IsTOKEN_SEPERATEDSTRING must change together, or this check will match a
            /// different kind.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_SEPERATEDSTRING { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)] get { return _unique_TOKEN_SEPERATEDSTRING; } }
            /// <summary>
            /// Worked example: new tokenId(1) gives true here and false for IsTOKEN_EXPLANATION,
            /// which tests 0, and for IsTOKEN_NUMBER, which tests 2. Because each Is property tests
            /// its own constant, exactly one of them holds for a tag from 0 to 28.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_SEPERATEDSTRING { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 1); } }

            /// <summary>
            /// Case 2. The getter returns the _unique_TOKEN_NUMBER field and is paired with
            /// IsTOKEN_NUMBER, which tests the same index 2.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_NUMBER { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)] get { return _unique_TOKEN_NUMBER; } }
            /// <summary>
            /// Returns true only when _tag equals 2. Reading this property has no side effects and
            /// allocates nothing, so callers may test it repeatedly while dispatching on a token.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_NUMBER { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 2); } }

            /// <summary>
            /// Case 3. The index matches the 3 in IsTOKEN_STRING. This kind's index sits between
            /// TOKEN_NUMBER at 2 and TOKEN_BRACKETEDSTRING at 4.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_STRING { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)] get { return _unique_TOKEN_STRING; } }
            /// <summary>
            /// True only when _tag equals 3. A tokenId built with tag 4 answers false here even
            /// though that kind's name also contains STRING; the test looks at the number alone,
            /// never at names.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_STRING { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 3); } }

            /// <summary>
            /// Case 4. The getter returns the _unique_TOKEN_BRACKETEDSTRING field, and the mapping
            /// index 4 matches the constant in the Is check below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_BRACKETEDSTRING { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)] get { return _unique_TOKEN_BRACKETEDSTRING; } }
            /// <summary>
            /// Compares _tag with 4. Tag 5 belongs to TOKEN_STRINGCONSTANT, so a value with tag 5
            /// answers false here and true for IsTOKEN_STRINGCONSTANT.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_BRACKETEDSTRING { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 4); } }

            /// <summary>
            /// Case 5. The index and the constant tested by IsTOKEN_STRINGCONSTANT are both 5.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_STRINGCONSTANT { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)] get { return _unique_TOKEN_STRINGCONSTANT; } }
            /// <summary>
            /// True only for tag 5. The getter's DebuggerNonUserCode attribute lets the debugger
            /// step over this body when a caller's condition evaluates it.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_STRINGCONSTANT { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 5); } }

            /// <summary>
            /// Case 6. The getter reads _unique_TOKEN_SINGLEQUOTE. The index 6 pairs it with
            /// IsTOKEN_SINGLEQUOTE.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_SINGLEQUOTE { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)] get { return _unique_TOKEN_SINGLEQUOTE; } }
            /// <summary>
            /// Tests for tag 6. It is distinct from IsTOKEN_DOUBLEQUOTE, which tests 7, so the two
            /// quote kinds never overlap for one instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_SINGLEQUOTE { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 6); } }

            /// <summary>
            /// Case 7. The mapping index matches the 7 compared in IsTOKEN_DOUBLEQUOTE.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_DOUBLEQUOTE { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 7)] get { return _unique_TOKEN_DOUBLEQUOTE; } }
            /// <summary>
            /// True only when _tag equals 7. Tag 6 answers false here and true in
            /// IsTOKEN_SINGLEQUOTE instead.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_DOUBLEQUOTE { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 7); } }

            /// <summary>
            /// Case 8. The getter returns the _unique_TOKEN_ASTERISK field. Its index lines up with
            /// the constant 8 below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_ASTERISK { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 8)] get { return _unique_TOKEN_ASTERISK; } }
            /// <summary>
            /// Compares _tag with 8. A kind's identity rests on this integer alone, so code holding
            /// any tokenId can classify it without reference comparisons.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ASTERISK { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 8); } }

            /// <summary>
            /// Case 9. The index is 9, matching the constant tested by IsTOKEN_NONALPHA.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_NONALPHA { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 9)] get { return _unique_TOKEN_NONALPHA; } }
            /// <summary>
            /// True only when _tag equals 9. The value is computed fresh on each read from the
            /// stored tag, with no caching.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_NONALPHA { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 9); } }

            /// <summary>
            /// Case 10, the first kind with a two-digit tag. The getter reads _unique_TOKEN_COMMA.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_COMMA { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 10)] get { return _unique_TOKEN_COMMA; } }
            /// <summary>
            /// Tests for tag 10. Worked example: a tokenId built with 10 makes this true and
            /// IsTOKEN_LBRACK, which tests 11, false.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_COMMA { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 10); } }

            /// <summary>
            /// Case 11. The index matches the 11 in IsTOKEN_LBRACK, just before TOKEN_RBRACK at 12.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_LBRACK { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 11)] get { return _unique_TOKEN_LBRACK; } }
            /// <summary>
            /// True only for tag 11. The bracket pair uses two separate tags, 11 and 12, so each
            /// side is checked on its own.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_LBRACK { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 11); } }

            /// <summary>
            /// Case 12. The getter returns the _unique_TOKEN_RBRACK field, and index 12 pairs it
            /// with the check below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_RBRACK { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 12)] get { return _unique_TOKEN_RBRACK; } }
            /// <summary>
            /// Compares _tag with 12.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_RBRACK { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 12); } }

            /// <summary>
            /// Case 13. The index matches IsTOKEN_LPAREN's constant 13. The parenthesis pair takes
            /// tags 13 and 14.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_LPAREN { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 13)] get { return _unique_TOKEN_LPAREN; } }
            /// <summary>
            /// True only when _tag equals 13.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_LPAREN { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 13); } }

            /// <summary>
            /// Case 14. The getter reads _unique_TOKEN_RPAREN and pairs with IsTOKEN_RPAREN through
            /// index 14.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_RPAREN { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 14)] get { return _unique_TOKEN_RPAREN; } }
            /// <summary>
            /// Tests for tag 14. A tag-13 instance answers false here.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_RPAREN { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 14); } }

            /// <summary>
            /// Case 15. The index matches the 15 in IsTOKEN_SEPERATOR. This kind is separate from
            /// TOKEN_SEPERATEDSTRING at tag 1.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_SEPERATOR { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 15)] get { return _unique_TOKEN_SEPERATOR; } }
            /// <summary>
            /// True only for tag 15. Tag 1 answers false here even though the two names are alike.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_SEPERATOR { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 15); } }

            /// <summary>
            /// Case 16. The getter returns the _unique_TOKEN_AMPERSAND field, with index 16.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_AMPERSAND { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 16)] get { return _unique_TOKEN_AMPERSAND; } }
            /// <summary>
            /// Compares _tag with 16.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_AMPERSAND { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 16); } }

            /// <summary>
            /// Case 17. The index 17 matches IsTOKEN_DIV. The arithmetic kinds take tags 17 through
            /// 21 in the order DIV, POW, ADD, MINUS, PERCENT.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_DIV { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 17)] get { return _unique_TOKEN_DIV; } }
            /// <summary>
            /// True only when _tag equals 17.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_DIV { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 17); } }

            /// <summary>
            /// Case 18. The getter reads _unique_TOKEN_POW, and index 18 pairs it with IsTOKEN_POW.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_POW { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 18)] get { return _unique_TOKEN_POW; } }
            /// <summary>
            /// Tests for tag 18.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_POW { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 18); } }

            /// <summary>
            /// Case 19. The index matches the 19 compared in IsTOKEN_ADD.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_ADD { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 19)] get { return _unique_TOKEN_ADD; } }
            /// <summary>
            /// True only for tag 19.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_ADD { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 19); } }

            /// <summary>
            /// Case 20. The getter returns the _unique_TOKEN_MINUS field, with index 20.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_MINUS { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 20)] get { return _unique_TOKEN_MINUS; } }
            /// <summary>
            /// Compares _tag with 20.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_MINUS { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 20); } }

            /// <summary>
            /// Case 21. The index 21 matches IsTOKEN_PERCENT.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_PERCENT { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 21)] get { return _unique_TOKEN_PERCENT; } }
            /// <summary>
            /// True only when _tag equals 21.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_PERCENT { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 21); } }

            /// <summary>
            /// Case 22. The getter reads _unique_TOKEN_TILDA, and index 22 pairs it with the check
            /// below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_TILDA { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 22)] get { return _unique_TOKEN_TILDA; } }
            /// <summary>
            /// Tests for tag 22.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_TILDA { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 22); } }

            /// <summary>
            /// Case 23. The index matches the 23 in IsTOKEN_RANGE.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_RANGE { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 23)] get { return _unique_TOKEN_RANGE; } }
            /// <summary>
            /// True only for tag 23.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_RANGE { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 23); } }

            /// <summary>
            /// Case 24. This is the first of the comparison kinds, which take tags 24 through 28:
            /// NOTEQUAL, GREATEROREQUAL, EQUAL, LESSEROREQUAL, GREATERTHAN.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_NOTEQUAL { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 24)] get { return _unique_TOKEN_NOTEQUAL; } }
            /// <summary>
            /// Compares _tag with 24. A tag-26 instance, the equal kind, answers false here.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_NOTEQUAL { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 24); } }

            /// <summary>
            /// Case 25. The getter returns the _unique_TOKEN_GREATEROREQUAL field, and its index 25
            /// pairs it with the check below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_GREATEROREQUAL { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 25)] get { return _unique_TOKEN_GREATEROREQUAL; } }
            /// <summary>
            /// True only when _tag equals 25. A tag-28 instance, strictly greater, answers false
            /// here and true for IsTOKEN_GREATERTHAN instead.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_GREATEROREQUAL { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 25); } }

            /// <summary>
            /// Case 26. The index matches the 26 tested by IsTOKEN_EQUAL.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_EQUAL { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 26)] get { return _unique_TOKEN_EQUAL; } }
            /// <summary>
            /// Tests for tag 26. Equality of two tokenId values is not decided here; this only
            /// reports whether one instance has tag 26.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_EQUAL { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 26); } }

            /// <summary>
            /// Case 27. The getter reads _unique_TOKEN_LESSEROREQUAL, and index 27 pairs it with
            /// the check below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_LESSEROREQUAL { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 27)] get { return _unique_TOKEN_LESSEROREQUAL; } }
            /// <summary>
            /// True only for tag 27.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_LESSEROREQUAL { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 27); } }

            /// <summary>
            /// Case 28, the highest index in this file. The getter returns the
            /// _unique_TOKEN_GREATERTHAN field, and its index matches the 28 compared below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pars.tokenId TOKEN_GREATERTHAN { [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 28)] get { return _unique_TOKEN_GREATERTHAN; } }
            /// <summary>
            /// Compares _tag with 28. Any tag above 28 fails every check in this file, including
            /// this one.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsTOKEN_GREATERTHAN { [System.Diagnostics.DebuggerNonUserCodeAttribute] get { return (_tag == 28); } }
        }
    }
}
