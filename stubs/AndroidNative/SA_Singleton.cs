// Stand-in for the Android Native plug-in's singleton access: one plain instance per type.
public static class SA_Singleton<T> where T : class, new()
{
	static T _instance;
	public static T instance { get { return _instance ?? (_instance = new T()); } }
}
