// Stand-in for the FsLexYacc runtime's lexing side (FSharp.Text.Lexing): source positions and a lexer buffer over
// an in-memory array, with the members 046's hand-written lexer and its MdxParser front call.
using System;

namespace FSharp.Text.Lexing
{
    /// <summary>A point in the source: file name, line (1-based), offset of the line's start, absolute offset.</summary>
    [Serializable]
    public sealed class Position
    {
        public Position(string fileName, int line, int beginningOfLine, int absoluteOffset)
        {
            pos_fname = fileName;
            pos_lnum = line;
            pos_bol = beginningOfLine;
            pos_cnum = absoluteOffset;
        }

        public string pos_fname { get; }
        public int pos_lnum { get; }
        public int pos_bol { get; }
        public int pos_cnum { get; }

        public string FileName => pos_fname;
        public int Line => pos_lnum;
        public int AbsoluteOffset => pos_cnum;
        public int Column => pos_cnum - pos_bol;
        public int StartOfLineAbsoluteOffset => pos_bol;

        public static Position Empty => new Position("", 0, 0, 0);
        public static Position FirstLine(string fileName) => new Position(fileName, 1, 0, 0);

        /// <summary>The position n characters further on the same line.</summary>
        public Position ShiftColumnBy(int n) => new Position(pos_fname, pos_lnum, pos_bol, pos_cnum + n);

        /// <summary>The start of the next line, after a newline at the current offset.</summary>
        public Position NextLine => new Position(pos_fname, pos_lnum + 1, pos_cnum, pos_cnum);

        public override string ToString() => $"{pos_fname}({pos_lnum},{Column})";
    }

    /// <summary>
    /// Input of a lexer: the whole text as an array, the scan position, and the start and end positions of the
    /// lexeme last matched.
    /// </summary>
    public sealed class LexBuffer<T>
    {
        private readonly T[] _buffer;

        private LexBuffer(T[] buffer)
        {
            _buffer = buffer;
            StartPos = Position.FirstLine("");
            EndPos = StartPos;
        }

        public static LexBuffer<T> FromArray(T[] s) => new LexBuffer<T>((T[])s.Clone());

        public static LexBuffer<char> FromChars(char[] s) => LexBuffer<char>.FromArray(s);

        public static LexBuffer<char> FromString(string s) => LexBuffer<char>.FromArray(s.ToCharArray());

        /// <summary>The whole input.</summary>
        public T[] Buffer => _buffer;

        /// <summary>Offset of the next unread element.</summary>
        public int ScanPosition { get; set; }

        public Position StartPos { get; set; }
        public Position EndPos { get; set; }

        /// <summary>Set by the lexer once it has read past the last element (returned its end-of-file token).</summary>
        public bool IsPastEndOfStream { get; set; }

        /// <summary>The elements between StartPos and EndPos.</summary>
        public T[] Lexeme
        {
            get
            {
                int start = StartPos.pos_cnum, length = EndPos.pos_cnum - start;
                var result = new T[Math.Max(0, length)];
                Array.Copy(_buffer, start, result, 0, result.Length);
                return result;
            }
        }

        public static string LexemeString(LexBuffer<char> lexbuf) => new string(lexbuf.Lexeme);
    }

    /// <summary>Transition tables of an fslex-generated Unicode lexer; kept as a type only.</summary>
    public sealed class UnicodeTables
    {
        public UnicodeTables(ushort[][] transitions, ushort[] actions)
        {
            Transitions = transitions;
            Actions = actions;
        }

        public ushort[][] Transitions { get; }
        public ushort[] Actions { get; }
    }
}
