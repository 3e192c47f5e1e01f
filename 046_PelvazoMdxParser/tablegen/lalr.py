#!/usr/bin/env python3
"""LALR(1) table generator for 046's parser (Pelvazo.Mdx.Parser.Pars).

Reads grammar.txt (this folder) and writes ../src/ParsStartup.g.cs: the tables Pars.Tables.cs hands to
FSharp.Text.Parsing.Tables<token> (stubs/FsLexYacc.Runtime), in the layout that interpreter reads:

  action      16 bits: kind in the top two (0 shift, 1 reduce, 2 error, 3 accept), state/production below.
  ActionTableRowOffsets[state] -> ActionTableElements: pairCount, defaultAction, (terminal, action)*
  ImmediateActions[state]: the reduction a state takes without a lookahead, or 0xFFFF.
  SparseGotoTableRowOffsets[nonterminal] -> Gotos: pairCount, (fromState, toState)* by fromState.
  StateToProdIdxsTableRowOffsets[state] -> StateToProdIdxsTableElements: count, production*.
  ReductionSymbolCounts[production], ProductionToNonTerminalTable[production].

grammar.txt:
  %token NAME TAG          terminals with the tags the token type gives them (error, end_of_input too)
  %nonterminals A B ...    nonterminal numbering (Pars.nonTerminalId order)
  %left / %right / %nonassoc T ...   precedence, lowest first (shift/reduce conflicts between them)
  N: Lhs -> sym sym ...    production N (must come in reduction order); '%prec T' at the end sets its precedence
Unresolved shift/reduce conflicts shift, reduce/reduce conflicts take the earlier production (as fsyacc does);
both are reported on stderr.  Usage: python3 lalr.py [grammar.txt] [output.cs]
"""
import sys, os, re
from collections import defaultdict

here = os.path.dirname(os.path.abspath(__file__))
gfile = sys.argv[1] if len(sys.argv) > 1 else os.path.join(here, 'grammar.txt')
ofile = sys.argv[2] if len(sys.argv) > 2 else os.path.join(here, '..', 'src', 'ParsStartup.g.cs')

terminals, nonterminals, prec, prods = {}, [], {}, []
level = 0
for lineno, raw in enumerate(open(gfile, encoding='utf-8'), 1):
    line = raw.split('#', 1)[0].strip()
    if not line:
        continue
    if line.startswith('%token'):
        _, name, tag = line.split()
        terminals[name] = int(tag)
    elif line.startswith('%nonterminals'):
        nonterminals += line.split()[1:]
    elif line.startswith(('%left', '%right', '%nonassoc')):
        level += 1
        kind, *names = line.split()
        for n in names:
            prec[n] = (level, kind[1:])
    else:
        m = re.match(r'(\d+):\s*(\w+)\s*->(.*)$', line)
        if not m:
            sys.exit('%s:%d: cannot read %r' % (gfile, lineno, raw))
        idx, lhs, rhs = int(m.group(1)), m.group(2), m.group(3).split()
        if idx != len(prods):
            sys.exit('%s:%d: production %d out of order (expected %d)' % (gfile, lineno, idx, len(prods)))
        p = None
        if '%prec' in rhs:
            i = rhs.index('%prec'); p = rhs[i + 1]; rhs = rhs[:i]
        prods.append((lhs, rhs, p))

nt_index = {n: i for i, n in enumerate(nonterminals)}
for lhs, rhs, _ in prods:
    if lhs not in nt_index:
        sys.exit('unknown nonterminal %s' % lhs)
    for s in rhs:
        if s not in terminals and s not in nt_index:
            sys.exit('unknown symbol %s in a production of %s' % (s, lhs))
eoi = terminals['end_of_input']
num_terminals = max(terminals.values()) + 1

def prod_prec(i):
    lhs, rhs, p = prods[i]
    if p:
        return prec.get(p)
    for s in reversed(rhs):
        if s in terminals:
            return prec.get(s)
    return None

by_lhs = defaultdict(list)
for i, (lhs, rhs, _) in enumerate(prods):
    by_lhs[lhs].append(i)

