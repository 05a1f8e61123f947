using System;

/// <summary>
/// One lazily made instance of T; T's constructor is private, so it is called by reflection.
/// </summary>
public abstract class Singleton<T> where T : class
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Activator.CreateInstance(typeof(T), true);
			}
			return instance;
		}
	}
}
