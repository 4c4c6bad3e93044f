/*
 * Builds and caches a per-type map from field names to FieldInfo, covering public and non-public
 * instance fields. Auto-property backing fields are listed under their property name. Lookup
 * returns the cached entry or builds a new one, and RemoveCache or Clear forces the map to be
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MsgPack
{
	public static class ReflectionCache
	{
		static Dictionary<Type, ReflectionCacheEntry> _cache = new Dictionary<Type, ReflectionCacheEntry> ();

		public static ReflectionCacheEntry Lookup(Type type)
		{
			lock (_cache) {
				ReflectionCacheEntry entry;
				if (_cache.TryGetValue (type, out entry)) {
					return entry;
				}
			}
			
			// The entry is built outside the lock, so two threads that miss at the same time each
			// build one and the later store replaces the earlier; both come from the same type.
			var newEntry = new ReflectionCacheEntry(type);
			
			lock (_cache) {
				_cache [type] = newEntry;
			}
			return newEntry;
		}

		public static void RemoveCache(Type type)
		{
			lock (_cache) {
				_cache.Remove(type);
			}
		}

		public static void Clear()
		{
			lock (_cache) {
				_cache.Clear();
			}
		}
	}

	public class ReflectionCacheEntry
	{
		const BindingFlags FieldBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField | BindingFlags.SetField;
		public IDictionary<string, FieldInfo> FieldMap { get; private set; }

		public ReflectionCacheEntry (Type t)
		{
			var fields = t.GetFields (FieldBindingFlags);
			IDictionary<string, FieldInfo> fieldMap = new Dictionary<string, FieldInfo> (fields.Length);
			for (var i = 0; i < fields.Length; i++) {
				var info = fields [i];
				// Process compiler generated backed field.
				var name = info.Name;
				// Backing fields are named like "<Count>k__BackingField": closeIndex is 6 and
				// Substring(1, 5) gives "Count"; a closeIndex of 1, as in "<>...", leaves the name
				// unchanged.
				if (name [0] == '<') {
					var closeIndex = name.IndexOf ('>');
					if (closeIndex > 1) {
						name = name.Substring (1, closeIndex - 1);
					}
				}
				// Indexer assignment means that when two fields reduce to the same name, the one
				// later in the array replaces the earlier one instead of throwing.
				fieldMap [name] = info;
			}
			FieldMap = fieldMap;
		}
	}
}
