namespace SybeTixServer
{
	/// <summary>
	/// One shared empty array per element type, for fields and results that are never null.
	/// </summary>
	public static class EmptyArray<T>
	{
		public static readonly T[] Instance = new T[0];
	}
}