# FIRST sets and nullable
nullable = set()
first = {n: set() for n in nonterminals}
changed = True
while changed:
    changed = False
    for lhs, rhs, _ in prods:
        before = (lhs in nullable, len(first[lhs]))
        all_null = True
        for s in rhs:
            if s in terminals:
                first[lhs].add(terminals[s]); all_null = False; break
            first[lhs] |= first[s]
            if s not in nullable:
                all_null = False; break
        if all_null:
            nullable.add(lhs)
        if (lhs in nullable, len(first[lhs])) != before:
            changed = True

def first_of(seq, la):
    out = set()
    for s in seq:
        if s in terminals:
            out.add(terminals[s]); return out
        out |= first[s]
        if s not in nullable:
            return out
    return out | la

# LR(0) automaton
def closure0(kernel):
    items = list(kernel); seen = set(kernel)
    for (p, d) in items:
        rhs = prods[p][1]
        if d < len(rhs) and rhs[d] in nt_index:
            for q in by_lhs[rhs[d]]:
                if (q, 0) not in seen:
                    seen.add((q, 0)); items.append((q, 0))
    return items

states = [((0, 0),)]
state_of = {states[0]: 0}
trans = []
i = 0
while i < len(states):
    moves = defaultdict(list)
    for (p, d) in closure0(states[i]):
        rhs = prods[p][1]
        if d < len(rhs):
            moves[rhs[d]].append((p, d + 1))
    t = {}
    for sym, kern in moves.items():
        kern = tuple(sorted(kern))
        if kern not in state_of:
            state_of[kern] = len(states); states.append(kern)
        t[sym] = state_of[kern]
    trans.append(t)
    i += 1
print('%d states' % len(states), file=sys.stderr)

# LALR(1) lookaheads by propagation to a fixed point
la = [dict(((it, set()) for it in k)) for k in states]
la[0][(0, 0)].add(eoi)
work = set(range(len(states)))
while work:
    s = work.pop()
    # closure with lookaheads
    items = dict((it, set(v)) for it, v in la[s].items())
    stack = list(items)
    while stack:
        (p, d) = stack.pop()
        rhs = prods[p][1]
        if d < len(rhs) and rhs[d] in nt_index:
            f = first_of(rhs[d + 1:], items[(p, d)])
            for q in by_lhs[rhs[d]]:
                if (q, 0) not in items:
                    items[(q, 0)] = set(f); stack.append((q, 0))
                elif not f <= items[(q, 0)]:
                    items[(q, 0)] |= f; stack.append((q, 0))
    for (p, d), look in items.items():
        rhs = prods[p][1]
        if d < len(rhs):
            tgt = trans[s][rhs[d]]
            cur = la[tgt][(p, d + 1)]
            if not look <= cur:
                cur |= look; work.add(tgt)

# actions
SHIFT, REDUCE, ERROR = 0, 1, 2
def act(kind, n): return (kind << 14) | n
rows, immediate, conflicts = [], [], []
for s in range(len(states)):
    items = dict((it, set(v)) for it, v in la[s].items())
    stack = list(items)
    while stack:
        (p, d) = stack.pop()
        rhs = prods[p][1]
        if d < len(rhs) and rhs[d] in nt_index:
            f = first_of(rhs[d + 1:], items[(p, d)])
            for q in by_lhs[rhs[d]]:
                if (q, 0) not in items:
                    items[(q, 0)] = set(f); stack.append((q, 0))
                elif not f <= items[(q, 0)]:
                    items[(q, 0)] |= f; stack.append((q, 0))
    actions = {}
    for sym, tgt in trans[s].items():
        if sym in terminals:
            actions[terminals[sym]] = act(SHIFT, tgt)
    for (p, d), look in sorted(items.items()):
        if d != len(prods[p][1]):
            continue
        for t in look:
            if t not in actions:
                actions[t] = act(REDUCE, p); continue
            old = actions[t]
            if old >> 14 == REDUCE:
                q = old & 0x3FFF
                conflicts.append('state %d: reduce/reduce on %d between %d and %d' % (s, t, q, p))
                actions[t] = act(REDUCE, min(p, q))
            else:
                tname = [n for n, v in terminals.items() if v == t][0]
                pp, tp = prod_prec(p), prec.get(tname)
                if pp and tp:
                    if pp[0] > tp[0] or (pp[0] == tp[0] and pp[1] == 'left'):
                        actions[t] = act(REDUCE, p)
                    elif pp[0] == tp[0] and pp[1] == 'nonassoc':
                        actions[t] = act(ERROR, 0)
                else:
                    conflicts.append('state %d: shift/reduce on %s with production %d (shift)' % (s, tname, p))
    reduces = [a for a in actions.values() if a >> 14 == REDUCE]
    shifts = [a for a in actions.values() if a >> 14 != REDUCE]
    default = act(ERROR, 0)
    if reduces:
        default = max(set(reduces), key=reduces.count)
    if reduces and not shifts and len(set(reduces)) == 1:
        immediate.append(reduces[0])
    else:
        immediate.append(0xFFFF)
    entries = sorted((t, a) for t, a in actions.items() if a != default)
    rows.append((default, entries))

