/*
 * Adds directory objects to one group's member attribute. ProcessRecord resolves the target group
 * from its identity, then resolves each member through GetObjectList on the same connection. Each
 * member passes a ShouldProcess check and is rejected if it is the group itself. Members not
 * already in the group have their DNs collected, and the group entry is committed at the end.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
  [Cmdlet(VerbsCommon.Add, "MELLEZOGroupMember", SupportsShouldProcess = true)]
  public class AddGroupMemberCmdlet2 : AdsiConnectionBasedCmdlet
  {
    private IdentityParameter _targetIdentity;
    private IdentityParameter[] _memberIdentities;

    [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
    [ValidateNotNullOrEmpty]
    public IdentityParameter Identity
    {
      get { return _targetIdentity; }
      set { _targetIdentity = value; }
    }

    [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
    [Alias("m")]
    [ValidateNotNullOrEmpty]
    public IdentityParameter[] Member
    {
      get { return _memberIdentities; }
      set { _memberIdentities = value; }
    }

    /// <summary>
    /// Resolves member identities in the order given. An identity that resolves to null is passed
    /// to ThrowOnInvalidIdentity with its raw value.
    /// </summary>
    private List<LegacyDirectoryObject> GetObjectList()
    {
      ArsConnection connection = GetConnection();

      var legacyObjectList = new List<LegacyDirectoryObject>();
      LegacyDirectoryObject legacyObject;
      foreach (IdentityParameter identity in _memberIdentities)
      {
        legacyObject = connection.GetObject(identity);
        if (legacyObject == null)
          CommonExceptionHelpers.ThrowOnInvalidIdentity(identity.Value);

        legacyObjectList.Add(legacyObject);
      }

      return legacyObjectList;
    }

    /// <summary>
    /// Inverts ObjectIsMemberOf, so true means the object is not yet a member and its DN should be
    /// appended. This keeps duplicate DNs out of the APPEND call.
    /// </summary>
    private bool CheckMembership(string groupDN, string objectDN)
    {
      return !ObjectIsMemberOf(groupDN, objectDN);
    }

    protected override void ProcessRecord()
    {
      ArsConnection connection = GetConnection();

      LegacyGroupObject legacyGroupObject = null;
      // An identity that already carries a directory object is used as is, but it must be a group.
      // Any other class raises an exception that names the class, for example "<user>".
      if (_targetIdentity.Format == NameFormat.ArsDirectoryObject)
      {
        legacyGroupObject = (_targetIdentity.LegacyObject as LegacyGroupObject);
        if (legacyGroupObject == null)
        {
          string legacyObjectClass = _targetIdentity.LegacyObject.ClassName;
          const string supportedClass = "group";
          string errorMessage = $@"The input object is of an unsupported class: <{legacyObjectClass}>. This cmdlet supports only <{supportedClass}> objects.";
          throw new Exception(errorMessage);
        }
      }
      else
        legacyGroupObject = connection.GetObject<LegacyGroupObject>(_targetIdentity, "group");


      if (legacyGroupObject == null)
        CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);

      List<Object> newMemberList = new List<Object>();
      IEnvironment environment = GetEnvironment();

      foreach (LegacyDirectoryObject obj in GetObjectList())
      {
        if (ShouldProcess(obj.DN))
        {
          // DNs are compared case-insensitively, so "CN=Sales,DC=x" matches "cn=sales,dc=x".
          // Self-membership is written as a non-terminating error and the loop moves on.
          if (string.Equals(legacyGroupObject.DN, obj.DN, StringComparison.InvariantCultureIgnoreCase))
          {
            Exception ex = new Exception("A group cannot be made a member of itself.");
            ErrorRecord error = new ErrorRecord(ex, "", ErrorCategory.InvalidArgument, legacyGroupObject.DN);
            WriteError(error);
          }
          else
          {
            // Output is written for every accepted member, including ones already in the group.
            environment.HostServices.WriteObject(environment.ObjectBuilder.Build(obj.DN));
            if (CheckMembership(legacyGroupObject.DN, obj.DN))
            {
              newMemberList.Add(obj.DN);
            }
          }
        }
      }

      // APPEND adds DNs to the existing member values instead of replacing them. The call is
      // skipped when nothing new was collected.
      if (newMemberList.Count > 0)
      {
        AdsiUtility.UpdateUsingPutEx(legacyGroupObject.DirectoryEntry, "member", newMemberList.ToArray()
          , Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND);
      }

      // The commit runs even when nothing was appended. A non-null result is written as a warning.
      string warningMessage = CommitObject(legacyGroupObject.DirectoryEntry);
      if (warningMessage != null)
      {
        WriteWarning(warningMessage);
      }
    }		
  } // class AddGroupMemberCmdlet2
} // namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
