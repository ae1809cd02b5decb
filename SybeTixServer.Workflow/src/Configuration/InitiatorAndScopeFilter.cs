/*
 * Pairs an initiator filter with a scope filter and keeps such pairs in a collection that refuses
 * null entries and can build a pair from a SID and a container GUID. The SID-based initiator
 * filter keeps a SecurityIdentifier in memory and writes it to XML only through its string form in
 * the "sid" attribute.
 */
using System;
using System.Security.Principal;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using System.Collections.ObjectModel;


namespace SybeTixServer.Common.Services.Configuration
{
	// Represents a combination of filters to match a user that either initiates or acts as if he
	// or she initiated an operation, and an object of a scope from which the operation stems.
	public class InitiatorAndScopeFilter
	{
		InitiatorFilter _initiator;
		ScopeFilter _scope;

		public InitiatorAndScopeFilter()
		{}

		/// <summary>
		/// Neither filter is checked here; either may be null and stays so until it is set through
		/// the properties.
		/// </summary>
		public InitiatorAndScopeFilter(InitiatorFilter initiator, ScopeFilter scope)
		{
			_initiator = initiator;
			_scope = scope;
		}

		public InitiatorFilter Initiator
		{
			get { return _initiator; }
			set { _initiator = value; }
		}

		public ScopeFilter Scope
		{
			get { return _scope; }
			set { _scope = value; }
		}
	}

	public class InitiatorAndScopeFilterCollection : Collection<InitiatorAndScopeFilter>
	{
		internal InitiatorAndScopeFilterCollection()
		{
		}

		/// <summary>
		/// Collection&lt;T&gt; routes Add and Insert through InsertItem and indexer assignment
		/// through SetItem, so these two overrides cover every way an item enters the list.
		/// </summary>
		protected override void InsertItem(int index, InitiatorAndScopeFilter item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, InitiatorAndScopeFilter item)
		{
			ExceptionHelpers.ThrowIfNull(item, "item");
			base.SetItem(index, item);
		}

		/// <summary>
		/// Wraps the SID in a SecurityIdentifierInitiatorFilter and the GUID in an
		/// IncludeContainerScopeFilter, then adds the pair through the same InsertItem check.
		/// </summary>
		public void Add(SecurityIdentifier initiator, Guid container)
		{
			base.Add(
				new InitiatorAndScopeFilter(
					new SecurityIdentifierInitiatorFilter(initiator),
					new IncludeContainerScopeFilter(container)
				)
			);
		}
	}

	public class SecurityIdentifierInitiatorFilter : InitiatorFilter
	{
		private SecurityIdentifier _securityIdentifier;

		public SecurityIdentifierInitiatorFilter()
		{}

		public SecurityIdentifierInitiatorFilter(SecurityIdentifier securityIdentifier)
		{
			_securityIdentifier = securityIdentifier;
		}

		[XmlIgnore]
		public override string InitiatorType
		{
			get { return "SecurityIdentifier"; }
		}

		[XmlIgnore]
		public SecurityIdentifier SecurityIdentifier
		{
			get { return _securityIdentifier; }
			set { _securityIdentifier = value; }
		}

		[XmlAttribute("sid")]
		public string SecurityIdentifierString
		{
			get
			{
				if (null == _securityIdentifier)
					return null;

				return _securityIdentifier.ToString();
			}
			set
			{
				// A null attribute clears the SID; a string not in SID form makes the
				// SecurityIdentifier constructor throw, which fails deserialization of the filter.
				if (null == value)
				{
					_securityIdentifier = null;
					return;
				}

				_securityIdentifier = new SecurityIdentifier(value);
			}
		}

		public override bool IsValid()
		{
			return (null != _securityIdentifier);
		}
	}
}
