/*
 * Turns parameter ids into changes on a cached directory object. The constructor fills two tables
 * that map a parameter id to an action taking the object cache and the parameter's value:
 * UpdateCreation uses one and Update uses the other. An entry either writes one attribute straight
 * to the cache, passes a multi-valued change to the modification writer, or gets a typed class
 * wrapper from the class factory and sets a property or calls a method on it. Update and
 * UpdateCreation give the parameter collection a function that turns an id into an action bound to
 * the cache. Ids missing from the chosen table become no-ops.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Implements the set action on a directory object depending on the type
    /// of the object and which parameters have been provided.
    /// </summary>
    internal sealed class ParametersHandler : IParametersHandler
    {
        private readonly IClassFactory classFactory;
        /// <summary>
        /// Applies the rebuilt multi-valued modifications that the entries added by
        /// MapMultiValueAttribute create.
        /// </summary>
        private readonly IModificationWriter modificationWriter;
        /// <summary>
        /// Table that Update uses. It is filled once in the constructor through the Map helpers,
        /// and each helper calls Dictionary.Add, so mapping the same id twice throws
        /// ArgumentException when the handler is built.
        /// </summary>
        private readonly Dictionary<ParameterId, Action<IObjectCache, object>> setMap;
        /// <summary>
        /// Table that UpdateCreation uses. It has only three entries; GroupType and GroupScope also
        /// appear in setMap with different behaviour, which works because the two tables are
        /// separate dictionaries.
        /// </summary>
        private readonly Dictionary<ParameterId, Action<IObjectCache, object>> createMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersHandler"/> class.
        /// </summary>
        /// <param name="classFactory">The class factory to create class objects.</param>
        /// <param name="modificationWriter">The ModificationWriter to apply Multi--Valued modifications.</param>
        public ParametersHandler(IClassFactory classFactory, IModificationWriter modificationWriter)
        {
            this.classFactory = classFactory;
            this.modificationWriter = modificationWriter;

            // Both group entries ignore the supplied value and write 0 to groupType. The requested
            // type or scope is applied only by Update, through the group wrapper entries in
            // setMap.
            createMap = new Dictionary<ParameterId, Action<IObjectCache, object>>
            {
                { 
                    ParameterId.GroupType, 
                    (c, v) => { c.SetAttributeValue("groupType", 0); }
                },

                { 
                    ParameterId.GroupScope, 
                    (c, v) => { c.SetAttributeValue("groupType", 0); }
                },

                {
                    ParameterId.Type,
                    (c, v) =>
                    {
                        // The value is cast to string, so a non-string value throws
                        // InvalidCastException. A null value passes the cast, compares unequal and
                        // leaves the cache untouched. The comparison ignores case, so "Computer"
                        // also matches.
                        if (string.Equals((string)v, "computer", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The flag value written here is fixed and does not depend on v.
                            c.SetAttributeValue("userAccountControl", 0x1020);
                        }
                    }
                }
            };

            // setMap must exist before any Map helper runs, because every helper adds to it.
            setMap = new Dictionary<ParameterId, Action<IObjectCache, object>>();
            // Single-valued entries pass the value through unchanged. For example, a City value of
            // "Paris" becomes cache.SetAttributeValue("l", "Paris").
            MapAttribute(ParameterId.City, "l");
            MapAttribute(ParameterId.Company, "company");
            MapAttribute(ParameterId.Department, "department");
            MapAttribute(ParameterId.Description, "description");
            MapAttribute(ParameterId.DisplayName, "displayName");
            MapAttribute(ParameterId.Email, "mail");
            MapAttribute(ParameterId.Fax, "facsimileTelephoneNumber");
            MapAttribute(ParameterId.FirstName, "givenName");
            MapAttribute(ParameterId.HomeDirectory, "homeDirectory");
            MapAttribute(ParameterId.HomeDrive, "homeDrive");
            MapAttribute(ParameterId.HomePhone, "homePhone");
            MapAttribute(ParameterId.Initials, "initials");
            MapAttribute(ParameterId.LastName, "sn");
            MapAttribute(ParameterId.Location, "location");
            MapAttribute(ParameterId.LogonScript, "scriptPath");
            MapAttribute(ParameterId.Manager, "manager");
            MapAttribute(ParameterId.ManagedBy, "managedBy");
            MapAttribute(ParameterId.ManagerCanUpdateMembershipList, "edsaManagerCanUpdateMembershipList");
            MapAttribute(ParameterId.MobilePhone, "mobile");
            MapAttribute(ParameterId.Notes, "info");
            MapAttribute(ParameterId.Office, "physicalDeliveryOfficeName");
            MapAttribute(ParameterId.Pager, "pager");
            MapAttribute(ParameterId.PhoneNumber, "telephoneNumber");
            MapAttribute(ParameterId.PostalCode, "postalCode");
            MapAttribute(ParameterId.PostOfficeBox, "postOfficeBox");
            MapAttribute(ParameterId.ProfilePath, "profilePath");
            MapAttribute(ParameterId.Published, "edsvaPublished");
            MapAttribute(ParameterId.RequireManagerApproval, "edsvaApprovalByPrimaryOwnerRequired");
            MapAttribute(ParameterId.RequireSecondaryOwnerApproval, "edsvaApprovalBySecondaryOwnerRequired");
            MapAttribute(ParameterId.SamAccountName, "sAMAccountName");
            MapAttribute(ParameterId.SecondaryOwnersCanUpdateMembershipList, "edsvaSecondaryOwnersCanUpdateMembershipList");
            MapAttribute(ParameterId.StateOrProvince, "st");
            MapAttribute(ParameterId.StreetAddress, "streetAddress");
            MapAttribute(ParameterId.Title, "title");
            MapAttribute(ParameterId.UserPrincipalName, "userPrincipalName");
            MapAttribute(ParameterId.WebPage, "wWWHomePage");
            MapAttribute(ParameterId.MinimumPasswordAge, "msDS-MinimumPasswordAge");
            MapAttribute(ParameterId.MaximumPasswordAge, "msDS-MaximumPasswordAge");
            MapAttribute(ParameterId.Precedence, "msDS-PasswordSettingsPrecedence");
            MapAttribute(ParameterId.ReversibleEncriptionEnabled, "msDS-PasswordReversibleEncryptionEnabled");
            MapAttribute(ParameterId.PasswordHistoryLength, "msDS-PasswordHistoryLength");
            MapAttribute(ParameterId.PasswordComplexityEnabled, "msDS-PasswordComplexityEnabled");
            MapAttribute(ParameterId.MinimumPasswordLength, "msDS-MinimumPasswordLength");
            MapAttribute(ParameterId.LockoutTreshold, "msDS-LockoutThreshold");
            MapAttribute(ParameterId.ResetLockoutCounterAfter, "msDS-LockoutObservationWindow");
            MapAttribute(ParameterId.LockoutDuration, "msDS-LockoutDuration");
            // These entries expect the parameter value to be an IAttributeModification, not a
            // plain attribute value.
            MapMultiValueAttribute(ParameterId.AppliesTo, "msDS-PSOAppliesTo");
            MapMultiValueAttribute(ParameterId.Keywords, "edsvaKeywords");
            MapMultiValueAttribute(ParameterId.Member, "member");
            MapMultiValueAttribute(ParameterId.SecondaryOwner, "edsvaSecondaryOwners");
            // Typed entries cast the boxed value to the property type when the action runs. A
            // value of the wrong type throws InvalidCastException at that point, not during
            // construction.
            MapGroupAction(ParameterId.GroupType, (g, v) => { g.GroupType = (GroupType)v; });
            MapGroupAction(ParameterId.GroupScope, (g, v) => { g.GroupScope = (GroupScope)v; });
            MapUserAction(ParameterId.AccountExpires, (u, v) => { u.AccountExpires = (DateTime?)v; });
            MapUserAction(ParameterId.PasswordNeverExpires, (u, v) => { u.PasswordNeverExpires = (bool)v; });
            MapUserAction(ParameterId.UserMustChangePassword, (u, v) => { u.UserMustChangePassword = (bool)v; });
            // Enable, Disable and Unlock ignore the value. If both Enable and Disable are given,
            // whichever action runs last decides AccountIsDisabled.
            MapUserAction(ParameterId.Enable, (u, v) => { u.AccountIsDisabled = false; });
            MapUserAction(ParameterId.Disable, (u, v) => { u.AccountIsDisabled = true; });
            MapUserAction(ParameterId.Unlock, (u, v) => { u.Unlock(); });
            MapUserAction(ParameterId.TrustForDelegation, (u, v) => { u.TrustedForDelegation = (bool)v; });
            MapUserAction(ParameterId.TsProfilePath, (u, v) => { u.TsProfilePath = (string)v; });
            MapUserAction(ParameterId.TsHomeDirectory, (u, v) => { u.TsHomeDirectory = (string)v; });
            MapUserAction(ParameterId.TsHomeDrive, (u, v) => { u.TsHomeDrive = (string)v; });
            MapUserAction(ParameterId.TsWorkDirectory, (u, v) => { u.TsWorkDirectory = (string)v; });
            MapUserAction(ParameterId.TsInitialProgram, (u, v) => { u.TsInitialProgram = (string)v; });
            MapUserAction(ParameterId.TsMaxConnectionTime, (u, v) => { u.TsMaxConnectionTime = (TimeSpan)v; });
            MapUserAction(ParameterId.TsMaxDisconnectionTime, (u, v) => { u.TsMaxDisconnectionTime = (TimeSpan)v; });
            MapUserAction(ParameterId.TsMaxIdleTime, (u, v) => { u.TsMaxIdleTime = (TimeSpan)v; });
            MapUserAction(ParameterId.TsAllowLogon, (u, v) => { u.TsAllowLogon = (bool)v; });
            // The value is unboxed as int before it is converted to the enum, so these parameters
            // must carry a boxed int.
            MapUserAction(ParameterId.TsRemoteControl, (u, v) => { u.TsRemoteControl = (RemoteControlType)(int)v; });
            MapUserAction(ParameterId.TsReconnectionAction, (u, v) => { u.TsReconnectionAction = (ReconnectionActionType)(int)v; });
            MapUserAction(ParameterId.TsBrokenConnectionAction, (u, v) => { u.TsBrokenConnectionAction = (BrokenConnectionActionType)(int)v; });
            MapUserAction(ParameterId.TsConnectClientDrives, (u, v) => { u.TsConnectClientDrives = (bool)v; });
            MapUserAction(ParameterId.TsConnectPrinterDrives, (u, v) => { u.TsConnectPrinterDrives = (bool)v; });
            MapUserAction(ParameterId.TsDefaultToMainPrinter, (u, v) => { u.TsDefaultToMainPrinter = (bool)v; });
            MapComputerAction(ParameterId.ResetComputerAccount, (c, v) => { c.ResetAccount(); });
            MapATLinkAction(ParameterId.ATLinkAccessTemplate, (l, v) => { l.AccessTemplateGUID = (Guid)v; });
            MapATLinkAction(ParameterId.ATLinkSecurableObject, (l, v) => { l.SetSecurableObjectGuid((Guid)v); });
            MapATLinkAction(ParameterId.ATLinkTrustee, (l, v) => { l.TrusteeSID = (System.Security.Principal.SecurityIdentifier)v; });
            MapATLinkAction(ParameterId.SynchronizedWithAD, (l, v) => { l.IsSynchronizedWithAD = (bool)v; });
            // LinkEnabled and LinkDisabled both write the LinkDisabled property, with opposite
            // values.
            MapEdsTopAction(ParameterId.LinkEnabled, (t, v) => { t.LinkDisabled = false; });
            MapEdsTopAction(ParameterId.LinkDisabled, (t, v) => { t.LinkDisabled = true; });
            MapEdsTopAction(ParameterId.LinkFlags, (t, v) => { t.LinkFlags = (LinkFlags)v; });
            // The bool value chooses which method is called, so false calls
            // DisableEmailAddressPolicy rather than doing nothing.
            MapTopAction(ParameterId.EnableEmailAddressPolicy, (t, v) =>
            {
                if ((bool)v) { t.EnableEmailAddressPolicy(); }
                else { t.DisableEmailAddressPolicy(); }
            });
        }

        private void MapAttribute(ParameterId id, string attribute)
        {
            // The lambda captures the attribute name, so each entry writes to its own attribute.
            setMap.Add(id, (cache, value) => { cache.SetAttributeValue(attribute, value); });
        }

        private void MapMultiValueAttribute(ParameterId id, string attribute)
        {
            setMap.Add(id, (cache, value) =>
            {
                // A value that is not an IAttributeModification throws InvalidCastException here.
                IAttributeModification modification = (IAttributeModification)value;
                // Copies Type and Values onto a new modification that carries this entry's
                // attribute name, so the incoming modification's own attribute is not used.
                var newModification = new AttributeModificationImpl(attribute, modification.Type, modification.Values);
                modificationWriter.ApplyModification(cache, newModification);
            });
        }

        #region Object Type Mapping

        /// <summary>
        /// Each wrapper helper asks the class factory for a wrapper over the cache every time a
        /// mapped action runs. Several user parameters therefore make several GetUser calls on the
        /// same cache.
        /// </summary>
        private void TopAction(IObjectCache cache, object value, Action<ITopClass, object> topAction)
        {
            ITopClass group = classFactory.GetTop(cache);
            topAction(group, value);
        }

        private void GroupAction(IObjectCache cache, object value, Action<IGroupClass, object> groupAction)
        {
            IGroupClass group = classFactory.GetGroup(cache);
            groupAction(group, value);
        }

        private void UserAction(IObjectCache cache, object value, Action<IUserClass, object> userAction)
        {
            IUserClass group = classFactory.GetUser(cache);
            userAction(group, value);
        }

        private void ComputerAction(IObjectCache cache, object value, Action<IComputerClass, object> computerAction)
        {
            IComputerClass computer = classFactory.GetComputer(cache);
            computerAction(computer, value);
        }

        private void ATLinkAction(IObjectCache cache, object value, Action<IEdsACEClass, object> atLinkAction)
        {
            IEdsACEClass acl = classFactory.GetEdsACE(cache);
            atLinkAction(acl, value);
        }

        private void EdsTopAction(IObjectCache cache, object value, Action<IEdsTopClass, object> edsTopAction)
        {
            IEdsTopClass top = classFactory.GetEdsTop(cache);
            edsTopAction(top, value);
        }

        /// <summary>
        /// The Map*Action helpers capture the typed delegate in a closure, so the wrapper is only
        /// fetched when the entry runs.
        /// </summary>
        private void MapTopAction(ParameterId id, Action<ITopClass, object> topAction)
        {
            setMap.Add(id, (c, v) => { TopAction(c, v, topAction); });
        }

        private void MapGroupAction(ParameterId id, Action<IGroupClass, object> groupAction)
        {
            setMap.Add(id, (c, v) => { GroupAction(c, v, groupAction); });
        }

        private void MapUserAction(ParameterId id, Action<IUserClass, object> userAction)
        {
            setMap.Add(id, (c, v) => { UserAction(c, v, userAction); });
        }

        private void MapComputerAction(ParameterId id, Action<IComputerClass, object> computerAction)
        {
            setMap.Add(id, (c, v) => { ComputerAction(c, v, computerAction); });
        }

        private void MapATLinkAction(ParameterId id, Action<IEdsACEClass, object> atLinkAction)
        {
            setMap.Add(id, (c, v) => { ATLinkAction(c, v, atLinkAction); });
        }

        private void MapEdsTopAction(ParameterId id, Action<IEdsTopClass, object> edsTopAction)
        {
            setMap.Add(id, (c, v) => { EdsTopAction(c, v, edsTopAction); });
        }

        #endregion Object Type Mapping

        /// <summary>
        /// Chooses an appropriate action to execute given a parameter id using the provided action map.
        /// </summary>
        /// <param name="actionMap">The action map to use.</param>
        /// <param name="parameterId">The ID of the parameter whose value we are attempting to set.</param>
        /// <param name="cache">Contains the directory object to update.</param>
        /// <returns>
        /// An action that sets the directory object's property corresponding to the provided parameter when invoked.
        /// </returns>
        private static Action<object> MappingFunction(
            Dictionary<ParameterId, Action<IObjectCache, object>> actionMap,
            ParameterId parameterId,
            IObjectCache cache)
        {
            Action<IObjectCache, object> action;
            // An id that has no entry in the given table is ignored without error.
            if (!actionMap.TryGetValue(parameterId, out action))
            {
                action = (c, v) => { }; // NOP
            }

            // The closure binds the cache, so a caller only has to supply the value.
            return v => { action(cache, v); };
        }

        public void Update(IObjectCache cache, IParameterCollection parameters)
        {
            // Uses setMap, the full attribute, wrapper and multi-value table.
            parameters.ForEach(id => MappingFunction(setMap, id, cache));
        }

        public void UpdateCreation(IObjectCache cache, IParameterCollection parameters)
        {
            // Uses createMap, so ids mapped only in setMap, such as City, do nothing here.
            parameters.ForEach(id => MappingFunction(createMap, id, cache));
        }
    }
}
