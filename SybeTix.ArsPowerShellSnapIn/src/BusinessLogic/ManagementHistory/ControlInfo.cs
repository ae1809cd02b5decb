/*
 * Immutable holder for one request control's ID, source, value and encrypted flag; the constructor
 * stores all four and the read-only properties return them as given.
 */
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class ControlInfo : IControlInfo
	{
		public ControlInfo(string id, string source, string value, bool encrypted)
		{
			this.id = id;
			this.source = source;
			this.value = value;
			this.encrypted = encrypted;
		}

		public string ID
		{
			get { return id; }
		}

		public string Source
		{
			get { return source; }
		}

		public string Value
		{
			get { return value; }
		}

		public bool Encrypted
		{
			get { return encrypted; }
		}

		private readonly string id;
		private readonly string source;
		/// <summary>
		/// Holds only the first value ControlInfoBuilder picked, or null when the control carried
		/// none.
		/// </summary>
		private readonly string value;
		private readonly bool encrypted;
	}
}
