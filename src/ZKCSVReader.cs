using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Base of the sheet loaders. The sheet is a CSV text whose first row holds the column names; every
/// later row becomes one dictionary from column name to the cell's text, and the rows are handed to
/// SetData. Load runs when the sheet is imported into the prefab, as the editor does.
/// </summary>
public class ZKCSVReader : MonoBehaviour
{
    // 엑셀에서 저장한 CSV 파일
    public TextAsset _csvFile;

    public virtual void SetData(List<Dictionary<string, object>> data)
    {
    }

    [ContextMenu("Load")]
    public void Load()
    {
        if (_csvFile == null)
        {
            ZGLog.LogError(ZGLog.Msg("[can not find the target] ", "ZKCSVReader => ", name));
            return;
        }

        SetData(Read(_csvFile.text));
    }

    /// <summary>
    /// Cells may be quoted; a quoted cell keeps its commas and line breaks, and "" stands for one
    /// quote. A row shorter than the header gets empty cells; blank lines are skipped.
    /// </summary>
    public static List<Dictionary<string, object>> Read(string text)
    {
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        List<List<string>> lines = Split(text);
        if (lines.Count == 0)
        {
            return rows;
        }

        List<string> header = lines[0];
        for (int i = 1; i < lines.Count; i++)
        {
            if (lines[i].Count == 1 && lines[i][0].Length == 0)
            {
                continue;
            }

            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int j = 0; j < header.Count; j++)
            {
                row[header[j].Trim()] = j < lines[i].Count ? lines[i][j] : string.Empty;
            }
            rows.Add(row);
        }
        return rows;
    }

    static List<List<string>> Split(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(cell.ToString()); cell.Length = 0; }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                cells.Add(cell.ToString());
                cell.Length = 0;
                lines.Add(cells);
                cells = new List<string>();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || cells.Count > 0)
        {
            cells.Add(cell.ToString());
            lines.Add(cells);
        }
        return lines;
    }
}
