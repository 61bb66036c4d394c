/*
 * Holds an INI file as case-insensitive sections of case-insensitive keys, loaded once by the
 * constructor and written back whole by Save. Every read goes through Read, which never creates a
 * section. The typed reads fall back to the default when the key is missing or its text does not
 * parse, and with populate on they store that default so the next Save writes it out. All values
 * are kept as text, so booleans and ints go out through ToString and come back through TryParse.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrimeRio.Settings
{
    /// <summary>
    /// A plain INI file: [Section] lines and Key=Value lines. It is read when made (a missing file
    /// is an empty one), writes change it in memory and Save writes the whole file. With populate
    /// on, a read of a missing or unreadable key writes its default in.
    /// </summary>
    public class SettingsFile
    {
        private string FilePath;
        private bool Populate;
        private Dictionary<string, Dictionary<string, string>> Sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public SettingsFile(string Path)
        {
            FilePath = Path;
            if (!File.Exists(FilePath))
                return;

            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(FilePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A header switches the target section even when it holds no keys, and
                    // GetSection creates it, so an empty section is kept and written back by Save.
                    // Key lines that come before the first header are dropped.
                    section = GetSection(line.Substring(1, line.Length - 2).Trim());
                }
                else if (section != null && line.Contains("=") && !line.StartsWith(";"))
                {
                    // The split is at the first '=', so "a = b=c" gives key "a" and value "b=c".
                    // When a key appears twice in a section, the later line overwrites the earlier
                    // one.
                    int split = line.IndexOf('=');
                    section[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
        }

        public void SetPopulate(bool populate)
        {
            Populate = populate;
        }

        private Dictionary<string, string> GetSection(string Section)
        {
            Dictionary<string, string> section;
            // Names match ignoring case, so [Video] and [video] share one dictionary, which keeps
            // the spelling seen first.
            if (!Sections.TryGetValue(Section, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                Sections[Section] = section;
            }
            return section;
        }

        private string Read(string Section, string Key)
        {
            Dictionary<string, string> section;
            string value;
            if (Sections.TryGetValue(Section, out section) && section.TryGetValue(Key, out value))
                return value;
            return null;
        }

        public string ReadString(string Section, string Key, string Default)
        {
            string value = Read(Section, Key);
            if (value != null)
                return value;

            if (Populate) WriteString(Section, Key, Default);
            return Default;
        }

        public bool ReadBoolean(string Section, string Key, bool Default)
        {
            bool value;
            if (bool.TryParse(Read(Section, Key), out value))
                return value;

            // This path is also taken when the stored text is not a boolean, such as "yes". With
            // populate on, that text is then replaced by the default.
            if (Populate) WriteBoolean(Section, Key, Default);
            return Default;
        }

        public int ReadInt(string Section, string Key, int Default)
        {
            int value;
            if (int.TryParse(Read(Section, Key), out value))
                return value;

            if (Populate) WriteInt(Section, Key, Default);
            return Default;
        }

        public void WriteString(string Section, string Key, string Value)
        {
            GetSection(Section)[Key] = Value;
        }

        public void WriteBoolean(string Section, string Key, bool Value)
        {
            WriteString(Section, Key, Value.ToString());
        }

        public void WriteInt(string Section, string Key, int Value)
        {
            WriteString(Section, Key, Value.ToString());
        }

        public void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in Sections)
            {
                lines.Add("[" + section.Key + "]");
                foreach (KeyValuePair<string, string> pair in section.Value)
                    lines.Add(pair.Key + "=" + pair.Value);
                lines.Add("");
            }
            // Comment lines and key lines outside any section were never stored, so they are not
            // in the rewritten file.
            File.WriteAllLines(FilePath, lines);
        }
    }
}
