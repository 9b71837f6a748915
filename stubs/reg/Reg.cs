// Stand-in for Windows' reg.exe, for the two calls the launcher makes:
//   Reg export <key> <file>   writes the key, its subkeys and values as .reg text
//   Reg import <file>         writes such a file's keys and values back
// through Mono's registry (Microsoft.Win32.Registry). Mono eats the backslashes of an unquoted
// argument (HKCU\Software\X arrives as HKCUSoftwareX), so a key that isn't found as given is
// rebuilt by matching it against the keys that exist. File paths may use "\".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

static class Reg
{
    static readonly string[][] Hives = {
        new[] { "HKEY_CURRENT_USER", "HKCU" }, new[] { "HKEY_LOCAL_MACHINE", "HKLM" },
    };

    static RegistryKey Hive(string name)
    {
        return name == "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
    }

    /// <summary>Splits "HIVE\path" (or the glued form) into the hive's long name and the path.</summary>
    static bool Resolve(string key, out string hive, out string path)
    {
        foreach (string[] h in Hives)
        {
            foreach (string prefix in h)
            {
                if (key.StartsWith(prefix + "\\", StringComparison.OrdinalIgnoreCase))
                {
                    hive = h[0];
                    path = key.Substring(prefix.Length + 1);
                    return true;
                }
                if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    hive = h[0];
                    path = Rebuild(Hive(hive), key.Substring(prefix.Length));
                    return path != null;
                }
            }
        }
        hive = path = null;
        return false;
    }

    /// <summary>Finds the existing subkey path whose names, joined without separators, are glued.</summary>
    static string Rebuild(RegistryKey parent, string glued)
    {
        if (glued.Length == 0) return "";
        foreach (string name in parent.GetSubKeyNames())
        {
            if (glued.StartsWith(name, StringComparison.OrdinalIgnoreCase))
            {
                using (RegistryKey sub = parent.OpenSubKey(name))
                {
                    string rest = Rebuild(sub, glued.Substring(name.Length));
                    if (rest != null) return rest.Length == 0 ? name : name + "\\" + rest;
                }
            }
        }
        return null;
    }

    static string Quote(string s)
    {
        return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    static string Hex(string kind, byte[] data)
    {
        return kind + ":" + string.Join(",", data.Select(b => b.ToString("x2")));
    }

    static void Export(RegistryKey key, string fullName, StringBuilder sb)
    {
        sb.Append("\r\n[").Append(fullName).Append("]\r\n");
        foreach (string name in key.GetValueNames())
        {
            object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            string text;
            switch (key.GetValueKind(name))
            {
                case RegistryValueKind.DWord: text = "dword:" + ((int)value).ToString("x8"); break;
                case RegistryValueKind.QWord: text = Hex("hex(b)", BitConverter.GetBytes((long)value)); break;
                case RegistryValueKind.Binary: text = Hex("hex", (byte[])value); break;
                case RegistryValueKind.MultiString: text = Hex("hex(7)", Encoding.Unicode.GetBytes(string.Join("\0", (string[])value) + "\0\0")); break;
                case RegistryValueKind.ExpandString: text = Hex("hex(2)", Encoding.Unicode.GetBytes(value + "\0")); break;
                default: text = Quote(Convert.ToString(value)); break;
            }
            sb.Append(name.Length == 0 ? "@" : Quote(name)).Append('=').Append(text).Append("\r\n");
        }
        foreach (string sub in key.GetSubKeyNames())
        {
            using (RegistryKey child = key.OpenSubKey(sub))
            {
                Export(child, fullName + "\\" + sub, sb);
            }
        }
    }

    static string Unquote(string s, ref int i)
    {
        StringBuilder sb = new StringBuilder();
        for (i++; i < s.Length && s[i] != '"'; i++)
        {
            if (s[i] == '\\' && i + 1 < s.Length) i++;
            sb.Append(s[i]);
        }
        i++;
        return sb.ToString();
    }

    static int Import(string file)
    {
        List<string> lines = new List<string>();
        foreach (string raw in File.ReadAllLines(file))
        {
            string line = raw.TrimEnd();
            if (lines.Count > 0 && lines[lines.Count - 1].EndsWith("\\") && !lines[lines.Count - 1].EndsWith("\\\\\""))
                lines[lines.Count - 1] = lines[lines.Count - 1].TrimEnd('\\') + line.Trim();
            else
                lines.Add(line);
        }
        if (lines.Count == 0 || !lines[0].StartsWith("Windows Registry Editor") && !lines[0].StartsWith("REGEDIT4"))
        {
            Console.Error.WriteLine("ERROR: The specified file is not a registry file.");
            return 1;
        }
        RegistryKey current = null;
        foreach (string line in lines.Skip(1))
        {
            if (line.StartsWith("["))
            {
                if (current != null) current.Close();
                string hive, path;
                // A "[-KEY]" line, which reg import treats as deleting that key, keeps its leading
                // "-" after the trim, fails to resolve here and ends the whole import with 1.
                if (!Resolve(line.Trim('[', ']'), out hive, out path)) return 1;
                current = Hive(hive).CreateSubKey(path);
                continue;
            }
            if (current == null || line.Length == 0) continue;
            int i = 0;
            string name = line[0] == '@' ? "" : Unquote(line, ref i);
            if (line[0] == '@') i = 1;
            string data = line.Substring(i + 1);
            // A value written as "name"=-, which reg import deletes, matches none of these
            // branches in this stub and is skipped.
            if (data.StartsWith("\""))
            {
                int j = 0;
                current.SetValue(name, Unquote(data, ref j), RegistryValueKind.String);
            }
            else if (data.StartsWith("dword:"))
            {
                current.SetValue(name, unchecked((int)uint.Parse(data.Substring(6), NumberStyles.HexNumber)), RegistryValueKind.DWord);
            }
            else if (data.StartsWith("hex"))
            {
                string kind = data.Substring(0, data.IndexOf(':'));
                byte[] bytes = data.Substring(kind.Length + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(b => byte.Parse(b.Trim(), NumberStyles.HexNumber)).ToArray();
                switch (kind)
                {
                    case "hex(b)": current.SetValue(name, BitConverter.ToInt64(bytes, 0), RegistryValueKind.QWord); break;
                    case "hex(7)": current.SetValue(name, Encoding.Unicode.GetString(bytes).TrimEnd('\0').Split('\0'), RegistryValueKind.MultiString); break;
                    case "hex(2)": current.SetValue(name, Encoding.Unicode.GetString(bytes).TrimEnd('\0'), RegistryValueKind.ExpandString); break;
                    default: current.SetValue(name, bytes, RegistryValueKind.Binary); break;
                }
            }
        }
        if (current != null) current.Close();
        Console.WriteLine("The operation completed successfully.");
        return 0;
    }

    static int Main(string[] args)
    {
        try
        {
            // reg.exe export also takes a trailing /y to overwrite without asking. This stub
            // accepts exactly three arguments, so /y gives the syntax error, and an existing file
            // is always overwritten without a prompt.
            if (args.Length == 3 && args[0].Equals("export", StringComparison.OrdinalIgnoreCase))
            {
                string hive, path;
                RegistryKey key = Resolve(args[1], out hive, out path) ? Hive(hive).OpenSubKey(path) : null;
                if (key == null)
                {
                    Console.Error.WriteLine("ERROR: The system was unable to find the specified registry key or value.");
                    return 1;
                }
                StringBuilder sb = new StringBuilder("Windows Registry Editor Version 5.00\r\n");
                Export(key, hive + "\\" + path, sb);
                File.WriteAllText(args[2].Replace('\\', '/'), sb.Append("\r\n").ToString(), Encoding.Unicode);
                Console.WriteLine("The operation completed successfully.");
                return 0;
            }
            if (args.Length == 2 && args[0].Equals("import", StringComparison.OrdinalIgnoreCase))
            {
                return Import(args[1].Replace('\\', '/'));
            }
            Console.Error.WriteLine("ERROR: Invalid syntax. Use: Reg export KEY FILE | Reg import FILE");
            return 1;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("ERROR: " + e.Message);
            return 1;
        }
    }
}
