// Stand-in for the school's SQL Server database and its stored procedures. The real procedures
// cannot be had here, so this keeps rows in memory, one store per connection string shared by all
// connections of the process, grouped by procedure family: the procedure's name without its schema
// and without its last verb word and what follows it, and without "and" and what follows it (a get,
// prep, detail, view, list or search left last is dropped too while three or more words remain:
// "x_thing_list_get" reads family "x_thing"). Names that differ only by a two-letter prefix, the
// words item, items, new, single, manage, pattern and all, a plural s or underscores are one family
// ("si_adm_tests_get" reads what "si_adm_test_save" wrote). By the verb:
//   save, insert, add, update, create  write one row from the input parameters; a new row's id goes
//       back in every output or input-output Int32 that came in empty, and the row keeps it under
//       those names, under <words>_id for each run of the family's last words and as pk;
//   get, prep, detail, view, list, search, or none (a view's leading v dropped)  return the matching
//       rows and fill the output parameters named like their columns from the first of them;
//   delete, del, remove  delete the matching rows and return their count.
// An id parameter of a read or delete also matches a column whose name ends with it. Ids are unique
// in a store. What a real procedure computes from other tables or from XML is not done here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServer.StandIn
{
    internal sealed class StandInDatabase
    {
        internal sealed class Outcome
        {
            public DataTable[] Tables;
            public int RecordsAffected = -1;
            public object Scalar;
        }

        private sealed class Row
        {
            public int Id;
            public Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        private static readonly Dictionary<string, StandInDatabase> Stores = new Dictionary<string, StandInDatabase>();
        private static readonly string[] WriteVerbs = { "save", "insert", "add", "update", "create" };
        private static readonly string[] ReadVerbs = { "get", "prep", "detail", "view", "list", "search" };
        private static readonly string[] DeleteVerbs = { "delete", "del", "remove" };
        private static readonly string[] OtherWords = { "item", "items", "new", "single", "manage", "pattern", "all" };
        // Readers such as a game with its opponents, vehicles and location index up to Tables[5]:
        // after the matching rows come empty result sets with the same columns, up to this count.
        private const int ResultSets = 6;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private readonly object _lock = new object();
        private Dictionary<string, List<Row>> _families = new Dictionary<string, List<Row>>();
        private int _lastId;

        internal static StandInDatabase For(string connectionString)
        {
            lock (Stores)
            {
                StandInDatabase store;
                if (!Stores.TryGetValue(connectionString, out store)) Stores[connectionString] = store = new StandInDatabase();
                return store;
            }
        }

        internal Outcome Execute(string procedure, List<DbParameter> parameters)
        {
            string name = procedure.Substring(procedure.LastIndexOf('.') + 1).Trim('[', ']', ' ');
            if (Regex.IsMatch(name, "^v[A-Z]")) name = name.Substring(1);
            var words = name.ToLowerInvariant().Split('_').ToList();
            int at = words.FindLastIndex(w => WriteVerbs.Contains(w) || ReadVerbs.Contains(w) || DeleteVerbs.Contains(w));
            string verb = at < 0 ? "get" : words[at];
            if (at >= 0) words.RemoveRange(at, words.Count - at);
            int and = words.IndexOf("and");
            if (and > 0) words.RemoveRange(and, words.Count - and);
            while (words.Count > 2 && ReadVerbs.Contains(words[words.Count - 1])) words.RemoveAt(words.Count - 1);
            var kept = words.Where(w => !OtherWords.Contains(w)).ToList();
            if (kept.Count > 1 && kept[0].Length == 2) kept.RemoveAt(0);
            if (kept.Count == 0) return Empty(parameters);
            kept[kept.Count - 1] = Regex.Replace(kept[kept.Count - 1], "(?<=.)s$", "");
            lock (_lock)
            {
                if (WriteVerbs.Contains(verb)) return Save(kept, verb, parameters);
                if (DeleteVerbs.Contains(verb)) return Delete(string.Concat(kept), parameters);
                return Read(string.Concat(kept), parameters);
            }
        }

        internal Outcome Empty(List<DbParameter> parameters)
        {
            return new Outcome { Tables = Tables(Names(new List<Row>(), parameters), new List<Row>()) };
        }

        private Outcome Save(List<string> words, string verb, List<DbParameter> parameters)
        {
            var rows = Rows(string.Concat(words));
            var inputs = Inputs(parameters);
            var idOut = parameters.FirstOrDefault(p => p.Direction != ParameterDirection.Input && IsId(StandInParameter.Column(p.ParameterName)));
            string outName = idOut == null ? null : StandInParameter.Column(idOut.ParameterName);
            // The new id goes back in every output or input-output Int32 that came in empty.
            var handBack = parameters.Where(p => (p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.InputOutput)
                                                 && p.DbType == DbType.Int32 && IsEmpty(p.Value)).ToList();
            // <words>_id for each run of the family's last words: type_id, contract_type_id.
            var runIds = Enumerable.Range(0, words.Count).Select(i => string.Join("_", words.Skip(words.Count - 1 - i)) + "_id").ToList();
            string thingId = runIds[0];

            // Where the id may stand, best first: the input-output id itself, <x>_id for an output
            // return_<x>_id or new_<x>_id, "id", the family's <thing>_id, then the other id inputs
            // and input-output Int32s.
            var candidates = new List<string>();
            if (idOut != null && idOut.Direction == ParameterDirection.InputOutput) candidates.Add(outName);
            if (outName != null) candidates.Add(Regex.Replace(outName, "^(return|new)_", ""));
            candidates.Add("id");
            candidates.Add(thingId);
            candidates.AddRange(inputs.Keys.Where(IsId));
            candidates.AddRange(parameters.Where(p => p.Direction == ParameterDirection.InputOutput && p.DbType == DbType.Int32).Select(p => StandInParameter.Column(p.ParameterName)));
            candidates = candidates.Distinct().Where(c => inputs.ContainsKey(c) && c != "school_id" && !c.Contains("modif")).ToList();

            // An update when an id input holds the id of a row of this family in that column.
            Row row = null;
            foreach (var c in candidates.Where(c => !IsEmpty(inputs[c])))
            {
                row = rows.FirstOrDefault(r => Same(r.Id, inputs[c]) && r.Values.ContainsKey(c) && Same(r.Values[c], inputs[c]));
                if (row != null) break;
            }
            // With no id left empty or handed back, a save or update keys on its id inputs (a
            // per-user setting, say) and rewrites the row they match; with none but the school's,
            // it adds a row.
            string key = candidates.FirstOrDefault(c => IsEmpty(inputs[c]));
            if (row == null && key == null && handBack.Count == 0 && candidates.Count > 0 && (verb == "save" || verb == "update"))
            {
                var natural = candidates.Concat(inputs.Keys.Where(k => k == "school_id")).ToList();
                row = rows.FirstOrDefault(r => natural.All(c => r.Values.ContainsKey(c) && Same(r.Values[c], inputs[c])));
            }
            if (row == null)
            {
                row = new Row { Id = ++_lastId };
                // One naming no id but the school's goes first, so that a per-school setting saved
                // again reads back its latest value.
                rows.Insert(key == null && handBack.Count == 0 && candidates.Count == 0 ? 0 : rows.Count, row);
                foreach (var input in inputs) row.Values[input.Key] = input.Value;
                foreach (var name in new[] { key ?? outName ?? thingId, "pk" }.Concat(runIds).Concat(handBack.Select(p => StandInParameter.Column(p.ParameterName))))
                    if (!inputs.ContainsKey(name) || IsEmpty(inputs[name])) row.Values[name] = row.Id;
            }
            else
            {
                foreach (var input in inputs.Where(i => !IsEmpty(i.Value) || !candidates.Contains(i.Key))) row.Values[input.Key] = input.Value;
            }
            FillOutputs(parameters, row);
            if (idOut != null) idOut.Value = row.Id;
            foreach (var p in handBack) p.Value = row.Id;
            var result = new List<Row> { row };
            return new Outcome { Tables = Tables(Columns(result), result), RecordsAffected = 1, Scalar = row.Id };
        }

        private Outcome Read(string family, List<DbParameter> parameters)
        {
            var rows = Rows(family);
            var found = Matching(rows, Inputs(parameters));
            var columns = Names(rows, parameters);
            FillOutputs(parameters, found.FirstOrDefault());

            int size = Number(parameters, "rows_per_page", "page_size");
            if (size <= 0) return new Outcome { Tables = Tables(columns, found), Scalar = First(columns, found, parameters) };
            // Paged lists carry page_size, total_rows and row_num on each row of the page asked for.
            int page = Math.Max(1, Number(parameters, "page_number", "page_num"));
            var pageRows = found.Skip((page - 1) * size).Take(size).Select((r, i) =>
            {
                var copy = new Row { Id = r.Id, Values = new Dictionary<string, object>(r.Values, StringComparer.OrdinalIgnoreCase) };
                copy.Values["page_size"] = size;
                copy.Values["total_rows"] = found.Count;
                copy.Values["row_num"] = (page - 1) * size + i + 1;
                return copy;
            }).ToList();
            columns.AddRange(new[] { "page_size", "total_rows", "row_num" });
            return new Outcome { Tables = Tables(columns, pageRows), Scalar = First(columns, pageRows, parameters) };
        }

        private Outcome Delete(string family, List<DbParameter> parameters)
        {
            var rows = Rows(family);
            var inputs = Inputs(parameters);
            int count = 0;
            // A delete narrowed by nothing but the school (its key is no column here) deletes nothing.
            if (Filters(rows, inputs).Any(f => f.Key != "school_id"))
            {
                var found = Matching(rows, inputs);
                rows.RemoveAll(found.Contains);
                count = found.Count;
            }
            // Ids are unique across families: a delete that finds nothing in its own family deletes
            // the row whose own id an id input gives under that input's name.
            if (count == 0)
                foreach (var other in _families.Values)
                    count += other.RemoveAll(r => inputs.Any(i => i.Key != "school_id" && IsId(i.Key) && Same(r.Id, i.Value)
                                                                  && r.Values.ContainsKey(i.Key) && Same(r.Values[i.Key], i.Value)));
            return new Outcome { Tables = Tables(Names(rows, parameters), new List<Row>()), RecordsAffected = count, Scalar = count };
        }

        // The input parameters by column name, first one of a name kept.
        private static Dictionary<string, object> Inputs(List<DbParameter> parameters)
        {
            var inputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in parameters.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
            {
                string name = StandInParameter.Column(p.ParameterName);
                if (!inputs.ContainsKey(name)) inputs[name] = p.Value ?? DBNull.Value;
            }
            return inputs;
        }

        // Filters: inputs named like a column of the family, or ids named like a column's end
        // (award_type_id for ac_award_type_id), leaving out empty and zero values.
        private static List<KeyValuePair<string, object>> Filters(List<Row> rows, Dictionary<string, object> inputs)
        {
            var columns = Columns(rows);
            return inputs.Where(i => !IsEmpty(i.Value)).Select(i => new KeyValuePair<string, object>(
                       columns.FirstOrDefault(c => c == i.Key) ?? (IsId(i.Key) ? columns.FirstOrDefault(c => c.EndsWith("_" + i.Key)) : null), i.Value))
                         .Where(f => f.Key != null).ToList();
        }

        private static List<Row> Matching(List<Row> rows, Dictionary<string, object> inputs)
        {
            var filters = Filters(rows, inputs);
            return rows.Where(r => filters.All(f => r.Values.ContainsKey(f.Key) && Same(r.Values[f.Key], f.Value))).ToList();
        }

        private static void FillOutputs(List<DbParameter> parameters, Row row)
        {
            if (row == null) return;
            foreach (var p in parameters.Where(p => p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.InputOutput))
            {
                object value;
                if (row.Values.TryGetValue(StandInParameter.Column(p.ParameterName), out value)) p.Value = value;
            }
        }

        private List<Row> Rows(string family)
        {
            List<Row> rows;
            if (!_families.TryGetValue(family, out rows)) _families[family] = rows = new List<Row>();
            return rows;
        }

        private static List<string> Columns(List<Row> rows)
        {
            return rows.SelectMany(r => r.Values.Keys).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        // A family's columns, or the parameter names while it has no rows, so that even an empty
        // result set has columns (a data adapter makes no table for a result set without any).
        private static List<string> Names(List<Row> rows, List<DbParameter> parameters)
        {
            var columns = Columns(rows);
            return columns.Count > 0 ? columns : parameters.Select(p => StandInParameter.Column(p.ParameterName)).ToList();
        }

        // The scalar of a read: the first row's first column that is not one of the parameters.
        private static object First(List<string> columns, List<Row> rows, List<DbParameter> parameters)
        {
            if (rows.Count == 0 || columns.Count == 0) return null;
            var asked = new HashSet<string>(parameters.Select(p => StandInParameter.Column(p.ParameterName)));
            object value;
            return rows[0].Values.TryGetValue(columns.FirstOrDefault(c => !asked.Contains(c)) ?? columns[0], out value) ? value : null;
        }

        // The rows as the first result set, then empty result sets with the same columns. A column
        // takes the type its values share, or object when they differ.
        private static DataTable[] Tables(IEnumerable<string> columnNames, List<Row> rows)
        {
            var names = columnNames.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var tables = new DataTable[ResultSets];
            for (int t = 0; t < ResultSets; t++)
            {
                var table = new DataTable("Table" + (t == 0 ? "" : t.ToString(Inv))) { Locale = Inv };
                foreach (var name in names)
                {
                    var types = rows.Select(r => { object v; return r.Values.TryGetValue(name, out v) ? v : null; })
                                    .Where(v => v != null && !(v is DBNull)).Select(v => v.GetType()).Distinct().ToList();
                    table.Columns.Add(name, types.Count == 1 ? types[0] : typeof(object));
                }
                if (t == 0)
                    foreach (var row in rows)
                        table.Rows.Add(names.Select(n => { object v; return row.Values.TryGetValue(n, out v) && v != null ? v : DBNull.Value; }).ToArray());
                tables[t] = table;
            }
            return tables;
        }

        private static int Number(List<DbParameter> parameters, params string[] names)
        {
            var p = parameters.FirstOrDefault(x => names.Contains(StandInParameter.Column(x.ParameterName)));
            decimal d;
            return p != null && Num(p.Value, out d) ? (int)d : 0;
        }

        private static bool IsId(string name)
        {
            return name == "id" || name.EndsWith("_id") || (name.EndsWith("id") && !Regex.IsMatch(name, "(gu|a|gr|val)id$"));
        }

        // Empty filters and ids: null, '', zero, false, DateTime.MinValue, Guid.Empty.
        private static bool IsEmpty(object value)
        {
            decimal d;
            return value == null || value is DBNull || (value is string && ((string)value).Length == 0)
                || (!(value is string) && Num(value, out d) && d == 0)
                || (value is DateTime && (DateTime)value == DateTime.MinValue) || (value is Guid && (Guid)value == Guid.Empty);
        }

        // Numbers (and bools and numeric text) compare by value, the rest as text without case.
        private static bool Same(object stored, object wanted)
        {
            if (stored == null || stored is DBNull) return false;
            decimal a, b;
            if (Num(stored, out a) && Num(wanted, out b)) return a == b;
            return string.Equals(Convert.ToString(stored, Inv), Convert.ToString(wanted, Inv), StringComparison.OrdinalIgnoreCase);
        }

        private static bool Num(object value, out decimal number)
        {
            number = 0;
            if (value is bool) { number = (bool)value ? 1 : 0; return true; }
            if (value is string) return decimal.TryParse((string)value, NumberStyles.Number, Inv, out number);
            var convertible = value as IConvertible;
            if (convertible == null || convertible.GetTypeCode() < TypeCode.SByte || convertible.GetTypeCode() > TypeCode.Decimal) return false;
            try { number = convertible.ToDecimal(Inv); return true; }
            catch (OverflowException) { return false; }
        }

        // Transactions: a copy of every family, put back on rollback.
        internal object Snapshot()
        {
            lock (_lock)
                return Tuple.Create(_families.ToDictionary(f => f.Key, f => f.Value.Select(r => new Row
                {
                    Id = r.Id,
                    Values = new Dictionary<string, object>(r.Values, StringComparer.OrdinalIgnoreCase)
                }).ToList()), _lastId);
        }

        internal void Restore(object snapshot)
        {
            var saved = (Tuple<Dictionary<string, List<Row>>, int>)snapshot;
            lock (_lock)
            {
                _families = saved.Item1;
                _lastId = saved.Item2;
            }
        }
    }
}
