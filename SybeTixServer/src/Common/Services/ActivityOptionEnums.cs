using System;

namespace SybeTixServer.Common.Services
{
	// The options of workflow activities (search, create group, run as) and of the mail and
	// attestation settings, as their XML elements and attributes carry them.

	public enum GroupScope
	{
		DomainLocal,
		Global,
		Universal
	}

	public enum GroupType
	{
		Security,
		Distribution
	}

	/// <summary>The account a workflow runs as.</summary>
	public enum AccountType
	{
		ServiceAccount,
		Initiator
	}

	/// <summary>The security context an activity runs in.</summary>
	public enum ActivitySecurityContextOptions
	{
		ServiceAccount,
		Initiator
	}

	/// <summary>How the mail server of a mail configuration is reached.</summary>
	public enum MailConfigurationType
	{
		Smtp,
		Exchange
	}

	[Flags]
	public enum InactiveAccountFlags
	{
		None = 0,
		PasswordNotChanged = 1,
		NotLoggedOn = 2,
		Expired = 4,
		All = 7
	}

	[Flags]
	public enum GroupFlags
	{
		None = 0,
		Security = 1,
		Distribution = 2,
		Empty = 4
	}

	public enum ComputerRole
	{
		Any,
		Workstation,
		Server,
		DomainController
	}

	[Flags]
	public enum PrinterCaps
	{
		None = 0,
		Color = 1,
		Duplex = 2,
		Staple = 4,
		Collate = 8
	}

	[Flags]
	public enum ExchangeRecipients
	{
		None = 0,
		Mailbox = 1,
		MailEnabled = 2
	}

	public enum ExchangeStorageType
	{
		Any,
		Server,
		Store
	}

	[Flags]
	public enum ManagedResourcesFlags
	{
		None = 0,
		Owned = 1,
		SecondaryOwned = 2
	}

	public enum SearchLevel
	{
		OneLevel,
		Subtree
	}

	[Flags]
	public enum GroupForMembersFlags
	{
		None = 0,
		DirectMembers = 1,
		NestedMembers = 2
	}

	public enum SearchActivityType
	{
		Users,
		Groups,
		Computers,
		Printers,
		Exchange,
		InactiveAccounts,
		ManagedResources,
		GroupMembers
	}

	public enum FindAndCheckCategory
	{
		AllAD,
		ManagedUnits
	}
}
