/// <summary>
/// Shares one T, created through Activator in a nested static class, via Instance.
/// </summary>
public class SingleInstance<T>
{

	private static class SingletonCreator
	{
		internal static readonly T instance = System.Activator.CreateInstance<T>();
	}

	public static T Instance
	{
		get
		{
			return SingletonCreator.instance;
		}
	}

}
