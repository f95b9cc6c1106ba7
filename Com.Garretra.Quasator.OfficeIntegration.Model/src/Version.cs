/*
 * Version<T> remembers the last version number it saw of an IVersion object and reports whether
 * that object has changed since. VersionBase supplies a counter that subclasses raise through
 * newVersion.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Tracks whether a versioned object has changed since it was last seen.
    /// </summary>
    public class Version<T> where T : IVersion
    {
        T _obj;
        public T obj { get { return _obj; } }

        /// <summary>
        /// -1 means the object has not been synced yet.
        /// </summary>
        int _version = -1;
        public bool current { get { return _version == _obj.currentVersion; } }

        public bool initialDirty { get { return _version == (-1); } }

        /// <summary>
        /// With initialDirty true, the stored -1 makes current false for a VersionBase object,
        /// whose counter starts at 0, until update runs.
        /// </summary>
        public Version(T obj, bool initialDirty = true)
        {
            _obj = obj;
            if (!initialDirty)
            {
                _version = obj.currentVersion;
            }
        }
        /// <summary>
        /// Returns true once for each change and syncs, so a second call returns false until the
        /// object changes again.
        /// </summary>
        public bool update()
        {
            if (current) { return false; }
            _version = _obj.currentVersion;
            return true;
        }
    }

    public class VersionBase : IVersion
    {
        private int _version;
        protected void newVersion() { _version++; }

        /// <summary>
        /// XmlIgnore keeps this derived value out of the serialized XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int currentVersion { get { return getCurrentVersion(); } }

        /// <summary>
        /// Virtual, so a subclass can report a version computed some other way.
        /// </summary>
        protected virtual int getCurrentVersion()
        {
            return _version;
        }
    }

}
