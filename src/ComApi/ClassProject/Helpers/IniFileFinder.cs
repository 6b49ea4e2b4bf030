using System;
using System.IO;

namespace ComApi.ClassProject.Helpers
{
    /// <summary>
    /// End'in bulduğu fyDovecl.ini dosyasını tutar ve değerlerini okur.
    /// </summary>
    public static class IniFileFinder
    {
        /// <summary>
        /// The ini file's own path, as End stores it.
        /// </summary>
        public static string filePath = "";
        /// <summary>
        /// The folder that holds the ini file.
        /// </summary>
        public static string folderPath = "";
        public static bool iniFileFound;

        /// <summary>
        /// Returns the value of key under [section] in the file at filePath, or "" where the
        /// file, the section or the key is missing; names compare ignoring case.
        /// </summary>
        public static string VeriOku(string section, string key)
        {
            if (!File.Exists(filePath))
            {
                return "";
            }
            var inSection = false;
            foreach (var line in File.ReadAllLines(filePath))
            {
                var text = line.Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    inSection = string.Equals(text.Substring(1, text.Length - 2).Trim(), section,
                        StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && text.Contains("="))
                {
                    var equals = text.IndexOf('=');
                    if (string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return text.Substring(equals + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
