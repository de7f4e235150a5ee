/*
 * Turns localization rows with Seq, ID and Text columns into a list of ID and text entries, and
 * looks text up by ID. SetData clears the list and walks the rows in order. A row starts a new
 * entry unless its Seq is above 1; in that case its text is appended to the most recent entry, so
 * one long text can span consecutive rows. GetUnicodeString separately rewrites characters that do
 * not survive a round trip through code page 51949 as numeric character references.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// One localized entry: the lookup key and the full text, after any continuation rows have been
/// joined.
/// </summary>
[System.Serializable]
public class SOLRINIALocalizeData
{
	public string _ID;
	public string _Text;
}
#region SOLRINIALocalize

public class SOLRINIALocalize : ZKCSVReader
{
    public SystemLanguage _systemLanguageType = SystemLanguage.Korean;
    public List<SOLRINIALocalizeData> _listData = new List<SOLRINIALocalizeData>();

    /// <summary>
    /// Shared by every MakeText call, which resets its length first, so nothing carries over
    /// between calls.
    /// </summary>
    StringBuilder _sb = new StringBuilder();

    public override void SetData(List<Dictionary<string, object>> data)
    {
        _listData.Clear();
        foreach (Dictionary<string, object> dict in data)
        {
            SOLRINIALocalizeData item = null;

            string Text = string.Empty;
            string ID = string.Empty;
            string Seq = string.Empty;

            #region Check Error
            // A missing column only logs an error; the value stays empty, and an empty Seq is
            // treated like a first row.
            if (dict.ContainsKey("Seq"))
            {
                Seq = dict["Seq"].ToString();
            }
            else
            {
                Debug.LogError("Error");
            }

            if (dict.ContainsKey("ID"))
            {
                ID = dict["ID"].ToString();
            }
            else
            {
                Debug.LogError("Error");
            }

            if (dict.ContainsKey("Text"))
            {
                Text = dict["Text"].ToString();
            }
            else
            {
                Debug.LogError("Error");
            }
            #endregion

            if (!string.IsNullOrEmpty(Seq))
            {
                // int.Parse throws on non-numeric Seq text, which aborts the rest of the load.
                int SeqNumber = int.Parse(Seq);
                if (SeqNumber > 1)
                {
                    // Example: rows (Seq 1, ID A, "Hello, ") then (Seq 2, ID A, "world") give one
                    // entry A = "Hello, world"; the second row's ID is ignored.
                    _listData[_listData.Count - 1]._Text = MakeText(_listData[_listData.Count - 1]._Text, Text);
                }
                else
                {
                    SetListItem(out item, ID, Text);
                }
            }
            else
            {
                SetListItem(out item, ID, Text);
            }


            // item stays null only for continuation rows, which were already merged into the
            // previous entry.
            if (item != null)
            {
                _listData.Add(item);
            }
        }
    }

    void SetListItem(out SOLRINIALocalizeData item, string ID, string Text)
    {
        item = new SOLRINIALocalizeData();
        item._ID = ID;
        item._Text = Text;
    }
    string MakeText(string ori, string add)
    {
        _sb.Length = 0;
        _sb.Append(ori);
        _sb.Append(add);
        return _sb.ToString();
    }
    /// <summary>
    /// Linear, case-sensitive search that returns the first matching entry; an unknown ID is
    /// returned as is, so missing keys show up as their own ID.
    /// </summary>
    public string Find(string ID)
    {
        for (int i = 0; i < _listData.Count; i++)
        {
            if (_listData[i]._ID.Equals(ID))
            {
            	return _listData[i]._Text;

            }           
        }
        return ID;
    }


#region Influder Test


    /// <summary>
    /// If the whole input round-trips through the encoding, it is returned unchanged. Otherwise
    /// only the characters that fail the round trip are replaced.
    /// </summary>
    public string GetUnicodeString(string input)
    {
        Encoding TestEncoding = Encoding.GetEncoding(51949);
        
        byte[] bytes = TestEncoding.GetBytes(input);

        string result = TestEncoding.GetString(bytes);

        List<string> unicode = new List<string>();

        string finalresult = string.Empty;

        if (input != result)
        {
            // The loop steps by two over surrogate pairs, so a character outside the BMP yields
            // one entry. This keeps index j in the second loop aligned with this list.
            for (int i = 0; i < input.Length; i += char.IsSurrogatePair(input, i) ? 2 : 1)
            {
                int value = char.ConvertToUtf32(input, i);
                // Entities have no trailing semicolon, so code point 9731 becomes "&#9731".
                unicode.Add(string.Format("&#{0}", value));
            }

            // One entity per code point; each code point is round-tripped alone, as the whole text
            // may come back with another length.
            for (int i = 0, j = 0; i < input.Length; i += char.IsSurrogatePair(input, i) ? 2 : 1, j++)
            {
                string character = char.ConvertFromUtf32(char.ConvertToUtf32(input, i));
                if (character != TestEncoding.GetString(TestEncoding.GetBytes(character)))
                {
                    finalresult += unicode[j];
                }
                else
                {
                    finalresult += character;
                }
            }
        }
        else
        {
            finalresult = input;            
        }


        return finalresult;
    }
#endregion
}
#endregion
