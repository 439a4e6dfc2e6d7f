using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV TextAsset from Resources. The first line is the header; every later line is one
/// row, keyed by header. A field holding a comma or a quote is wrapped in quotes, with "" for a
/// quote.
/// </summary>
public static class CSVReader
{
    public static List<Dictionary<string, object>> Read(string file)
    {
        var rows = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load<TextAsset>(file);
        List<List<string>> records = SplitRecords(data.text);

        for (int i = 1; i < records.Count; i++)
        {
            // Blank lines carry a single empty field and are skipped.
            if (records[i].Count == 1 && records[i][0].Length == 0)
            {
                continue;
            }

            var row = new Dictionary<string, object>();
            for (int j = 0; j < records[0].Count; j++)
            {
                row[records[0][j]] = j < records[i].Count ? records[i][j] : string.Empty;
            }
            rows.Add(row);
        }

        return rows;
    }

    private static List<List<string>> SplitRecords(string text)
    {
        var records = new List<List<string>>();
        var record = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                record.Add(field.ToString());
                field.Clear();
                if (c == '\n')
                {
                    records.Add(record);
                    record = new List<string>();
                }
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }

        if (field.Length > 0 || record.Count > 0)
        {
            record.Add(field.ToString());
            records.Add(record);
        }

        return records;
    }
}
