using System;
using System.Collections.Generic;
using System.IO;

namespace Autoupdate {
    /// <summary>
    /// A Windows INI file, read and written in managed code. Section and key names match without
    /// regard to case, and a relative path resolves against the current directory.
    /// </summary>
    public class INIFile {
        private string path;

        public INIFile (string path) {
            this.path = path;
        }

        /// <summary>
        /// The value of the key in the section, or "" when the file, the section or the key is missing.
        /// </summary>
        public string Read (string section, string key) {
            List<string> lines = this.Load ();
            int end;
            int index = this.Find (lines, section, key, out end);
            if (index < 0) {
                return "";
            }
            return lines[index].Substring (lines[index].IndexOf ('=') + 1).Trim ();
        }

        /// <summary>
        /// Replaces the value where the key stands, else adds the key at the end of its section, else
        /// adds the section at the end of the file. Every other line stays as it was.
        /// </summary>
        public void Write (string section, string key, string value) {
            List<string> lines = this.Load ();
            int end;
            int index = this.Find (lines, section, key, out end);
            string line = key + "=" + value;
            if (index >= 0) {
                lines[index] = line;
            } else if (end >= 0) {
                lines.Insert (end, line);
            } else {
                lines.Add ("[" + section + "]");
                lines.Add (line);
            }
            File.WriteAllLines (this.path, lines);
        }

        private List<string> Load () {
            if (! File.Exists (this.path)) {
                return new List<string> ();
            }
            return new List<string> (File.ReadAllLines (this.path));
        }

        /// <summary>
        /// Returns the index of the key's line in the first section of that name, or -1. end is the
        /// index after the section's last line that is not blank, or -1 when there is no such section.
        /// </summary>
        private int Find (List<string> lines, string section, string key, out int end) {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++) {
                string line = lines[i].Trim ();
                if (line.StartsWith ("[") && line.Contains ("]")) {
                    if (inSection) {
                        return -1;
                    }
                    inSection = this.Matches (line.Substring (1, line.IndexOf (']') - 1), section);
                    if (inSection) {
                        end = i + 1;
                    }
                    continue;
                }
                if (! inSection || line == "") {
                    continue;
                }
                end = i + 1;
                int equals = line.IndexOf ('=');
                if (equals >= 0 && this.Matches (line.Substring (0, equals), key)) {
                    return i;
                }
            }
            return -1;
        }

        private bool Matches (string name, string wanted) {
            return string.Equals (name.Trim (), wanted, StringComparison.OrdinalIgnoreCase);
        }
    }
}
