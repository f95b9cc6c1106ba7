/*
 * VersionConsumer holds a Version<T> wrapper for its current object and replaces the wrapper only
 * when a different object is assigned. VersionStandalone makes the base newVersion public, and
 * VersionStandaloneContainer lazily creates one of them per key.
 */
using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class VersionConsumer<T> where T : IVersion
    {
        Version<T> _currentVersion;
        public T obj
        {
            get { return _currentVersion == null ? default(T) : _currentVersion.obj; }
            set
            {
                if (value != null)
                {
                    // Assigning an object that Equals the held one keeps the existing wrapper and
                    // its state. Assigning a different one starts a fresh wrapper.
                    if (_currentVersion == null) _currentVersion = value.version<T>();
                    else if (!(_currentVersion.obj.Equals(value))) _currentVersion = value.version<T>();
                }
                else _currentVersion = null;
            }
        }
        /// <summary>
        /// False when no object is held. Otherwise it is the wrapper's current flag.
        /// </summary>
        public bool current { get { return _currentVersion == null ? false : _currentVersion.current; } }
        public VersionConsumer(T obj) { this.obj = obj; }
    }

    public class VersionStandalone : VersionBase
    {
        public new void newVersion() { base.newVersion(); }
    }

    public class VersionStandaloneContainer<T>
    {
        Dictionary<T, VersionStandalone> versionsByTKey = new Dictionary<T, VersionStandalone>();
        /// <summary>
        /// Creates and stores a version the first time a key is seen, so later calls with that key
        /// return the same instance.
        /// </summary>
        public VersionStandalone get(T key)
        {
            VersionStandalone version = null;
            if (!versionsByTKey.TryGetValue(key, out version))
            {
                version = new VersionStandalone();
                versionsByTKey.Add(key, version);
            }
            return version;
        }
        public void newVersion(T key) { get(key).newVersion(); }
    }
}
