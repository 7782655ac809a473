/*
 * Loads a fixed set of numbered XAML resource dictionaries from a folder and hands them out by
 * position. LoadResources must run first; until then, and for any index outside the loaded range,
 * the indexer returns null instead of throwing.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using System.Windows;

namespace WPFHelper
{
    public class CWPFResources : IDisposable
    {
        /// <summary>
        /// Null until LoadResources runs; each LoadResources call replaces it with a fresh
        /// collection.
        /// </summary>
        private Collection<ResourceDictionary> m_pResDicCollections;

        private ResourceDictionary Get(int nIndex, [MarshalAs(UnmanagedType.U1)] bool bByIndex)
        {
            if (m_pResDicCollections == null)
            {
                return null;
            }
            // For example, after loading, index 15 or -1 yields null.
            if (nIndex < 0 || nIndex >= m_pResDicCollections.Count)
            {
                return null;
            }
            return m_pResDicCollections[nIndex];
        }

        public ResourceDictionary this[int nIndex]
        {
            get { return Get(nIndex, true); }
        }

        /// <summary>
        /// Fills the collection with the dictionaries Resource0.xaml .. Resource14.xaml of the
        /// folder; a missing file gives an empty dictionary, so each keeps its index.
        /// </summary>
        public bool LoadResources(string pStrPath)
        {
            m_pResDicCollections = new Collection<ResourceDictionary>();
            for (int i = 0; i < RESOURCE_COUNT; i++)
            {
                // The path is joined directly, so it needs a trailing separator: "C:\res\" gives
                // "C:\res\Resource3.xaml".
                string strFile = pStrPath + "Resource" + i + ".xaml";
                ResourceDictionary dic = new ResourceDictionary();
                if (File.Exists(strFile))
                {
                    ParserContext context = new ParserContext();
                    // Relative references inside the XAML resolve against
                    // WPFHelperSetting.xamlPath, not pStrPath. Its trailing slashes are trimmed
                    // and replaced by one backslash so the base is treated as a folder.
                    context.BaseUri = new Uri(WPFHelperSetting.xamlPath.TrimEnd('\\', '/') + "\\");
                    dic = (ResourceDictionary)WPFObjectCreator.CreateFromFile(strFile, context);
                }
                m_pResDicCollections.Add(dic);
            }
            return true;
        }

        private const int RESOURCE_COUNT = 15;

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
