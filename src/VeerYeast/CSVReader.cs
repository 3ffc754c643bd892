/*
 * Splits CSV text into rows of fields in one pass through the state machine in ParseRows, where
 * EndRow closes each row. Read then pairs every later row with the names in the first row. Values
 * stay as text and are never converted or trimmed.
 */
using System.Collections.Generic;
using System.Text;

namespace VeerYeast
{
    /// <summary>
    /// Reads CSV text whose first row names the columns. Fields may be quoted; a quoted field can
    /// hold commas, line breaks and doubled quotes ("").
    /// </summary>
    public static class CSVReader
    {
        /// <summary>
        /// One dictionary per data row, column name to field text (a string). Missing trailing
        /// fields read as empty; blank lines are skipped.
        /// </summary>
        public static List<Dictionary<string, object>> Read(string text)
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            // A null text throws NullReferenceException in ParseRows.
            List<List<string>> rows = ParseRows(text);
            if (rows.Count == 0)
            {
                return result;
            }

            // The header is the first non-blank row, and its names are used exactly. If two
            // columns share a name, the later column's field wins.
            List<string> header = rows[0];
            for (int r = 1; r < rows.Count; ++r)
            {
                Dictionary<string, object> entry = new Dictionary<string, object>();
                for (int c = 0; c < header.Count; ++c)
                {
                    // Fields past the header's count are dropped, e.g. header a,b with row 1,2,3
                    // gives {a:"1", b:"2"}, and row 1 gives {a:"1", b:""}.
                    entry[header[c]] = c < rows[r].Count ? rows[r][c] : string.Empty;
                }
                result.Add(entry);
            }
            return result;
        }

        private static List<List<string>> ParseRows(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool bInQuotes = false;
            bool bRowHasContent = false;

            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                // A quote can open anywhere in a field, and text around it joins that field, e.g.
                // ab"c,d"e reads as one field abc,de. An unclosed quote takes the rest of the
                // text.
                if (bInQuotes)
                {
                    if (c == '"')
                    {
                        // A doubled quote inside quotes gives one literal quote. Outside quotes,
                        // "" just opens and closes and adds nothing.
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            ++i;
                        }
                        else
                        {
                            bInQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    bInQuotes = true;
                    // Marks content, so a line holding only "" still gives a row with one empty
                    // field.
                    bRowHasContent = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                    bRowHasContent = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    // \r\n counts as one line end; a lone \r or \n also ends a row.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        ++i;
                    }
                    EndRow(rows, ref row, field, bRowHasContent);
                    bRowHasContent = false;
                }
                else
                {
                    field.Append(c);
                    bRowHasContent = true;
                }
            }
            // Flushes the last row when the text does not end with a line break.
            EndRow(rows, ref row, field, bRowHasContent);
            return rows;
        }

        private static void EndRow(List<List<string>> rows, ref List<string> row, StringBuilder field, bool bRowHasContent)
        {
            // A line with no characters gives no row. A line of spaces does give a row, since
            // every other character marks content.
            if (bRowHasContent)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            // row is passed by ref so the caller goes on with the fresh list, and field is cleared
            // in both branches.
            row = new List<string>();
            field.Length = 0;
        }
    }
}
