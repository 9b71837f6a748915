using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PS2Lunch
{
    /// <summary>
    /// Reads and writes one ini file the way the Windows profile calls do: section and key names
    /// match without regard to case, a missing file or key gives the default, and a write keeps
    /// every other line of the file as it was. The file is created on the first write.
    /// </summary>
    public class cIni
    {
        private string path;
        private List<string> lines = new List<string>();

        public cIni(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                lines.AddRange(File.ReadAllLines(path, Encoding.Default));
            }
        }

        public string GetIniString(string section, string key)
        {
            return GetIniString(section, key, "");
        }

        public string GetIniString(string section, string key, string defaultValue)
        {
            int i = FindKey(section, key);
            if (i < 0)
            {
                return defaultValue ?? "";
            }
            string value = lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
            // A value wrapped in double quotes is handed back without them.
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>
        /// Sets key to value in section, adding the section or key when missing; a null value
        /// removes the key.
        /// </summary>
        public void SetIniString(string section, string key, string value)
        {
            int i = FindKey(section, key);
            if (value == null)
            {
                if (i < 0)
                {
                    return;
                }
                lines.RemoveAt(i);
            }
            else if (i >= 0)
            {
                lines[i] = lines[i].Substring(0, lines[i].IndexOf('=')).TrimEnd() + "=" + value;
            }
            else
            {
                int start = FindSection(section);
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // The new key goes after the section's last non-blank line.
                    int end = start + 1;
                    int insertAt = end;
                    for (; end < lines.Count && !IsSectionLine(lines[end]); end++)
                    {
                        if (lines[end].Trim().Length > 0)
                        {
                            insertAt = end + 1;
                        }
                    }
                    lines.Insert(insertAt, key + "=" + value);
                }
            }
            File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
        }

        public void Close()
        {
            lines.Clear();
        }

        private static bool IsSectionLine(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.IndexOf(']') > 0;
        }

        private int FindSection(string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSectionLine(lines[i]))
                {
                    string t = lines[i].Trim();
                    if (string.Compare(t.Substring(1, t.IndexOf(']') - 1).Trim(), section, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private int FindKey(string section, string key)
        {
            int start = FindSection(section);
            if (start < 0)
            {
                return -1;
            }
            for (int i = start + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && !lines[i].TrimStart().StartsWith(";")
                    && string.Compare(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
