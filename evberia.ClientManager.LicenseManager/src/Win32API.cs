using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace evberia.ClientManager.LicenseManager
{
    /// <summary>
    /// The INI file functions of kernel32 (Get/WritePrivateProfileString, GetPrivateProfileInt),
    /// written in managed code so that they work on every platform.
    /// Sections and keys are case-insensitive; values are trimmed and lose their enclosing quotes.
    /// </summary>
    internal static class Win32API
    {
        /// <summary>
        /// Copies the value of key in section (or def if missing) into retVal, replacing its content
        /// and cut to size - 1 characters; returns the number of characters copied.
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def,
            StringBuilder retVal, int size, string filePath)
        {
            string value = ReadValue(section, key, filePath) ?? def ?? "";
            if (value.Length > size - 1)
            {
                value = value.Substring(0, Math.Max(0, size - 1));
            }
            retVal.Length = 0;
            retVal.Append(value);
            return value.Length;
        }

        /// <summary>
        /// The leading number of the value of key in section, 0 if it does not start with one,
        /// def if the key is missing.
        /// </summary>
        public static uint GetPrivateProfileInt(string section, string key, int def, string filePath)
        {
            string value = ReadValue(section, key, filePath);
            if (value == null)
            {
                return (uint)def;
            }
            int end = value.StartsWith("-") ? 1 : 0;
            while (end < value.Length && char.IsDigit(value[end]))
            {
                end++;
            }
            long number;
            long.TryParse(value.Substring(0, end), out number);
            return (uint)number;
        }

        /// <summary>
        /// Sets key in section to value, adding the section or key if missing; creates the file if needed.
        /// </summary>
        public static bool WritePrivateProfileString(string section, string key, string value, string filePath)
        {
            List<string> lines = File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath)) : new List<string>();
            string entry = key + "=" + value;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    if (insertAt >= 0)
                    {
                        break;
                    }
                    if (IsSection(line, section))
                    {
                        insertAt = i + 1;
                    }
                }
                else if (insertAt >= 0)
                {
                    if (IsKey(line, key))
                    {
                        lines[i] = entry;
                        File.WriteAllLines(filePath, lines.ToArray());
                        return true;
                    }
                    if (line.Length > 0)
                    {
                        insertAt = i + 1;
                    }
                }
            }
            if (insertAt < 0)
            {
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, entry);
            File.WriteAllLines(filePath, lines.ToArray());
            return true;
        }

        private static string ReadValue(string section, string key, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(filePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    inSection = IsSection(line, section);
                }
                else if (inSection && IsKey(line, key))
                {
                    string value = line.Substring(line.IndexOf('=') + 1).Trim();
                    if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                    {
                        value = value.Substring(1, value.Length - 2);
                    }
                    return value;
                }
            }
            return null;
        }

        private static bool IsSection(string line, string section)
        {
            int end = line.IndexOf(']');
            return end > 0 && string.Equals(line.Substring(1, end - 1).Trim(), section, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKey(string line, string key)
        {
            int eq = line.IndexOf('=');
            return eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
