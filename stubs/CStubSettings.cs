// Stand-in for the native program's registry settings: one "key=value" file, settings.ini, beside
// the program. The stand-ins read their folders, lists and modes from it.
using System;
using System.Collections.Generic;
using System.IO;

internal static class CStubSettings
{
    private static Dictionary<string, string> s_values;
    private static string s_strFile;

    /// <summary>settings.ini beside the program, unless a test points elsewhere first.</summary>
    public static string FilePath
    {
        get { return s_strFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini"); }
        set { s_strFile = value; s_values = null; }
    }

    private static Dictionary<string, string> Values
    {
        get
        {
            if (s_values == null)
            {
                s_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int nPos = line.IndexOf('=');
                        if (nPos > 0 && !line.StartsWith(";"))
                            s_values[line.Substring(0, nPos).Trim()] = line.Substring(nPos + 1).Trim();
                    }
                }
            }
            return s_values;
        }
    }

    public static string Get(string strKey, string strDefault)
    {
        string strValue;
        return Values.TryGetValue(strKey, out strValue) && strValue.Length > 0 ? strValue : strDefault;
    }

    public static int GetInt(string strKey, int nDefault)
    {
        int nValue;
        return int.TryParse(Get(strKey, null), out nValue) ? nValue : nDefault;
    }

    /// <summary>The value split at '|', empty parts left out; a missing key gives none.</summary>
    public static string[] GetList(string strKey)
    {
        return Get(strKey, "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>Stores the value and writes the file again, keeping its other lines.</summary>
    public static void Set(string strKey, string strValue)
    {
        Values[strKey] = strValue;
        List<string> lines = File.Exists(FilePath) ? new List<string>(File.ReadAllLines(FilePath)) : new List<string>();
        int nIndex = lines.FindIndex(l => l.IndexOf('=') > 0 && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), strKey, StringComparison.OrdinalIgnoreCase));
        if (nIndex >= 0)
            lines[nIndex] = strKey + "=" + strValue;
        else
            lines.Add(strKey + "=" + strValue);
        File.WriteAllLines(FilePath, lines);
    }
}
