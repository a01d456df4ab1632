/*
 * Gives one process-wide key-value store: the single instance and the static Objects property both
 * reach the same static dictionary. The indexer returns null for a missing key instead of
 * throwing, and setting a key adds or overwrites it.
 */
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared
{
    public class StateContext
	{
        public static StateContext Context
		{
			get
			{
				return _instance;
			}
		}

		public static Dictionary<string, object> Objects
		{
			get
			{
				return _objects;
			}
		}

		public object this[string key]
		{
			get
			{
				if (!_objects.ContainsKey(key))
				    return null;

                return _objects[key];    
				
			}

			set
			{
				_objects[key] = value;
			}


		}

		protected static readonly StateContext _instance = new StateContext();
		protected static Dictionary<string, object> _objects = new Dictionary<string, object>();
	}
}
