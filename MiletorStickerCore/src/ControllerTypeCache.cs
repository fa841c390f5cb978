/*
 * Holds scanned controller entries keyed by their Request string, looked up without regard to
 * case, plus a flag the factory sets once its scan finishes so later calls skip the scan.
 */
using System;
using System.Collections.Generic;

namespace Miletor.Sticker.Core
{
    internal sealed class ControllerTypeCache
    {
        private bool _initialized;
        private Dictionary<string, RemotingObject> _controllerCache = new Dictionary<string, RemotingObject>(StringComparer.OrdinalIgnoreCase);

        public int Count
        {
            get { return _controllerCache.Count; }
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        public void Initialize()
        {
            _initialized = true;
        }

        public void AddControllerType(RemotingObject controllerType)
        {
            // Indexer assignment overwrites any entry with the same key instead of throwing.
            _controllerCache[controllerType.Request] = controllerType;
        }

        public bool ContainsController(string name)
        {
            return _controllerCache.ContainsKey(name);
        }

        public RemotingObject GetControllerType(string name)
        {
            return _controllerCache[name];
        }
    }
}
