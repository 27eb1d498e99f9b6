// Stand-in for the Bmob cloud SDK: declarations only, so the build compiles (behaviour: issue 6).
using System;

namespace Bmob { class Placeholder { } }
namespace UnityEngine.UI { class Placeholder { } }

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
	public class BmobInput
	{
		public string getString(string name) { return null; }
		public BmobBoolean getBoolean(string name) { return null; }
	}
	public class BmobOutput
	{
		public void Put<V>(string name, V value) { }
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
		public void Get<T>(string tableName, string objectId, Action<T, cn.bmob.exception.BmobException> callback) where T : cn.bmob.io.BmobTable, new() { }
	}
}
