// Converts every src/Resources/Db/**/*.tsv into the .bytes beside it, in Db's binary format (as Db.load reads it).
// Run from the repository root: dotnet run tools/make_db.cs
// TSV: line 1 column names, line 2 column types (short/byte/string/int), then one row per line.
// Output: 2-byte column count, 2-byte row count, a type byte per column (0 short, 1 byte, 2 string, 3 int),
// the fixed-width rows little-endian (string cells take no room there), then every string cell
// UTF-8 and zero-terminated, in row order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

string root = Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources", "Db");
if (!Directory.Exists(root)) {
    Console.Error.WriteLine("not found: " + root + " (run from the repository root)");
    return 1;
}
var files = Directory.GetFiles(root, "*.tsv", SearchOption.AllDirectories);
Array.Sort(files, StringComparer.Ordinal);
foreach (var tsv in files) {
    try {
        File.WriteAllBytes(Path.ChangeExtension(tsv, ".bytes"), Convert(File.ReadAllLines(tsv, Encoding.UTF8)));
        Console.WriteLine(Path.GetRelativePath(Directory.GetCurrentDirectory(), tsv));
    } catch (Exception e) {
        Console.Error.WriteLine(tsv + ": " + e.Message);
        return 1;
    }
}
return 0;

static byte[] Convert(string[] lines) {
    var rows = new List<string[]>();
    foreach (var l in lines) {
        if (l.Length > 0) rows.Add(l.Split('\t'));
    }
    if (rows.Count < 2) throw new Exception("needs a name line and a type line");
    string[] names = rows[0];
    int n = names.Length;
    var types = new int[n];
    for (int c = 0; c < n; c++) {
        types[c] = (c < rows[1].Length ? rows[1][c] : "") switch {
            "short" => 0, "byte" => 1, "string" => 2, "int" => 3,
            var t => throw new Exception("column " + names[c] + ": unknown type '" + t + "'"),
        };
    }
    int count = rows.Count - 2;
    if (count > short.MaxValue) throw new Exception("too many rows");

    var head = new List<byte>();
    var fixedPart = new List<byte>();
    var strings = new List<byte>();
    head.AddRange(BitConverter.GetBytes((short)n));
    head.AddRange(BitConverter.GetBytes((short)count));
    foreach (var t in types) head.Add((byte)t);
    for (int r = 2; r < rows.Count; r++) {
        string[] cells = rows[r];
        if (cells.Length > n) throw new Exception("line " + (r + 1) + ": " + cells.Length + " cells, " + n + " columns");
        for (int c = 0; c < n; c++) {
            // A line may end early (trailing tabs stripped): the missing cells are empty strings.
            if (c >= cells.Length && types[c] != 2) throw new Exception("line " + (r + 1) + ": no cell for " + names[c]);
            string v = c < cells.Length ? cells[c] : "";
            string where = "line " + (r + 1) + ", " + names[c] + ": ";
            switch (types[c]) {
                case 0:
                    if (!short.TryParse(v, out short s)) throw new Exception(where + "not a short: '" + v + "'");
                    fixedPart.AddRange(BitConverter.GetBytes(s));
                    break;
                case 1:
                    if (!byte.TryParse(v, out byte b)) throw new Exception(where + "not a byte (0-255): '" + v + "'");
                    fixedPart.Add(b);
                    break;
                case 2:
                    strings.AddRange(Encoding.UTF8.GetBytes(v));
                    strings.Add(0);
                    break;
                case 3:
                    if (!int.TryParse(v, out int i)) throw new Exception(where + "not an int: '" + v + "'");
                    fixedPart.AddRange(BitConverter.GetBytes(i));
                    break;
            }
        }
    }
    head.AddRange(fixedPart);
    head.AddRange(strings);
    return head.ToArray();
}
