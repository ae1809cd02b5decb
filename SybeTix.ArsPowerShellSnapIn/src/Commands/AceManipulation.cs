/*
 * Two cmdlets that edit an object's security descriptor through the directory connection.
 * AddPermissionCmdlet either builds ACEs from accounts, rights and lists not declared in this
 * class (set Default), or adds a supplied ArsPermission (set Copy). BeginProcessing assembles one
 * ArsPermissionParameters for the whole pipeline, and ProcessRecord applies it to each piped
 * target. SetObjectSecurityCmdlet changes the owner, or blocks or unblocks permission inheritance,
 * depending on the parameter set. Changes go through the object's Security and are committed once
 * per target, only after ShouldProcess agrees.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using System.Security.AccessControl;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Add, "MELLEZOPermission", SupportsShouldProcess = true)]
    public class AddPermissionCmdlet : AceManipulationBase
    {
        private IdentityParameter[] _accounts;
        /// <summary>
        /// Filled once in BeginProcessing and then read by every ProcessRecord call.
        /// </summary>
        private readonly ArsPermissionParameters _parameters; 
        private ArsPermission _inputPermission;

        public AddPermissionCmdlet()
        {
            // Rights starts at zero so that BeginProcessing can tell when none of -Rights,
            // -ExtendedRight or -ValidatedWrite supplied a right.
            _parameters = new ArsPermissionParameters { Rights = 0 };
        }

        /// <summary>
        /// Hides the base Identity so that it is positional and pipeline-bound in both sets, while
        /// storing into TargetIdentity, which ProcessRecord reads.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Default")]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Copy")]
        [ValidateNotNullOrEmpty]
        public new IdentityParameter Identity
        {
            get { return TargetIdentity; }
            set { TargetIdentity = value; }
        }
        /// <summary>
        /// Copy set only: the permission is added unchanged to each target, and no rights
        /// parameters apply.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Copy")]
        public ArsPermission InputPermission
        {
            get { return _inputPermission; }
            set { _inputPermission = value; }
        }        

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ParameterSetName = "Default")]
        public IdentityParameter[] Account
        {
            get { return _accounts;}
            set { _accounts = value; }
        }

        [Parameter(ParameterSetName = "Default")]
        public ActiveDirectoryRights Rights
        {
            get { return _parameters.Rights; }
            set { _parameters.Rights = value; }
        }

        [Parameter(ParameterSetName = "Default")]
        public SwitchParameter Deny
        {
            // True gives a Deny ACE type and false gives Allow, so -Deny:$false sets Allow
            // explicitly.
            get { return _parameters.Type == AccessControlType.Deny; }
            set { _parameters.Type = value ? AccessControlType.Deny : AccessControlType.Allow; } 
        }

        [Parameter(ParameterSetName = "Default")]
        public ArsSecurityInheritance ApplyTo
        {
            get { return _parameters.ApplyTo; }
            set { _parameters.ApplyTo = value; }
        }

        #region private_methods

        private void _InitProperties()
        {
            // A list that exists but has no entries is skipped with a warning rather than an
            // error. Each _Init method below follows the same rule.
            if (PropertyList != null)
            {
                if (PropertyList.Count > 0)
                    _parameters.Properties = PropertyList;
                else
                    WriteWarning("No valid properties specified. Skip -Property switch.");
            }

            if (PropertySetList == null) return;
            if(PropertySetList.Count > 0)
                _parameters.PropertySets = PropertySetList;
            else
                WriteWarning("No valid property sets specified. Skip -PropertySet switch.");
        }

        private void _InitExtendedRights()
        {
            if(ExtendedRightList == null)
                return;

            if(ExtendedRightList.Count != 0)
            {
                _parameters.ExtendedRights = ExtendedRightList;
                // The ExtendedRight flag is ORed into Rights, so -ExtendedRight alone turns Rights
                // from 0 into ExtendedRight and passes the check in BeginProcessing.
                _parameters.Rights |= ActiveDirectoryRights.ExtendedRight;
                return;
            }

            WriteWarning("No valid extended rights specified. Skip -ExtendedRight switch.");
        }

        private void _InitValidatedWrites()
        {
            if (ValidatedWriteList == null)
                return;

            if (ValidatedWriteList.Count != 0)
            {
                _parameters.ValidatedWrites = ValidatedWriteList;
                // Validated writes likewise add the Self flag to Rights.
                _parameters.Rights |= ActiveDirectoryRights.Self;
                return;
            }
            WriteWarning("No valid validated writes specified. Skip -ValidatedWrite switch.");
        }

        private void _InitChildTypes()
        {
            if (ChildList == null)
                return;

            if (ChildList.Count != 0)
            {
                _parameters.ChildTypes = ChildList;
                return;
            }
            WriteWarning("No valid child types specified. Skip -ChildType switch.");
        }

        private void _InitApplyToTypes()
        {
            if (ApplyToTypeList == null)
                return;

            if (ApplyToTypeList.Count != 0)
            {
                _parameters.ApplyToTypes = ApplyToTypeList;
                return;
            }
            WriteWarning("No valid apply to types specified. Skip -ApplyToType switch.");
        }

        /// <summary>
        /// Accounts that fail lookup, or that resolve to something other than a security principal,
        /// are skipped with a warning. If none are left, the identity error ends the command.
        /// </summary>
        private void _InitAccounts()
        {
            ArsConnection conn = GetConnection();

            if (_accounts == null)
                return;

            List<ArsSecurityPrincipalObject> accounts = new List<ArsSecurityPrincipalObject>();

            foreach (IdentityParameter param in _accounts)
            {
                LegacyDirectoryObject identity = conn.GetObject<ArsSecurityPrincipalObject>(param);
                if (identity == null)
                {
                    WriteWarning(string.Format("Can't lookup account for identity: '{0}'", param.Value));
                    continue;
                }
                ArsSecurityPrincipalObject principalObject = identity as ArsSecurityPrincipalObject;
                if (principalObject == null)
                {
                    WriteWarning(string.Format("'{0}' is not valid account object", identity.CanonicalName));
                    continue;
                }

                accounts.Add(principalObject);
            }

            // Example: with three accounts where only the third resolves, two warnings are written
            // and Accounts holds one principal. The identity error is reached only when all fail,
            // and it reports the first identity's value.
            if (accounts.Count == 0)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_accounts[0].Value);
            _parameters.Accounts = accounts;

        }

        #endregion

        protected override void BeginProcessing()
        {
            // In the Copy set nothing is prepared. This return also skips base.BeginProcessing, so
            // the base setup runs only for the Default set.
            if (ParameterSetName != "Default")
            {
                return;
            }

            base.BeginProcessing();
            
            // These steps must run before the Rights == 0 check, because the extended-right and
            // validated-write steps can add flags to Rights.
            _InitAccounts();
            _InitProperties();
            _InitExtendedRights();
            _InitValidatedWrites();
            _InitChildTypes();
            _InitApplyToTypes();

            //Check parameters

            if(Rights == 0)
                throw new Exception("At least one of these parameters must be supplied: -Rights, -ValidatedWrite, -ExtendedRight");

        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();
            // The target may be any directory object. A failed lookup writes a warning and
            // returns, so later pipeline records are still processed.
            LegacyDirectoryObject targetObject = connection.GetObject(TargetIdentity);
            if (targetObject == null)
            {
                WriteWarning(string.Format("Can't lookup object for identity: {0}", TargetIdentity.Value));
                return;
            }

            // Set before Security is read and before CommitChanges, so the entry reads and writes
            // only the DACL part of the descriptor.
            targetObject.DirectoryEntry.Options.SecurityMasks = SecurityMasks.Dacl;

            WriteVerbose(string.Format("GetAttributeValue-MELLEZOPermission: Process '{0}'", targetObject.CanonicalName));
            ArsObjectSecurity securityObject = targetObject.Security;

            // Reported as a non-terminating PermissionDenied error that affects this target only.
            if (securityObject == null)
            {
                ErrorRecord err = new ErrorRecord(new Exception(string.Format("Can't access object security descriptor: '{0}'", targetObject.Path)),
                                                   null, ErrorCategory.PermissionDenied, targetObject);
                WriteError(err);
                return;
            }
            if(ParameterSetName == "Default")
            {
                // The ACEs are written to the output before ShouldProcess, so -WhatIf still shows
                // what would be added. All of them are then added and saved with a single
                // CommitChanges.
                var aces = securityObject.CreateAces(_parameters);
                foreach (ArsPermission ace in aces)
                {
                    WriteObject(ace);
                }
                if(ShouldProcess(targetObject.CanonicalName))
                { 
                    foreach (ArsPermission ace in aces)
                    {
                        securityObject.AddPermission(ace);
                    }

                    targetObject.CommitChanges();

                }
            }
            else
            {
                // The supplied permission is output even when ShouldProcess declines, and it is
                // added to every target piped in.
                WriteObject(_inputPermission);
                if(ShouldProcess(targetObject.CanonicalName))
                {
                    securityObject.AddPermission(_inputPermission);
                    targetObject.CommitChanges();
                }
            }
        }

    }

    [Cmdlet(VerbsCommon.Set, "MELLEZOObjectSecurity", SupportsShouldProcess = true)]
    public class SetObjectSecurityCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _identity;
        private IdentityParameter _owner;
        private bool _removeRules;
        private SwitchParameter _lockInheritance;
        private SwitchParameter _unlockInheritance;

        /// <summary>
        /// Identity names no parameter set, so it belongs to all of them. The set is chosen by
        /// which of -Owner, -LockInheritance or -UnlockInheritance is given.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        [Parameter(Mandatory = true, ParameterSetName="Owner")]
        public IdentityParameter Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        [Parameter(Mandatory = true, ParameterSetName="Lock")]
        public SwitchParameter LockInheritance
        {
            get { return _lockInheritance; }
            set { _lockInheritance = value; }
        }

        [Parameter(Mandatory = true, ParameterSetName="Unlock")]
        public SwitchParameter UnlockInheritance
        {
            get { return _unlockInheritance; }
            set { _unlockInheritance = value; }
        }

        /// <summary>
        /// Exists only in the Lock set. It decides whether blocking inheritance removes the
        /// inherited permissions or copies them.
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName="Lock")]
        public SwitchParameter Remove
        {
            get { return _removeRules; }
            set { _removeRules = value; }
        }

        protected override void ProcessRecord()
        {
            ArsConnection connection = GetConnection();
            LegacyDirectoryObject targetObject = connection.GetObject(_identity);

            // Unlike AddPermissionCmdlet, a missing target here goes to ThrowOnInvalidIdentity
            // instead of producing a warning.
            if (targetObject == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_identity.Value);
            }

            // Only the part of the descriptor that the parameter set changes is written.
            targetObject.DirectoryEntry.Options.SecurityMasks = ParameterSetName == "Owner" ? SecurityMasks.Owner : SecurityMasks.Dacl;
            if (targetObject.Security == null)
            {
                ErrorRecord err = new ErrorRecord(new Exception(string.Format("Can't access object security descriptor: '{0}'", targetObject.Path)),
                                                   null, ErrorCategory.PermissionDenied, targetObject);
                WriteError(err);
                return;
            }
            // Assigned only in the Lock branch, where it becomes the ShouldProcess action text.
            string operation;
            switch(ParameterSetName)
            {
                case "Owner":
                    // The new owner must resolve as a security principal, and a failed lookup is
                    // passed to ThrowOnInvalidIdentity.
                    ArsSecurityPrincipalObject accountObject = connection.GetObject<ArsSecurityPrincipalObject>(_owner);

                    if (accountObject == null)
                        CommonExceptionHelpers.ThrowOnInvalidIdentity(_owner.Value);

                    if (ShouldProcess(targetObject.DN, string.Format("Set owner = {0}", accountObject.AccountName)))
                    {
                        targetObject.Security.Owner = accountObject;
                        targetObject.CommitChanges();
                        // Output is built from the new owner's DN by an IOutputObjectBuilder
                        // resolved from the container, and only once the change has been
                        // committed.
                        IOutputObjectBuilder outputBuilder = GetContainer().Resolve<IOutputObjectBuilder>();
                        WriteObject(outputBuilder.Build(accountObject.DN));
                    }
                    break;
                case "Lock":
                    // True removes the inherited permissions when blocking, and false copies them
                    // onto the object.
                    operation = _removeRules ? "Block permission inheritance and remove inherited permissions" : "Block permission inheritance and copy inherited permissions";
                    if (ShouldProcess(targetObject.DN, operation))
                    {
                        targetObject.Security.LockPermissionInheritance(_removeRules);
                        targetObject.CommitChanges();
                    }                 
                    break;
                case "Unlock":
                    // Unlock takes no options, and ShouldProcess is asked with the target DN and a
                    // fixed action text.
                    if(ShouldProcess(targetObject.DN, "Unblock permission inheritance"))
                    {
                        targetObject.Security.UnlockPermissionInheritance();
                        targetObject.CommitChanges();
                    }
                    break;
            }
        }
    }
}
