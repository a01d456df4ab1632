/*
 * Gives application-wide key/value storage: GlobalContext.Context and StateContext.Context both
 * return one static StateContext. Its indexer reads and writes a static dictionary, also exposed
 * as Objects, so the values are shared by every caller in the application domain and are not kept
 * per user or request.
 */
using System;
using System.Collections.Generic;

namespace BriteLio.TimeAttendance.Shared.Contexts
{
    [Serializable]
    public static class GlobalContext
    {
        static GlobalContext()
        {
        }

        public static StateContext Context
        {
            get { return StateContext.Context; }
        }
    }

    [Serializable]
    public class StateContext
    {
        public object this[string key]
        {
            get 
            {
                // A missing key reads as null, so an absent key and a stored null look alike.
                return _objects.ContainsKey(key) ? _objects[key] : null;
            }
            set
            {
                _objects[key] = value;
            }
        }

        public static Dictionary<string, object> Objects
        {
            get { return StateContext._objects; }
        }

        public static StateContext Context
        {
            get
            {
                return StateContext._instance;
            }
        }

        protected static readonly StateContext _instance = new StateContext();
        protected static Dictionary<string, object> _objects = new Dictionary<string, object>();
    }
}
