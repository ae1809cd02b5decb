/*
 * Seven cmdlets that move, create, rename or remove directory objects, group memberships,
 * permissions and password-settings links over the connection from `GetConnection`. Most resolve
 * each `IdentityParameter` the same way: an identity that already carries a bound object
 * (`ArsDirectoryObject` format) is used directly, and any other identity is looked up through the
 * connection, with an unresolved one ending the record through `ThrowOnInvalidIdentity`. A
 * `ShouldProcess`-style check then guards the change. Changes go through base-class helpers or are
 * staged on the `DirectoryEntry` and written with `CommitObject`. Most commands report success by
 * writing an object built from a DN, and report failure text with `WriteWarning`. The two
 * link-removal cmdlets turn the resolved objects into an LDAP `distinguishedName` filter and
 * search, so only links that actually exist are touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.Management.Automation;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    #region 'Move-MELLEZOObject'

    /// <summary>
    /// Moves one object per pipeline record under a new parent container; both the object and the
    /// new parent must resolve before anything changes.
    /// </summary>
    [Cmdlet(VerbsCommon.Move, "MELLEZOObject", SupportsShouldProcess=true)]
    public class MoveObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters

        /// <summary>
        /// Backs `Identity`; set by the pipeline binder before each `ProcessRecord`.
        /// </summary>
        private IdentityParameter _targetIdentity;

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        private IdentityParameter _newParentContainer;

        [ValidateNotNullOrEmpty()]
        [Parameter(Mandatory=true, ValueFromPipelineByPropertyName=true)]
        [Alias("to")]
        public IdentityParameter NewParentContainer
        {
            get { return _newParentContainer; }
            set { _newParentContainer = value; }
        }

        #endregion

        #region Cmdlet processing

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();

            LegacyDirectoryObject targetObject = null;
            // An identity that already wraps a bound object skips the lookup, so the not-found
            // check below applies only to looked-up identities.
            if (_targetIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject)
            {
                targetObject = _targetIdentity.LegacyObject;
            }
            else
            {
                targetObject = connection.GetObject(_targetIdentity);

                if (targetObject == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            LegacyDirectoryObject newParentObject = null;
            // The new parent is resolved with the same two-way rule as the target, so it may be
            // piped in as a bound object or given by name.
            if (_newParentContainer.Format == BusinessLogic.NameFormat.ArsDirectoryObject)
            {
                newParentObject = _newParentContainer.LegacyObject;
            }
            else
            {
                newParentObject = connection.GetObject(_newParentContainer);

                if (newParentObject == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_newParentContainer.Value);
            }

            // When this confirmation check declines, the record ends with no move and no output.
            if (!ShouldProcessMove(targetObject.ClassName, targetObject.DN, newParentObject.DN))
                return;

            // Move the object
            string newDn = MoveObject(targetObject.DirectoryEntry, newParentObject.DirectoryEntry);
            // The string returned by `MoveObject` is read as error text: null or empty means the
            // move went through and the object is written out; anything else becomes a warning.
            if (string.IsNullOrEmpty(newDn)) // object moved successfully
            {
                BusinessLogic.IEnvironment environment = GetEnvironment();
                environment.HostServices.WriteObject(environment.ObjectBuilder.Build(targetObject.DN));
            }
            else
            {
                WriteWarning(newDn);
            }
        }

        #endregion
    }

    #endregion 


    #region 'New-MELLEZOPasswordSettingsObject'

    /// <summary>
    /// Creates an `msDS-PasswordSettings` object under a password settings container, optionally
    /// links it to the objects in `AppliesTo`, then fills and commits its attributes.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOPasswordSettingsObject", SupportsShouldProcess = true)]
    public class NewPsoCmdlet : PsoBasedCmdlet
    {
        #region Protected members

        /// <summary>
        /// Backs the `Name` parameter, which becomes the CN of the new object.
        /// </summary>
        protected string name;

        #endregion

        #region Private members

        private IdentityParameter _parentIdentity;
        private IdentityParameter[] _applyToIdentities;

        #endregion 

        #region Cmdlet parameters

        [Parameter]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter ParentContainer
        {
            get { return _parentIdentity; }
            set { _parentIdentity = value; }
        }

        [Alias("n")]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty()]
        public string Name
        {
            get { return this.name; }
            set { this.name = value;  }
        }

        [Parameter]
        [Alias("to", "link", "l")]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter[] AppliesTo
        {
            get { return _applyToIdentities; }
            set { _applyToIdentities = value; }
        }

        #endregion

        #region Cmdlet processing

        protected override void BeginProcessing()
        {
            // Runs once before the first pipeline record; the requirements validator is resolved
            // from the Unity container returned by `GetContainer`.
            GetContainer().Resolve<BusinessLogic.IRequirementsValidator>().Windows2008AdMode();
        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();

            LegacyDirectoryObject parentObject = null;

            if (_parentIdentity != null)
            {
                // An explicit parent may be a bound object or a name to look up; a failed lookup
                // is caught by the null check further down.
                parentObject = 
                    (_parentIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject ? 
                    _parentIdentity.LegacyObject : connection.GetObject(_parentIdentity));
            }
            else
            { // default parent instance
                // Without an explicit parent, only an Active Directory connection has a default
                // container; other connection types stop here with an exception.
                if (connection.Type != ConnectionType.ActiveDirectory)
                    throw new Exception("For connection type other then 'Active Directory' parent container must be explicitly specified");

                // For a default naming context `DC=example,DC=com` this gives `CN=Password
                // Settings Container,CN=System,DC=example,DC=com`.
                string pso_dn = "CN=Password Settings Container,CN=System," + connection.DefaultNamingContext.DN;

                IdentityParameter iparam = IdentityParameter.FromDN(pso_dn);
                parentObject = connection.LookupObject(iparam);
            }

            if (parentObject == null) // requested object doesn't exist
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_parentIdentity.Value);

            // Only an `ArsPSOContainerObject` is accepted as the parent; the message names the
            // expected class `msDS-PasswordSettingsContainer`.
            if (!(parentObject is ArsPSOContainerObject))
                throw new Exception(string.Format("Parent container object is of invalid type: '{0}'. Must be '{1}'",
                                                    parentObject.ClassName,
                                                    "msDS-PasswordSettingsContainer"));

            if (!ShouldProcessCreation("msDS-PasswordSettings", this.Name, parentObject.DN))
                return;

            // The RDN is built from the `CN` attribute type and the `Name` value, and becomes the
            // new object's name under the parent.
            string rdnValue = Utility.DistinguishedName.CreateRDN("CN", Name).ToString();
            // The child is created under the parent with class `msDS-PasswordSettings`; it is
            // written to the directory only by the `CommitObject` call below.
            IDirectoryObject psoObject2 = parentObject.RawObject.AddChildObject(rdnValue, "msDS-PasswordSettings");

            // Wraps the new raw child in the password-settings wrapper, which provides
            // `AddApplyTo` and `DirectoryEntry` for the steps that follow.
            LegacyPasswordSettingObject newPsoObject = connection.BindToDirectoryEntry(psoObject2) as LegacyPasswordSettingObject;

            #region Add applies-to list

            // Every applies-to identity is resolved before any link is added, so one unknown
            // identity throws before the new object is touched.
            if (_applyToIdentities != null)
            {
                List<LegacyDirectoryObject> applyToObjects = new List<LegacyDirectoryObject>();

                LegacyDirectoryObject applyObj;
                foreach (IdentityParameter aiden in _applyToIdentities)
                {
                    applyObj = connection.GetObject(aiden);

                    if (applyObj == null) // requested object doesn't exist
                        CommonExceptionHelpers.ThrowOnInvalidIdentity(aiden.Value);

                    applyToObjects.Add(applyObj);
                }//for

                List<object> appliesToList = new List<object>();

                foreach (LegacyDirectoryObject applyToObject in applyToObjects)
                {
                    // Each target is added through the wrapper and its DN is also collected for
                    // the attribute write below.
                    newPsoObject.AddApplyTo(applyToObject);
                    appliesToList.Add(applyToObject.DN);
                }//foreach

                if (appliesToList.Count > 0)
                {
                    // `ADS_PROPERTY_UPDATE` replaces the values of `msDS-PSOAppliesTo` with the
                    // collected DNs in one `PutEx` call.
                    AdsiUtility.UpdateUsingPutEx(newPsoObject.DirectoryEntry,
                                                 "msDS-PSOAppliesTo", 
                                                 appliesToList.ToArray(),
                                                 Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE);
                }//if

            }//if

            #endregion


            // Defaults are converted and applied before `UpdateAttributes` writes them to the
            // entry, and both happen before the single commit below.
            ConvertAndApplyDefaults();

            UpdateAttributes(newPsoObject.DirectoryEntry, true);

            // `CommitObject` returns null on success and error text otherwise; it commits the same
            // raw entry that the wrapper was bound to.
            string errorDetails = CommitObject(psoObject2.DirectoryEntry);

            if (errorDetails == null) // => commit succeeded
            {
                BusinessLogic.IEnvironment environment = GetEnvironment();
                environment.HostServices.WriteObject(environment.ObjectBuilder.Build(newPsoObject.DN));
            }
            else
            {
                WriteWarning(errorDetails);
            }

            // Keeps `psoObject2` reachable up to this point, so it cannot be collected while the
            // wrapper and commit above are still using it.
            GC.KeepAlive(psoObject2); // retain cache
        }

        #endregion
    }

    #endregion 


    #region 'Remove-MELLEZOMemberOf'

    /// <summary>
    /// Removes the target object from groups, either from the groups named in `Group` or from every
    /// group listed in its `memberOf`.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOMemberOf", SupportsShouldProcess=true)]
    public class RemoveMemberOfCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters

        private IdentityParameter _targetIdentity;

        [Parameter(Position=0, Mandatory=true, ValueFromPipeline=true)]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        private IdentityParameter[] _groupIdentities;

        /// <summary>
        /// The `RemoveList` and `RemoveAll` parameter sets exclude each other, so exactly one of
        /// `Group` and `RemoveAll` is bound.
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Alias("m")]
        [Parameter(Position=1, Mandatory=true, ParameterSetName="RemoveList")]
        public IdentityParameter[] Group
        {
            get { return _groupIdentities; }
            set { _groupIdentities = value; }
        }

        private bool _removeAll;

        [Alias("All","Clear")]
        [Parameter(Mandatory = true, ParameterSetName = "RemoveAll")]
        public SwitchParameter RemoveAll
        {
            get { return _removeAll; }
            set { _removeAll = value; }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Built once in `BeginProcessing` and reused for every pipeline record; stays null when
        /// `RemoveAll` is set.
        /// </summary>
        private string _groupsFilter;

        /// <summary>
        /// Resolves every group identity (throwing on the first unknown one), then builds one
        /// `distinguishedName` equality filter per group. A single filter is used alone, and two or
        /// more are OR-combined, so groups A and B match either DN.
        /// </summary>
        private string _ResolveGroupsFilter(ArsConnection connection)
        {
            List<LegacyGroupObject> groupsToRemove = new List<LegacyGroupObject>();

            LegacyGroupObject groupObject;
            
            foreach (IdentityParameter ident in _groupIdentities)
            {                
                // The `"group"` argument restricts the lookup to group objects.
                groupObject = connection.GetObject<LegacyGroupObject>(ident, "group");

                if (groupObject == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(ident.Value);

                groupsToRemove.Add(groupObject);
            }

            BusinessLogic.LdapFilter groupFilter;

            List<BusinessLogic.LdapFilter> filters = new List<BusinessLogic.LdapFilter>();

            foreach (LegacyGroupObject group in groupsToRemove)
            {
                groupFilter = BusinessLogic.LdapFilter.AttributeEqual("distinguishedName", group.DN);
                filters.Add(groupFilter);
            }

            return (filters.Count == 1) ?
                    filters[0].Evaluate() : BusinessLogic.LdapFilter.Or(filters).Evaluate();
        }

        #endregion 

        #region Cmdlet processing

        protected override void BeginProcessing()
        {
            ArsConnection connection = GetConnection();

            // The group filter depends only on the `Group` parameter, so it is computed once here
            // rather than per piped target.
            if (!_removeAll)
            {
                _groupsFilter = _ResolveGroupsFilter(connection);
            }

        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();

            LegacyDirectoryObject targetObject = null;
            targetObject = (_targetIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject) ?
                _targetIdentity.LegacyObject : connection.GetObject(_targetIdentity);

            if (targetObject == null) // requested object doesn't exist
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);

            ArsGetPreferences gather_pref = Data.ArsGetPreferences.Default;

            if (!_removeAll)
            {
                // Searches groups matching the named-group filter plus `member=<target DN>`, so
                // named groups the target is not in are not returned.
                gather_pref.ObjectType = "group";
                gather_pref.Search.ExplicitLdapFilter = _groupsFilter;

                gather_pref.Search.AddFilter(BusinessLogic.LdapFilter.AttributeEqual("member", targetObject.DN));
            }
            else
            {
                // Attribute scope query on `memberOf`, rooted at the target, returns the objects
                // whose DNs are in the target's `memberOf` values.
                gather_pref.Search.AttributeScopeQuery = "memberOf";
                gather_pref.Search.SearchRoot = IdentityParameter.FromObject(targetObject);
            }

            ArsSearchResults legacyResults = connection.SearchForObjects(null, gather_pref);
            BusinessLogic.IEnvironment environment = GetEnvironment();

            foreach (LegacyDirectoryObject ldo in legacyResults)
            {
                LegacyGroupObject group = ldo as LegacyGroupObject;

                // Results that are not groups are skipped, and each group gets its own
                // confirmation.
                if (group != null && ShouldProcess(group.DN))
                {
                    // defer removal of direct object members
                    group.RemoveMember(targetObject);

                    // The group is written out before its commit, so a group whose commit fails
                    // still appears in the output, followed by a warning.
                    environment.HostServices.WriteObject(environment.ObjectBuilder.Build(group.DN));

                    string errorDetails = CommitObject(group.DirectoryEntry);

                    if (errorDetails != null) // => commit failed
                    {
                        WriteWarning(errorDetails);
                    }
                }
            }
        }
        #endregion
    }

    #endregion 


    #region 'Remove-MELLEZOObject'

    /// <summary>
    /// Deletes one object per record, optionally with its subtree, after `ShouldProcess` and an
    /// extra confirmation prompt that `Force` skips.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOObject", SupportsShouldProcess=true)]
    public class RemoveObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters

        private IdentityParameter _targetIdentity;

        [Parameter(Position=0, Mandatory=true, ValueFromPipeline=true)]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        private bool _deleteTree;

        [Alias("dt")]
        [Parameter]
        public SwitchParameter DeleteTree
        {
            get { return _deleteTree; }
            set { _deleteTree = value; }
        }

        #endregion

        #region Protected members

        /// <summary>
        /// These flags live on the cmdlet instance, so a `Yes to All` or `No to All` answer from
        /// `ShouldContinue` carries over to later pipeline records.
        /// </summary>
        protected bool force;
        protected bool yesToAll;
        protected bool noToAll;

        [Parameter]
        public new SwitchParameter Force
        {
            get { return force; }
            set { this.force = value; }
        }

        #endregion

        #region Cmdlet processing

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();
            LegacyDirectoryObject targetObject = null;

            if (_targetIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject)
            {
                targetObject = _targetIdentity.LegacyObject;
            }
            else
            {
                targetObject = connection.GetObject(_targetIdentity);

                if (targetObject == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            if (!ShouldProcess(targetObject.DN))
                return;

            // compose 'ARE YOU SURE' confirmation string
            string confirmation_message = string.Format("Are you sure you want to delete this object{0}: {1}?",
                (_deleteTree ? " and its children" : string.Empty),
                targetObject.DN);

            // `No to All` skips every later record. `Yes to All` or `Force` bypass the prompt.
            // Short-circuiting means `ShouldContinue` is only called when none of these are set.
            if ((noToAll) || (!yesToAll && !force && !ShouldContinue(confirmation_message, "Warning!", ref yesToAll, ref noToAll)))
                return;

            // `_deleteTree` is passed through, so a subtree is deleted only when the switch is
            // present.
            DeleteObject(targetObject, _deleteTree);
        }

        #endregion
    }

    #endregion 


    #region 'Remove-MELLEZOPermission'

    /// <summary>
    /// Removes one piped permission entry from its target object's security descriptor and commits
    /// the object.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOPermission", SupportsShouldProcess = true)]
    public class RemovePermissionCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters
        
        private ArsPermission _inputPermission;

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty()]
        public ArsPermission InputPermission
        {
            get { return _inputPermission; }
            set { _inputPermission = value; }
        }

        #endregion

        #region Cmdlet processing

        protected override void ProcessRecord()
        {
            LegacyDirectoryObject legacyTarget = _inputPermission.LegacyTargetObject;

            ArsObjectSecurity security = legacyTarget.Security;

            // An unreadable descriptor is a non-terminating error, so later piped permissions are
            // still processed.
            if (security == null)
            {
                ErrorRecord err = new ErrorRecord(
                    new Exception(string.Format("Can't access object security descriptor: '{0}'", legacyTarget.Path)),
                    null, ErrorCategory.PermissionDenied, legacyTarget);

                WriteError(err);
                return;
            }

            // The permission is written out before the inherited and confirmation checks, so it
            // appears in the output even when it is not removed.
            WriteObject(_inputPermission);

            // Compared with `==`, so only a `Source` exactly equal to `Inherited` is refused here.
            if (_inputPermission.Source == PermissionTypeFlags.Inherited)
            {
                WriteWarning("Can't remove inherited permission");
                return;
            }

            if (!ShouldProcess(legacyTarget.CanonicalName))
                return;

            security.RemovePermission(_inputPermission);

            // The removal takes effect in the directory only with this commit.
            legacyTarget.CommitChanges();
        }

        #endregion
    }

    #endregion 


    #region 'Remove-MELLEZOPasswordSettingsObjectAppliesTo'

    /// <summary>
    /// Removes the given objects from a password settings object's `msDS-PSOAppliesTo`, touching
    /// only objects that are currently linked.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOPasswordSettingsObjectAppliesTo", SupportsShouldProcess = true)]
    public class RemovePsoAppliesToCmdlet2 : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters

        private IdentityParameter _targetIdentity;

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        private IdentityParameter[] _applyToIdentities;

        [ValidateNotNullOrEmpty()]
        [Alias("m")]
        [Parameter(Position = 1, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter[] AppliesTo
        {
            get { return _applyToIdentities; }
            set { _applyToIdentities = value; }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Rebuilt at the start of every record from the current `AppliesTo` value.
        /// </summary>
        private string _objectsToRemoveFilter;

        /// <summary>
        /// Resolves each applies-to identity (throwing on the first unknown one) and stores a
        /// `distinguishedName` filter: a single equality filter for one object, an OR of them for
        /// several.
        /// </summary>
        private void _ResolveObjectsToRemoveFilter(ArsConnection connection)
        {

            List<LegacyDirectoryObject> objectsToRemove = new List<LegacyDirectoryObject>();

            LegacyDirectoryObject applyObj;

            foreach (IdentityParameter aiden in _applyToIdentities)
            {
                applyObj = connection.GetObject(aiden);

                if (applyObj == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(aiden.Value);

                objectsToRemove.Add(applyObj);
            }//foreach

            BusinessLogic.LdapFilter objectFilter;

            List<BusinessLogic.LdapFilter> filters = new List<BusinessLogic.LdapFilter>();

            foreach (LegacyDirectoryObject objToRemove in objectsToRemove)
            {
                objectFilter = BusinessLogic.LdapFilter.AttributeEqual("distinguishedName", objToRemove.DN);
                filters.Add(objectFilter);
            }

            _objectsToRemoveFilter = (filters.Count == 1) ?
                    filters[0].Evaluate() : BusinessLogic.LdapFilter.Or(filters).Evaluate();
        }

        #endregion 

        #region Cmdlet processing

        protected override void BeginProcessing()
        {
            GetContainer().Resolve<BusinessLogic.IRequirementsValidator>().Windows2008AdMode();
        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();

            // Resolved per record because `AppliesTo` may also arrive from the pipeline and change
            // between records.
            _ResolveObjectsToRemoveFilter(connection); // resolve filter from user given apply-to's

            string error;

            LegacyPasswordSettingObject psoObject = null;

            if (_targetIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject)
            {
                // A bound input object must already be a password-settings wrapper; any other
                // class throws, naming the class found.
                psoObject = _targetIdentity.LegacyObject as LegacyPasswordSettingObject;

                if (psoObject == null)
                {
                    error = string.Format("The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.",
                        _targetIdentity.LegacyObject.ClassName,
                        "msDS-PasswordSettings");

                    throw new Exception(error);
                }
            }
            else
            {
                // A name is looked up restricted to class `msDS-PasswordSettings`; a miss yields
                // null and is handled below.
                psoObject = connection.GetObject<LegacyPasswordSettingObject>
                    (_targetIdentity, "msDS-PasswordSettings");
            }

            if (psoObject == null) // requested object doesn't exist
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);

            ArsGetPreferences gather_pref = Data.ArsGetPreferences.Default;

            // Base scope on the password settings object, plus an attribute scope query on
            // `msDS-PSOAppliesTo` and the DN filter, returns only the requested objects that are
            // actually linked.
            gather_pref.Search.SearchRoot = IdentityParameter.FromObject(psoObject);
            gather_pref.Search.SearchScope = System.DirectoryServices.SearchScope.Base;
            gather_pref.Search.AttributeScopeQuery = "msDS-PSOAppliesTo";
            gather_pref.Search.ExplicitLdapFilter = _objectsToRemoveFilter;

            ArsSearchResults legacyResults = connection.SearchForObjects(null, gather_pref);
            BusinessLogic.IEnvironment environment = GetEnvironment();

            List<object> policiesListToRemove = new List<object>();
            foreach (LegacyDirectoryObject ldo in legacyResults)
            {
                // Declined objects are left out of the delete list, so only confirmed links are
                // removed.
                if (!ShouldProcess(ldo.DN))
                    continue; // skip target object due to WhatIf mode

                policiesListToRemove.Add(ldo.DN);

                environment.HostServices.WriteObject(environment.ObjectBuilder.Build(ldo.DN));
            }//foreach

            if (policiesListToRemove.Count > 0)
            {
                // `ADS_PROPERTY_DELETE` removes just the listed DN values and leaves the other
                // links in place.
                AdsiUtility.UpdateUsingPutEx(psoObject.DirectoryEntry,
                    "msDS-PSOAppliesTo",
                    policiesListToRemove.ToArray(),
                    Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE);
            }//if


            // Commit runs even when nothing was queued; a non-null result is reported as a
            // warning.
            string errorDetails = CommitObject(psoObject.DirectoryEntry);

            if (errorDetails != null) // => commit failed
            {
                WriteWarning(errorDetails);
            }

        }

        #endregion
    }

    #endregion 


    #region 'Rename-MELLEZOObject'

    /// <summary>
    /// Renames one object per record by giving it a new RDN under the same parent.
    /// </summary>
    [Cmdlet(VerbsCommon.Rename, "MELLEZOObject", SupportsShouldProcess=true)]
    public class RenameObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Cmdlet parameters

        private IdentityParameter _targetIdentity;

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty()]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }


        private string _newName;

        [Alias("to")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty()]
        public string NewName
        {
            get { return _newName; }
            set { _newName = value; }
        }


        #endregion

        #region Cmdlet processing

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();
            LegacyDirectoryObject targetObject = null;

            if (_targetIdentity.Format == BusinessLogic.NameFormat.ArsDirectoryObject)
            {
                targetObject = _targetIdentity.LegacyObject;
            }
            else
            {
                targetObject = connection.GetObject(_targetIdentity);

                if (targetObject == null) // requested object doesn't exist
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            // targetObject.DN = CN=Object_Name,OU=...
            Utility.DistinguishedName dn = new Utility.DistinguishedName(targetObject.DN);

            // newCN = CN=  +  New_Object_Name
            string newCN = Utility.DistinguishedName.CreateRDN(dn.NamingProperty, _newName).ToString();

            if (!ShouldProcessRename(targetObject.ClassName, dn.ToString(), newCN))
                return;
            
            // `RenameObject` returns null on success; any other value is error text and is shown
            // as a warning instead of output.
            string error = RenameObject( targetObject.DirectoryEntry, newCN );    
            if (error == null) // object renamed successfully
            {
                BusinessLogic.IEnvironment environment = GetEnvironment();
                environment.HostServices.WriteObject(environment.ObjectBuilder.Build(targetObject.DN));
            }
            else
            {
                WriteWarning(error);
            }
            
        }

        #endregion
    }

    #endregion
}
