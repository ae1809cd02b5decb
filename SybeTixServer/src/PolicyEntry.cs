using System;
using System.Collections.ObjectModel;

namespace SybeTixServer {
	/// <summary>
	/// Represents a policy entry in the policy list.
	/// </summary>
	public class PolicyEntry {

		/// <summary>
		/// Type is not checked against PolicyNames, so any string, including null, is accepted.
		/// </summary>
		private string _type;
		private Guid _policyObjectGuid;
		/// <summary>
		/// The collection is created once and is readonly. Callers change its contents through
		/// Parameters but cannot replace the collection itself.
		/// </summary>
		private readonly PolicyParameterCollection _parameters = new PolicyParameterCollection();
		
		/// <summary>
		/// Instantiates the PolicyEntry class.
		/// </summary>
		public PolicyEntry( string type, Guid policyObjectGuid ) {
			_type = type;
			_policyObjectGuid = policyObjectGuid;
		}

		/// <summary>
		/// Gets the type of this policy entry.
		/// </summary>
		public string Type {
			get { return _type; }
		}

		/// <summary>
		/// Gets the parameter collection.
		/// </summary>
		public PolicyParameterCollection Parameters {		
			get { return _parameters; }
		}

		/// <summary>
		/// Gets the GUID of the policy object.
		/// </summary>
		public Guid PolicyObjectGuid {
			get { return _policyObjectGuid;  }
		}

		/// <summary>
		/// Creates new policy definition object.
		/// </summary>
		public static PolicyEntry Create( string type, PolicyParameterCollection parameterCollection, Guid policyObjectGuid ) {
			// Builds an entry and copies each parameter into the entry's own collection.
			// Parameters added to parameterCollection afterwards do not appear on the entry. The
			// parameter objects themselves are shared, not cloned. A null parameterCollection
			// throws NullReferenceException in the loop. An empty one gives an entry with no
			// parameters.
			PolicyEntry policyDefinition = new PolicyEntry( type, policyObjectGuid );
			foreach( PolicyParameter parameter in parameterCollection ) {
				policyDefinition.Parameters.Add( parameter );
			}
			return policyDefinition;
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="PolicyEntry"/> objects.
	/// </summary>
	public class PolicyEntryCollection : Collection<PolicyEntry> { }
}
