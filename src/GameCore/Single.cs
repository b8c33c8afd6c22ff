namespace GameCore
{
	/// <summary>
	/// One instance per type, made on first read.
	/// </summary>
	public class Single<T> where T : new()
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null) instance = new T();
				return instance;
			}
		}
	}
}