for c in conflicts:
    print(c, file=sys.stderr)
print('%d conflicts' % len(conflicts), file=sys.stderr)

action_elems, action_offsets = [], []
for default, entries in rows:
    action_offsets.append(len(action_elems))
    action_elems += [len(entries), default]
    for t, a in entries:
        action_elems += [t, a]
goto_rows = defaultdict(list)
for s, t in enumerate(trans):
    for sym, tgt in t.items():
        if sym in nt_index:
            goto_rows[nt_index[sym]].append((s, tgt))
gotos, goto_offsets = [], []
for n in range(len(nonterminals)):
    goto_offsets.append(len(gotos))
    pairs = sorted(goto_rows[n])
    gotos.append(len(pairs))
    for a, b in pairs:
        gotos += [a, b]
prod_elems, prod_offsets = [], []
for k in states:
    prod_offsets.append(len(prod_elems))
    ps = sorted(set(p for p, d in k))
    prod_elems += [len(ps)] + ps

for name, arr in [('action', action_elems), ('goto', gotos)]:
    if max(arr) > 0xFFFF or len(arr) > 0xFFFF and name == 'action' and max(action_offsets) > 0xFFFF:
        sys.exit('%s table does not fit 16 bits' % name)
if max(action_offsets) > 0xFFFF or max(prod_offsets) > 0xFFFF or len(states) > 0x3FFF:
    sys.exit('tables too large for 16-bit offsets')

def arr(name, values):
    lines = []
    for i in range(0, len(values), 24):
        lines.append('            ' + ', '.join(str(v) for v in values[i:i + 24]) + ',')
    return '        internal static readonly ushort[] %s = new ushort[]\n        {\n%s\n        };\n' % (name, '\n'.join(lines))

with open(ofile, 'w', encoding='utf-8', newline='\n') as o:
    o.write('// <auto-generated>\n// Parse tables of the MDX grammar (046_PelvazoMdxParser/tablegen/grammar.txt), written by tablegen/lalr.py:\n'
            '// %d productions, %d states, %d terminals, %d nonterminals. Regenerate, do not edit.\n// </auto-generated>\n'
            % (len(prods), len(states), num_terminals, len(nonterminals)))
    o.write('namespace Pelvazo.Mdx.Parser\n{\n    internal static class ParsStartup\n    {\n')
    o.write('        /// <summary>Touched by Pars\'s static constructor so these arrays are set before Pars reads them.</summary>\n')
    o.write('        internal static int Init;\n\n')
    o.write('        /// <summary>Number of states (Pars._fsyacc_action_rows).</summary>\n        internal const int ActionRows = %d;\n\n' % len(states))
    o.write(arr('ActionTableElements', action_elems))
    o.write(arr('ActionTableRowOffsets', action_offsets))
    o.write(arr('ImmediateActions', immediate))
    o.write(arr('Gotos', gotos))
    o.write(arr('SparseGotoTableRowOffsets', goto_offsets))
    o.write(arr('StateToProdIdxsTableElements', prod_elems))
    o.write(arr('StateToProdIdxsTableRowOffsets', prod_offsets))
    o.write(arr('ReductionSymbolCounts', [len(r) for _, r, _ in prods]))
    o.write(arr('ProductionToNonTerminalTable', [nt_index[l] for l, _, _ in prods]))
    o.write('    }\n}\n')
print('wrote %s' % ofile, file=sys.stderr)
