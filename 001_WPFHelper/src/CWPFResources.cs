using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;

namespace WPFHelper
{
    public class CWPFResources : IDisposable
    {
        private Collection<ResourceDictionary> m_pResDicCollections;

        private ResourceDictionary Get(int nIndex, [MarshalAs(UnmanagedType.U1)] bool bByIndex)
        {
            var resourcedictionaries = m_pResDicCollections;
            // A null collection is treated like an empty one, so every index yields null rather
            // than throwing.
            if (resourcedictionaries == null)
            {
                return null;
            }
            // Negative or past-the-end positions return null instead of letting the collection
            // throw.
            if (nIndex < 0 || nIndex >= resourcedictionaries.Count)
            {
                return null;
            }
            return m_pResDicCollections[nIndex];
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Skips finalization, since disposal has already run.
            GC.SuppressFinalize((object)this);
        }
    }
}
