using System;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Interop.ActiveDs;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
  /// <summary>
  /// <para>
  /// <i>CMDLET User Guide</i>
  /// </para>
  /// <para>
  /// Creates an Active Directory group. Use <b>New-MELLEZOGroup</b> to create an instance of a group. You can specify the properties of a group object as part of the command by using the common parameter names described below. Unspecified properties are set to empty, zero, or the system default values. Alternatively, you can create a group without specifying any properties on the command line, and then set property values later using the <b>Set-MELLEZOGroup</b> cmdlet.To create an instance of a group, you must specify at least the name and the account name. In addition to the orchestration framework and native properties on the user object, you can use the Active Roles namespace to set the account options.
  /// </para>
  /// <example>
  ///   <para>
  ///   <b>Example 1. Create a new global security group located in the Sales OU</b>
  ///   </para>
  ///   <para>
  ///   <code>New-MELLEZOGroup 'Sales Distribution' -ParentContainer 'acme.com/Users/Sales'</code>
  ///   </para>
  ///   <para>
  ///   This command creates a new global security group named 'Sales Distribution' in the Sales OU.
  ///   </para>
  /// </example>
  /// <example>
  ///   <para>
  ///   <b>Example 2. Create a new domain local security group within a given OU</b>
  ///   </para>
  ///   <para>
  ///   <code>New-MELLEZOGroup 'Sales Distribution SL' -ParentContainer 'acme.com/Users/Sales/SalesGroupsOU' -GroupScope DomainLocal</code>
  ///   </para>
  ///   <para>
  ///   This command creates a new domain local security group named 'Sales Distribution SL' in the 'SalesGroupsOU' OU.
  ///   </para>
  /// </example>
  /// <example>
  ///   <para>
  ///   <b>Example 3. Create a new group with a group type of distribution</b>
  ///   </para>
  ///   <para>
  ///   <code>New-MELLEZOGroup 'Sales Distribution SL' -ParentContainer 'acme.com/Users/Sales/SalesGroupsOU' -GroupType Distribution</code>
  ///   </para>
  ///   <para>
  ///   This command creates a new global distribution group named 'Sales Distribution SL' within the 'SalesGroupsOU' OU.
  ///   </para>
  /// </example>
  /// <example>
  ///   <para>
  ///   <b>Example 4. Create a group with both members added at creation time.</b>
  ///   </para>
  ///   <para>
  ///   <code>New-MELLEZOGroup 'Sales Distribution SL' 'Acme.com/Users/Sales/SalesGroupsOU' -Member 'Acme.com/Users/Sales/AllEmployees', 'Acme.com/Users/Executives/AllExecutives'</code>
  ///   </para>
  ///   <para>
  ///   This command creates a group named 'Sales Distribution SL' in the 'SalesGroupsOU' OU that contains the members 'Acme.com/Users/Sales/AllEmployees' and 'Acme.com/Users/Executives/AllExecutives'
  ///   </para>
  /// </example>
  /// </summary>
  [Cmdlet(VerbsCommon.New, "MELLEZOGroup", SupportsShouldProcess = true)]
  public class NewGroupCmdlet : GroupBasedCmdlet
  {
    private IdentityParameter _parentIdentity;
    private string _name;
    private IdentityParameter[] _members;

    /// <summary>
    /// <para>
    /// Specifies the Active Directory container in which to create the new group. Specify the identity of the parent container. For an example, run 'Get-Help <b>New-MELLEZOGroup</b> -Examples' and see example 'Create a new global security group located in the Sales OU'.
    ///</para>
    /// <para>
    /// Required?                    true
    /// </para>
    /// <para>
    /// Position?                    named
    /// </para>
    /// <para>
    /// Accept pipeline input?       True (ByPropertyName)
    /// </para>
    /// <para>
    /// Aliases?                     OrganizationalUnit, OU, Parent
    /// </para>
    /// <para>
    /// Accept wildcard characters?  false
    /// </para>
    /// </summary>
    [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
    [Alias("OrganizationalUnit", "OU", "Parent")]
    [ValidateNotNullOrEmpty]
    public IdentityParameter ParentContainer
    {
      get { return _parentIdentity; }
      set { _parentIdentity = value; }
    }
    
		/// <summary>
		/// <para>
		/// Specifies the group name.
		/// </para>
		/// <para>
		/// Required?                    true
		/// </para>
		/// <para>
		/// Position?                    1
		/// </para>
		/// <para>
		/// Accept pipeline input?       true (ByValue, ByPropertyName)
		/// </para>
		/// <para>
		/// Aliases?                     n
		/// </para>
		/// <para>
		/// Accept wildcard characters?  false
		/// </para>
		/// </summary>
		[Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
    [Alias("n")]
    [ValidateNotNullOrEmpty]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// <para>
    /// <maml:para>Specifies the new group's member or array of members added to the group.</maml:para><maml:para>Specify values by using any common identity format or by using an Active Directory object. You can also specify value by using the Active Roles namespace.</maml:para>
    ///</para>
    /// <para>
    /// Required?                    false
    /// </para>
    /// <para>
    /// Position?                    named
    /// </para>
    /// <para>
    /// Accept pipeline input?       false
    /// </para>
    /// <para>
    /// Aliases?                     m
    /// </para>
    /// <para>
    /// Accept wildcard characters?  false
    /// </para>
    /// </summary>
    [Parameter]
    [Alias("m")]
    [ValidateNotNullOrEmpty]
    public IdentityParameter[] Member
    {
      get { return _members; }
      set { _members = value; }
    }

    /// <summary>
    /// Together with the GroupScope default below, omitting both parameters creates a global
    /// security group.
    /// </summary>
    private GroupType _groupType = GroupType.Security; // Define the default value for this parameter here

    /// <summary>
    /// <para>
    /// Specifies whether the group is a security group or a distribution group. Valid values are <i>Security</i> or <i>Distribution</i>. If the value is not specified, a security group will be created.
    ///</para>
    /// <para>
    /// Required?                    false
    /// </para>
    /// <para>
    /// Position?                    named
    /// </para>
    /// <para>
    /// Accept pipeline input?       false
    /// </para>
    /// <para>
    /// Aliases?                     gt
    /// </para>
    /// <para>
    /// Accept wildcard characters?  false
    /// </para>
    /// </summary>
    [Parameter]
    [Alias("gt")]
    [ValidateNotNullOrEmpty]
    public GroupType GroupType
    {
      get { return _groupType; }
      set { _groupType = value; }
    }

    private GroupScope _groupScope = GroupScope.Global; // Define the default value for this parameter here

    /// <summary>
    /// <para>
    /// Specifies the scope of a group. Valid values are <i>DomainLocal</i>, <i>Universal</i>, and <i>Global</i>.
    ///</para>
    /// <para>
    /// Required?                    false
    /// </para>
    /// <para>
    /// Position?                    named
    /// </para>
    /// <para>
    /// Accept pipeline input?       false
    /// </para>
    /// <para>
    /// Aliases?                     gs
    /// </para>
    /// <para>
    /// Accept wildcard characters?  false
    /// </para>
    /// </summary>
    [Parameter]
    [Alias("gs")]
    [ValidateNotNullOrEmpty]
    public GroupScope GroupScope
    {
      get { return _groupScope; }
      set { _groupScope = value; }
    }

    #region Overridden methods

    /// <summary>
    /// This list is filled once in BeginProcessing and reused for every group created from piped
    /// names.
    /// </summary>
    private readonly List<LegacyDirectoryObject> _memberList = new List<LegacyDirectoryObject>();


    // Search Active Directory objects based on specified identities.
    protected override void BeginProcessing()
    {
      ArsConnection cn = GetConnection();

      // Members are resolved once per invocation, not once per pipeline record.
      if (_members == null) // no members specified (== possibly zero-length array)
        return;

      LegacyDirectoryObject legacyObject;
      foreach (IdentityParameter identity in _members)
      {
        legacyObject = cn.GetObject(identity);
        if (legacyObject != null)
          _memberList.Add(legacyObject);
        else
          WriteWarning(string.Format("Can't resolve object for identity '{0}'", identity.Value));
      }
    }

    /// <summary>
    /// <para>
    /// Record-oriented portion of processing for the New-MELLEZOGroup command.
    /// </para>
    /// </summary>
    protected override void ProcessRecord()
    {
      var connection = GetConnection();
      LegacyDirectoryObject directoryObjectContainer = null;

      // A directory object from the pipeline is used directly as the container, without a lookup.
      if (_parentIdentity.Format == NameFormat.ArsDirectoryObject)
        directoryObjectContainer = _parentIdentity.LegacyObject;
      else
      {
        directoryObjectContainer = connection.GetObject(_parentIdentity);
        if (directoryObjectContainer == null)
          CommonExceptionHelpers.ThrowOnInvalidIdentity(_parentIdentity.Value);
      }
      // Nothing is created in the directory until this check passes.
      if (!ShouldProcessCreation("group", _name, directoryObjectContainer.DN))
        return;

      // The group name becomes the CN of the new object's RDN.
      string newGroupRdn = DistinguishedName.CreateRDN("CN", _name).ToString();

      IDirectoryObject newDirectoryObject = // b\c of overload is ambiguous
        directoryObjectContainer.RawObject.AddChildObject(newGroupRdn, "group");

      var group = connection.BindToDirectoryEntry(newDirectoryObject) as LegacyGroupObject;

      // Type and scope are set on the new object before the single commit below.
      group.GroupType = _groupType;

      group.GroupScope = _groupScope;

      // true marks this as object creation.
      UpdateAttributes(group.DirectoryEntry, true);

      var memberDNs = new List<Object>();
      foreach (LegacyDirectoryObject memberObject in _memberList)
      {
        memberDNs.Add(memberObject.DN);
      }

      // UPDATE sets the whole member list. It is written before the commit so that the group and
      // its members are saved together.
      if (memberDNs.Count > 0)
      {
        AdsiUtility.UpdateUsingPutEx(group.DirectoryEntry, "member", memberDNs.ToArray(),
                                            Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE);
      }

      // This single commit saves the object, its type and scope, the attributes and the members.
      string warningMessage = CommitObject(group.DirectoryEntry);

      IEnvironment environment = GetEnvironment();
      // The group is written to output only when it was not held for approval. A pending creation
      // produces only the warning.
      if (warningMessage == null)
        environment.HostServices.WriteObject(environment.ObjectBuilder.Build(group.DN));
      else
        WriteWarning(warningMessage);
      GC.KeepAlive(newDirectoryObject); // to prevent incorrect behavior due to some garbage collection issues
    }

    #endregion
  } // class NewGroupCmdlet
} // namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
