// Stand-in for the phone's Java side: a call is only logged, as "android: <class>.<field>.<method>()".
namespace UnityEngine {
	public class AndroidJavaObject {
		internal string path;

		public void Call(string methodName, params object[] args) { Debug.Log("android: " + path + "." + methodName + "()"); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { path = className; }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() {
			T field = new T();
			field.path = path + "." + fieldName;
			return field;
		}
	}
}
