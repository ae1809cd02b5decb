/*
 * Read-only record of one attribute change: its name, operation and type, its values as strings,
 * and whether those values are encrypted. Everything is stored as passed in. Values keeps the
 * caller's sequence rather than a copy, so later changes to that sequence show through.
 */
using System.Collections.Generic;
using SybeTixServer;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class AttributeChangeInfo : IAttributeChangeInfo
	{
		public AttributeChangeInfo(string name, ArsAttributeOperation operation, ArsAttributeType type, IEnumerable<string> values, bool encrypted)
		{
			this.name = name;
			this.operation = operation;
			this.type = type;
			this.values = values;
			this.encrypted = encrypted;
		}

		public string Name
		{
			get { return name; }
		}

		public ArsAttributeOperation Operation
		{
			get { return operation; }
		}

		public ArsAttributeType Type
		{
			get { return type; }
		}

		public IEnumerable<string> Values
		{
			get { return values; }
		}

		public bool Encrypted
		{
			get { return encrypted; }
		}

		private readonly string name;
		private readonly ArsAttributeOperation operation;
		private readonly ArsAttributeType type;
		private readonly IEnumerable<string> values;
		private readonly bool encrypted;
	}
}
