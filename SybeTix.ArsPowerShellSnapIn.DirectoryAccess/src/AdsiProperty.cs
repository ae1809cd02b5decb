/*
 * Immutable name and value sequence for one attribute. The values are stored as passed, without a
 * copy or a null check.
 */
using System.Collections;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiProperty : IProperty
	{
		private readonly string _name;
		private readonly IEnumerable _values;

		public AdsiProperty(string name, IEnumerable values)
		{
			_name = name;
			_values = values;
		}

		public string Name
		{
			get { return _name; }
		}

		public IEnumerable Values
		{
			get{ return _values; }
		}
	}
}
