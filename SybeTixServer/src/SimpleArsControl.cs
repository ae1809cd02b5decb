using System.Collections.Generic;

namespace SybeTixServer
{
	internal class SimpleArsControl : ArsControl
	{
		internal SimpleArsControl(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return name; }
		}

		public override string Value
		{
			// Returns the last value, or an empty string if there is none; setting replaces all
			// values with the one given.
			get { return (values.Count == 0) ? string.Empty : values[values.Count - 1]; }
			set
			{
				values.Clear();
				values.Add(value);
			}
		}

		public override IList<string> Values
		{
			get { return values; }
		}

		public override ArsControl Clone()
		{
			// The cast requires Create to return a SimpleArsControl; the clone gets its own list
			// of the same value strings.
			var result = (SimpleArsControl)Create(string.Copy(name));
			foreach (string v in values)
			{
				result.values.Add(v);
			}
			return result;
		}

		private readonly string name;
		private readonly List<string> values = new List<string>();
	}
}
