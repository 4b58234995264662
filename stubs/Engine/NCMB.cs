// Stand-in for the NCMB cloud datastore SDK: only the members this game's scripts call, over a local JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace NCMB
{
	public class NCMBException : Exception
	{
	}

	public class NCMBObject
	{
		internal string className;
		internal string objectId;
		internal Dictionary<string, object> values = new Dictionary<string, object>();

		public NCMBObject(string className)
		{
			this.className = className;
		}

		public object this[string key]
		{
			get { return values[key]; }
			set { values[key] = value; }
		}

		// A new record the first time, an update of the same record after that.
		public void SaveAsync()
		{
			Dictionary<string, object> store = NCMBStore.Load();
			object records;
			if (!store.TryGetValue(className, out records))
				store[className] = records = new Dictionary<string, object>();
			if (objectId == null)
				objectId = Guid.NewGuid().ToString("N");
			((Dictionary<string, object>)records)[objectId] = values;
			NCMBStore.Save(store);
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		string className;
		Dictionary<string, object> conditions = new Dictionary<string, object>();

		public NCMBQuery(string className)
		{
			this.className = className;
		}

		public NCMBQuery<T> WhereEqualTo(string key, object value)
		{
			conditions[key] = value;
			return this;
		}

		// Calls back at once with the stored objects of this class that meet every condition.
		public void FindAsync(Action<List<T>, NCMBException> callback)
		{
			List<T> found = new List<T>();
			object records;
			if (NCMBStore.Load().TryGetValue(className, out records))
			{
				foreach (KeyValuePair<string, object> record in (Dictionary<string, object>)records)
				{
					Dictionary<string, object> values = (Dictionary<string, object>)record.Value;
					bool match = true;
					foreach (KeyValuePair<string, object> c in conditions)
					{
						object v;
						if (!values.TryGetValue(c.Key, out v) || !Equals(v, c.Value))
							match = false;
					}
					if (match)
						found.Add((T)new NCMBObject(className) { objectId = record.Key, values = values });
				}
			}
			callback(found, null);
		}
	}

	// The datastore: { className: { objectId: { key: value } } } in NCMB.json under persistentDataPath.
	static class NCMBStore
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "NCMB.json"); } }

		public static Dictionary<string, object> Load()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<string, object>();
			return MiniJSON.Json.Deserialize(File.ReadAllText(FilePath)) as Dictionary<string, object> ?? new Dictionary<string, object>();
		}

		public static void Save(Dictionary<string, object> store)
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}
	}
}
