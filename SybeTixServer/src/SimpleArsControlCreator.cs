/*
 * Singleton factory: the private constructor keeps Instance the only object, and Create returns a
 * new SimpleArsControl with the given name and no values.
 */
namespace SybeTixServer
{
	/// <summary>
	/// A simple implementation of the <see cref="IArsControlCreate"/> interface.
	/// </summary>
	public class SimpleArsControlCreator : IArsControlCreate
	{
		public static IArsControlCreate Instance
		{
			get { return instance; }
		}

		#region IArsControlCreate implementation
		public ArsControl Create(string name)
		{
			return new SimpleArsControl(name);
		}
		#endregion

		private static readonly IArsControlCreate instance = new SimpleArsControlCreator();

		private SimpleArsControlCreator()
		{
		}
	}
}
