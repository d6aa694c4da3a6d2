// Stand-in for Unity's Java bridge on the phone: there is no Java here, so each call is logged and answers its type's default (a fresh AndroidJavaObject for object results).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) Log("new", args);
		}

		/// <summary>An object that a call answered with; it is not logged as created.</summary>
		AndroidJavaObject(Type answerOf, string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Log(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return Answer<T>(methodName); }

		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return Answer<T>(methodName); }

		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return Answer<T>(fieldName); }

		public void Dispose() { }

		void Log(string member, object[] args)
		{
			string list = args == null ? string.Empty : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
			Debug.Log("AndroidJava: " + className + "." + member + list);
		}

		T Answer<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(typeof(T), className + "." + member);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
