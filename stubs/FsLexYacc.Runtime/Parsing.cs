// Stand-in for the FsLexYacc runtime's parsing side (FSharp.Text.Parsing): the parse-state interface the generated
// reductions read, the table record fsyacc-generated code builds, and an LALR(1) table interpreter over it.
//
// Table layout (as the generator beside 046 writes it):
//   actions: 16-bit, top two bits the kind (0 shift to state, 1 reduce by production, 2 error, 3 accept), the
//            low 14 bits the state or production.
//   actionTableRowOffsets[state] -> actionTableElements: [pairCount, defaultAction, (terminalTag, action)*].
//   immediateActions[state]: an action taken without a lookahead (a state whose only move is one reduction),
//            or 0xFFFF.
//   sparseGotoTableRowOffsets[nonterminal] -> gotos: [pairCount, (fromState, toState)*], fromState ascending.
//   stateToProdIdxsTableRowOffsets[state] -> stateToProdIdxsTableElements: [count, production*] (for messages).
//   reductionSymbolCounts[production], productionToNonTerminalTable[production].
using System;
using System.Collections.Generic;
using FSharp.Text.Lexing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace FSharp.Text.Parsing
{
    /// <summary>What a reduction sees: the values and positions of the symbols of the production being reduced.</summary>
    public interface IParseState
    {
        Tuple<Position, Position> InputRange(int index);
        Position InputEndPosition(int index);
        Position InputStartPosition(int index);
        Position ResultStartPosition { get; }
        Position ResultEndPosition { get; }
        Tuple<Position, Position> ResultRange { get; }
        object GetInput(int index);
        IDictionary<string, object> ParserLocalStore { get; }
        object RaiseError();
    }

    /// <summary>Raised by the reduction of the start production with the parse's result.</summary>
    public class Accept : Exception
    {
        public Accept(object data) : base("accept") { Data0 = data; }
        public object Data0 { get; }
    }

    /// <summary>Raised by a reduction (RaiseError) to signal a syntax error.</summary>
    public class RecoverableParseError : Exception
    {
        public RecoverableParseError() : base("recoverable parse error") { }
    }

    /// <summary>Handed to the grammar's error function when the parser meets a token it can't use.</summary>
    public class ParseErrorContext<T>
    {
        public ParseErrorContext(FSharpList<int> stateStack, IParseState parseState, FSharpList<int> reduceTokens,
            FSharpOption<T> currentToken, FSharpList<FSharpList<int>> reducibleProductions, FSharpList<int> shiftTokens, string message)
        {
            StateStack = stateStack;
            ParseState = parseState;
            ReduceTokens = reduceTokens;
            CurrentToken = currentToken;
            ReducibleProductions = reducibleProductions;
            ShiftTokens = shiftTokens;
            Message = message;
        }

        public FSharpList<int> StateStack { get; }
        public IParseState ParseState { get; }
        public FSharpList<int> ReduceTokens { get; }
        public FSharpOption<T> CurrentToken { get; }
        public FSharpList<FSharpList<int>> ReducibleProductions { get; }
        public FSharpList<int> ShiftTokens { get; }
        public string Message { get; }
    }

    /// <summary>The parse failed at the position given.</summary>
    public class ParseErrorException : Exception
    {
        public ParseErrorException(string message, Position position) : base(message) { Position = position; }
        public Position Position { get; }
    }

    public static class ParseHelpers
    {
        /// <summary>
        /// In this stub parse_error throws an Exception carrying the message; in FsLexYacc it
        /// ignores the message and returns unit without raising anything.
        /// </summary>
        public static object parse_error(string message) => throw new Exception(message);
    }

    /// <summary>The tables of an LALR(1) parser and the functions tying them to the grammar's token type.</summary>
    public class Tables<T>
    {
        public const int AnyMarker = 0xFFFF;
        public const int ShiftKind = 0, ReduceKind = 1, ErrorKind = 2, AcceptKind = 3;

        public Tables(FSharpFunc<IParseState, object>[] reductions, int endOfInputTag, FSharpFunc<T, int> tagOfToken,
            FSharpFunc<T, object> dataOfToken, ushort[] actionTableElements, ushort[] actionTableRowOffsets,
            ushort[] reductionSymbolCounts, ushort[] immediateActions, ushort[] gotos, ushort[] sparseGotoTableRowOffsets,
            ushort[] stateToProdIdxsTableElements, ushort[] stateToProdIdxsTableRowOffsets,
            ushort[] productionToNonTerminalTable, FSharpFunc<ParseErrorContext<T>, Unit> parseError, int numTerminals,
            int tagOfErrorTerminal)
        {
            this.reductions = reductions;
            this.endOfInputTag = endOfInputTag;
            this.tagOfToken = tagOfToken;
            this.dataOfToken = dataOfToken;
            this.actionTableElements = actionTableElements;
            this.actionTableRowOffsets = actionTableRowOffsets;
            this.reductionSymbolCounts = reductionSymbolCounts;
            this.immediateActions = immediateActions;
            this.gotos = gotos;
            this.sparseGotoTableRowOffsets = sparseGotoTableRowOffsets;
            this.stateToProdIdxsTableElements = stateToProdIdxsTableElements;
            this.stateToProdIdxsTableRowOffsets = stateToProdIdxsTableRowOffsets;
            this.productionToNonTerminalTable = productionToNonTerminalTable;
            this.parseError = parseError;
            this.numTerminals = numTerminals;
            this.tagOfErrorTerminal = tagOfErrorTerminal;
        }

        public FSharpFunc<IParseState, object>[] reductions { get; }
        public int endOfInputTag { get; }
        public FSharpFunc<T, int> tagOfToken { get; }
        public FSharpFunc<T, object> dataOfToken { get; }
        public ushort[] actionTableElements { get; }
        public ushort[] actionTableRowOffsets { get; }
        public ushort[] reductionSymbolCounts { get; }
        public ushort[] immediateActions { get; }
        public ushort[] gotos { get; }
        public ushort[] sparseGotoTableRowOffsets { get; }
        public ushort[] stateToProdIdxsTableElements { get; }
        public ushort[] stateToProdIdxsTableRowOffsets { get; }
        public ushort[] productionToNonTerminalTable { get; }
        public FSharpFunc<ParseErrorContext<T>, Unit> parseError { get; }
        public int numTerminals { get; }
        public int tagOfErrorTerminal { get; }

        private int Action(int state, int terminal)
        {
            int row = actionTableRowOffsets[state];
            int count = actionTableElements[row];
            for (int i = 0; i < count; i++)
                if (actionTableElements[row + 2 + 2 * i] == terminal)
                    return actionTableElements[row + 3 + 2 * i];
            return actionTableElements[row + 1];
        }

        private int Goto(int nonTerminal, int state)
        {
            int row = sparseGotoTableRowOffsets[nonTerminal];
            int lo = 0, hi = gotos[row] - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2, from = gotos[row + 1 + 2 * mid];
                if (from == state) return gotos[row + 2 + 2 * mid];
                if (from < state) lo = mid + 1; else hi = mid - 1;
            }
            throw new InvalidOperationException($"no goto from state {state} on nonterminal {nonTerminal}");
        }

        private sealed class Frame
        {
            public int State;
            public object Value;
            public Position Start, End;
        }

        private sealed class ParseState : IParseState
        {
            public List<Frame> Stack;
            public int Count;
            public Position LookaheadStart, LookaheadEnd;
            public IDictionary<string, object> Store = new Dictionary<string, object>();

            private Frame At(int index)
            {
                if (index < 1 || index > Count) throw new ArgumentOutOfRangeException(nameof(index));
                return Stack[Stack.Count - Count + index - 1];
            }

            public object GetInput(int index) => At(index).Value;
            public Position InputStartPosition(int index) => At(index).Start;
            public Position InputEndPosition(int index) => At(index).End;
            public Tuple<Position, Position> InputRange(int index) => Tuple.Create(At(index).Start, At(index).End);
            public Position ResultStartPosition => Count == 0 ? LookaheadStart : At(1).Start;
            public Position ResultEndPosition => Count == 0 ? LookaheadStart : At(Count).End;
            public Tuple<Position, Position> ResultRange => Tuple.Create(ResultStartPosition, ResultEndPosition);
            public IDictionary<string, object> ParserLocalStore => Store;
            public object RaiseError() => throw new RecoverableParseError();
        }

        /// <summary>Runs the automaton from initialState over the tokens lexer reads from lexbuf.</summary>
        public object Interpret<TChar>(FSharpFunc<LexBuffer<TChar>, T> lexer, LexBuffer<TChar> lexbuf, int initialState)
        {
            var stack = new List<Frame> { new Frame { State = initialState, Start = lexbuf.StartPos, End = lexbuf.StartPos } };
            var parseState = new ParseState { Stack = stack };
            bool haveLookahead = false;
            T token = default(T);
            int tag = 0;
            while (true)
            {
                int state = stack[stack.Count - 1].State;
                int action = immediateActions[state];
                if (action == AnyMarker)
                {
                    if (!haveLookahead)
                    {
                        if (lexbuf.IsPastEndOfStream)
                        {
                            token = default(T);
                            tag = endOfInputTag;
                        }
                        else
                        {
                            token = lexer.Invoke(lexbuf);
                            tag = tagOfToken.Invoke(token);
                        }
                        parseState.LookaheadStart = lexbuf.StartPos;
                        parseState.LookaheadEnd = lexbuf.EndPos;
                        haveLookahead = true;
                    }
                    action = Action(state, tag);
                }
                int kind = action >> 14, target = action & 0x3FFF;
                switch (kind)
                {
                    case ShiftKind:
                        stack.Add(new Frame
                        {
                            State = target,
                            Value = tag == endOfInputTag ? null : dataOfToken.Invoke(token),
                            Start = parseState.LookaheadStart,
                            End = parseState.LookaheadEnd
                        });
                        haveLookahead = false;
                        break;
                    case ReduceKind:
                    {
                        int count = reductionSymbolCounts[target];
                        parseState.Count = count;
                        object value;
                        try
                        {
                            // A RecoverableParseError thrown by a reduction through RaiseError is
                            // not caught here and leaves Interpret. FsLexYacc's interpreter
                            // catches it and starts error recovery instead.
                            value = reductions[target].Invoke(parseState);
                        }
                        catch (Accept accept)
                        {
                            return accept.Data0;
                        }
                        Position start = count == 0 ? parseState.LookaheadStart : stack[stack.Count - count].Start;
                        Position end = count == 0 ? parseState.LookaheadStart : stack[stack.Count - 1].End;
                        stack.RemoveRange(stack.Count - count, count);
                        int next = Goto(productionToNonTerminalTable[target], stack[stack.Count - 1].State);
                        stack.Add(new Frame { State = next, Value = value, Start = start, End = end });
                        break;
                    }
                    case AcceptKind:
                        return stack[stack.Count - 1].Value;
                    default:
                        // This stub gives up at the first unusable token: it reports once, then
                        // throws. FsLexYacc instead tries to recover by popping states until one
                        // can shift the error terminal (tagOfErrorTerminal, which this stub never
                        // reads), then discarding tokens. It fails only when that recovery does
                        // not succeed.
                        ReportError(stack, parseState, haveLookahead, token, tag);
                        throw new ParseErrorException("parse error", lexbuf.EndPos);
                }
            }
        }

        private void ReportError(List<Frame> stack, IParseState parseState, bool haveLookahead, T token, int tag)
        {
            int state = stack[stack.Count - 1].State;
            var shifts = new List<int>();
            var reduces = new List<int>();
            int row = actionTableRowOffsets[state];
            for (int i = 0; i < actionTableElements[row]; i++)
            {
                int terminal = actionTableElements[row + 2 + 2 * i], kind = actionTableElements[row + 3 + 2 * i] >> 14;
                if (kind == ShiftKind) shifts.Add(terminal);
                else if (kind == ReduceKind) reduces.Add(terminal);
            }
            var productions = new List<int>();
            int prow = stateToProdIdxsTableRowOffsets[state];
            for (int i = 0; i < stateToProdIdxsTableElements[prow]; i++)
                productions.Add(stateToProdIdxsTableElements[prow + 1 + i]);
            var states = new List<int>();
            for (int i = stack.Count - 1; i >= 0; i--) states.Add(stack[i].State);
            var context = new ParseErrorContext<T>(ListModule.OfSeq(states), parseState, ListModule.OfSeq(reduces),
                haveLookahead && tag != endOfInputTag ? FSharpOption<T>.Some(token) : FSharpOption<T>.None,
                ListModule.OfSeq(new[] { ListModule.OfSeq(productions) }), ListModule.OfSeq(shifts), "syntax error");
            parseError.Invoke(context);
        }
    }
}
