/*
 * Parses an MDX unique name into a Member made of bracketed elements, plain elements and `&` key
 * lists. Parsing walks a cursor held in fields, so one instance must not parse two names at the
 * same time. For example, `[Date].[Calendar].&[2020]` yields Date, Calendar and a key list holding
 * 2020.
 */
using System;
using System.Text;
using Pelvazo.Mdx.MdxClass;

namespace GarmeFen.Resources.Query.DomGenerators;

public class UniqueNameParser
{
    private const char CloseBracket = ']';
    private const char OpenBracket = '[';
    private const char Ampersand = '&';
    private const char Period = '.';
    private const char Eof = '\0';
    private char _current;
    private string _uniqueName;
    private int _i;

    public Member Parse(string uniqueName)
    {
        _uniqueName = uniqueName;
        // Starting at -1 lets the first MoveNext land on index 0.
        _i = -1;
        Member member = new Member();

        do
        {
            MoveNext();
            // After an element the cursor rests on a period or Eof. An empty name, or one ending
            // in a period, therefore reaches Eof here and throws.
            member.Add(ParseMemberElement());
        } while (_current != Eof);

        return member;
    }

    private IMemberElement ParseMemberElement() =>
        _current switch {
            Eof => throw new InvalidOperationException("Unexpected end of unique name"),
            OpenBracket => ParseDelimitedMemberElement(),
            Ampersand => ParseMemberKeyList(),
            _ => ParseRegularMemberElement(),
        };

    private MemberElement ParseDelimitedMemberElement()
    {
        var elemName = new StringBuilder();
        while (true)
        {
            var c = GetNext();
            if (c == Eof)
                throw new InvalidOperationException("Unexpected end of unique name");
            if (c != CloseBracket)
            {
                elemName.Append(c);
                continue;
            }

            // only exit if this is the last closing bracket, else its an escaped bracket
            if (GetNext() != CloseBracket)
                break;
            elemName.Append(c);
            elemName.Append(c);
        }

        return new MemberElement { ElementName = elemName.ToString(), ForceBrackets = true };
    }

    private MemberElement ParseRegularMemberElement()
    {
        var elemName = new StringBuilder();
        do
        {
            elemName.Append(_current);
            MoveNext();
        } while (_current != Period && _current != Eof);

        return new MemberElement(elemName.ToString());
    }

    private MemberKeyList ParseMemberKeyList()
    {
        MemberKeyList keyList = new MemberKeyList();
        // Consecutive keys such as `&[1]&[2]` are gathered until a period or the end.
        while (_current != Period && _current != Eof)
            keyList.Add(ParseMemberKey());

        return keyList;
    }

    private MemberElement ParseMemberKey()
    {
        MoveNext();
        MemberElement memberElement;
        if (_current != Period && _current != Eof)
        {
            memberElement = ParseDelimitedMemberElement();
        } else
        {
            memberElement = new MemberElement(string.Empty);
            memberElement.ForceBrackets = true;
        }

        memberElement.IsKey = true;
        return memberElement;
    }

    private char GetNext()
    {
        MoveNext();
        return _current;
    }

    private void MoveNext() => _current = ++_i < _uniqueName.Length ? _uniqueName[_i] : Eof;
}
