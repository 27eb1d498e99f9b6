// Stand-in for the Bmob cloud SDK: BmobUnity reads rows from an in-process table store that the host
// fills (Bmob.Tables), through the table class's readFields. Not Bmob's code.
using System;
using System.Collections.Generic;

namespace Bmob
{
	/// <summary>Host side: the cloud's tables, each row's columns kept under table name + objectId.</summary>
	public static class Tables
	{
		internal static Dictionary<string, Dictionary<string, object>> rows = new Dictionary<string, Dictionary<string, object>>();
		static Tables() { UnityEngine.Host.Resetting += () => rows.Clear(); }

		public static void Put(string tableName, string objectId, Dictionary<string, object> columns)
		{
			rows[tableName + "/" + objectId] = new Dictionary<string, object>(columns);
		}
		internal static Dictionary<string, object> Row(string tableName, string objectId)
		{
			Dictionary<string, object> row;
			return rows.TryGetValue(tableName + "/" + objectId, out row) ? row : null;
		}
	}
}

namespace cn.bmob.exception
{
	public class BmobException : Exception { public BmobException(string message) : base(message) { } }
}

namespace cn.bmob.io
{
	public class BmobBoolean
	{
		bool value;
		public BmobBoolean(bool value) { this.value = value; }
		public bool Get() { return value; }
	}
	/// <summary>A row's columns as readFields sees them; a missing column reads as null.</summary>
	public class BmobInput
	{
		Dictionary<string, object> columns;
		internal BmobInput(Dictionary<string, object> columns) { this.columns = columns; }
		object Column(string name) { object v; return columns.TryGetValue(name, out v) ? v : null; }
		public string getString(string name) { object v = Column(name); return v == null ? null : Convert.ToString(v); }
		public BmobBoolean getBoolean(string name)
		{
			object v = Column(name);
			return v == null ? null : v as BmobBoolean ?? new BmobBoolean(Convert.ToBoolean(v));
		}
	}
	public class BmobOutput
	{
		internal Dictionary<string, object> columns = new Dictionary<string, object>();
		public void Put<V>(string name, V value) { columns[name] = value; }
	}
	public class BmobTable
	{
		public virtual void readFields(BmobInput input) { }
		public virtual void write(BmobOutput output, bool all) { }
	}
}

namespace cn.bmob.api
{
	public class BmobUnity : UnityEngine.MonoBehaviour
	{
		/// <summary>Reads the row into a new T and calls back with it, or with a BmobException when there is no such row.</summary>
		public void Get<T>(string tableName, string objectId, Action<T, cn.bmob.exception.BmobException> callback) where T : cn.bmob.io.BmobTable, new()
		{
			Dictionary<string, object> row = Bmob.Tables.Row(tableName, objectId);
			if (row == null)
			{
				callback(null, new cn.bmob.exception.BmobException("object not found for " + tableName + "/" + objectId));
				return;
			}
			T table = new T();
			table.readFields(new cn.bmob.io.BmobInput(row));
			callback(table, null);
		}
	}
}
