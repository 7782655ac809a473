using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace WPFHelper
{
    /// <summary>
    /// A language's string table: one "id=text" line per string. Its handle is what the wrappers
    /// keep as m_hResInstance.
    /// </summary>
    public class CStringTable
    {
        private readonly Dictionary<int, string> m_strings = new Dictionary<int, string>();

        /// <summary>
        /// Reads the table file; lines without an id before '=' are skipped. A missing file gives
        /// an empty table.
        /// </summary>
        public static CStringTable FromFile(string pStrFile)
        {
            CStringTable table = new CStringTable();
            if (!File.Exists(pStrFile))
                return table;
            foreach (string line in File.ReadAllLines(pStrFile))
            {
                int nPos = line.IndexOf('=');
                int nID;
                if (nPos > 0 && int.TryParse(line.Substring(0, nPos).Trim(), out nID))
                    table.m_strings[nID] = line.Substring(nPos + 1).Replace("\\n", "\n");
            }
            return table;
        }

        public IntPtr ToHandle()
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        public string Get(int nID)
        {
            string str;
            return m_strings.TryGetValue(nID, out str) ? str : "";
        }

        /// <summary>
        /// Like the native LoadString: a null handle or an unknown id gives "".
        /// </summary>
        public static string LoadString(IntPtr hResInstance, int nID)
        {
            if (hResInstance == IntPtr.Zero)
                return "";
            return ((CStringTable)GCHandle.FromIntPtr(hResInstance).Target).Get(nID);
        }
    }
}
