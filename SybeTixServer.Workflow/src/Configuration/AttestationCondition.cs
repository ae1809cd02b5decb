/*
 * Holds one attestation condition as three XML attributes and compares conditions by value, either
 * singly or as arrays in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	// Represents an attestation condition.
	public class AttestationCondition
	{
		// Returns or sets the condition type.
		[XmlAttribute("type")]
		public int Type
		{
			get => _type;
			set => _type = value;
		}

		// Returns or sets the scope.
		[XmlAttribute("scope")]
		public Guid Scope
		{
			get => _guid;
			set => _guid = value;
		}

		// Returns or sets the filter.
		[XmlAttribute("filter")]
		public string Filter
		{
			get => _filter;
			set => _filter = value;
		}

		public override Boolean Equals(Object obj)
		{
			if(obj is AttestationCondition obj2)
				return this.Equals(obj2);

			return false;
		}

		public Boolean Equals(AttestationCondition other)
		{
			// Filter is compared with string ==, so the comparison is case-sensitive and two null
			// filters match.
			return Type == other.Type && Scope == other.Scope && Filter == other.Filter;
		}

		/// <summary>
		/// True when the lengths match and every element of array1 equals some element of array2.
		/// Matches are not used up, so [X,X] against [X,Y] also returns true.
		/// </summary>
		public static Boolean Equals(AttestationCondition[] array1, AttestationCondition[] array2)
		{
			if(array1.Length != array2.Length)
				return false;

			foreach (AttestationCondition item1 in array1)
			{
				bool exist = false;

				foreach (AttestationCondition item2 in array2)
				{
					if (item1.Equals(item2))
					{
						exist = true;
						break;
					}
				}

				if(!exist)
					return false;
			}

			return true;
		}

		
		private int _type;
		private Guid _guid;
		private string _filter;
	}
}
