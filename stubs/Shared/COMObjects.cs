// Stand-in for the maker's COM object helpers (COMObjectAccess, COMObjectToken, COMObjectTypeWrapper,
// COMObjectAccessIterator, COMObjectReference): each object handed out carries a token, and disposing
// the wrapper releases the object when it is a COM object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA
{
    /// <summary>Releases COM objects; plain managed objects need no release.</summary>
    public static class COMObjectReference
    {
        /// <summary>Returns the remaining reference count, 0 for a non-COM or null object.</summary>
        public static int ReleaseComObject(object o, string id)
        {
            if (o == null || !Marshal.IsComObject(o))
                return 0;
            return Marshal.ReleaseComObject(o);
        }
    }

    /// <summary>One reference handed out by an accessor; releasing it frees the object once.</summary>
    public class COMObjectToken
    {
        private object m_Object;

        internal COMObjectToken(string tag, object o, bool enumerated)
        {
            Tag = tag;
            m_Object = o;
            Enumerated = enumerated;
        }

        public string Tag { get; private set; }
        public bool Enumerated { get; private set; }

        public bool Released
        {
            get { return m_Object == null; }
        }

        public void Release()
        {
            object o = m_Object;
            m_Object = null;
            if (o != null)
                COMObjectReference.ReleaseComObject(o, Tag);
        }
    }

    /// <summary>Base of the accessors that hand out tokens for the objects they return.</summary>
    public class COMObjectAccess
    {
        protected static COMObjectToken getToken(string tag, object o, bool enumerated = false)
        {
            return new COMObjectToken(tag, o, enumerated);
        }
    }

    /// <summary>Holds one object and its token; Dispose releases the token.</summary>
    public class COMObjectTypeWrapper<T> : IDisposable
    {
        private readonly T m_Object;
        private readonly COMObjectToken m_Token;

        public COMObjectTypeWrapper(T o, COMObjectToken token)
        {
            m_Object = o;
            m_Token = token;
        }

        protected T COMObject
        {
            get { return m_Object; }
        }

        public void Dispose()
        {
            if (m_Token != null)
                m_Token.Release();
        }
    }

    /// <summary>
    /// Holds a collection and its token, hands out each item in its own wrapper, and releases the
    /// collection on Dispose.
    /// </summary>
    public abstract class COMObjectAccessIterator<T> : COMObjectAccess, IEnumerable<COMObjectTypeWrapper<T>>, IDisposable
    {
        private readonly IEnumerable m_Collection;
        private readonly COMObjectToken m_Token;

        protected COMObjectAccessIterator(IEnumerable collection, COMObjectToken collectionToken)
        {
            m_Collection = collection;
            m_Token = collectionToken;
        }

        protected IEnumerable COMObject
        {
            get { return m_Collection; }
        }

        protected abstract COMObjectTypeWrapper<T> getWrapper(T o, string tag = null);

        public IEnumerator<COMObjectTypeWrapper<T>> GetEnumerator()
        {
            if (m_Collection == null)
                yield break;
            foreach (object o in m_Collection)
            {
                if (o is T)
                    yield return getWrapper((T)o);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            if (m_Token != null)
                m_Token.Release();
        }
    }
}
