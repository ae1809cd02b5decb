/*
 * Base for cmdlets that change directory objects through ADSI entries. It wraps delete, move,
 * rename and commit calls to AdsiUtility, builds ShouldProcess prompts from distinguished names,
 * and checks group membership with a base-scope search. The move, rename and commit helpers tell
 * AdsiUtility whether the current connection is an ArsServerConnection. They hand back the message
 * it returns, leaving reporting to the caller. Host services are created once per session and
 * shared through a session variable.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Common;
using System.DirectoryServices;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using System.Management.Automation.Host;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data.ObjectBuilding.Proxy;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ExtraProperties;
using BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters.ParameterObjects;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Advanced;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System.Management.Automation.Runspaces;
using ParameterSet = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterSet;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public abstract class AdsiConnectionBasedCmdlet : ConnectionAwareCmdlet
    {
        protected IHostServices HostServices
        {
            get
            {
                // Returns null when there is no session state; otherwise the first call in a
                // session creates the services and stores them in a session variable, so later
                // cmdlets reuse the same instance.
                IHostServices services = null;
                if( SessionState != null )
                {
                    services = (IHostServices)SessionState.PSVariable.GetValue( "QuestHostServices", null );
                    
                    if( services == null )
                    {
                        services = new HostServices( Host, SessionState );
                        SessionState.PSVariable.Set( "QuestHostServices", services );
                    }
                }
                return services;
            }
        }

        public void CloseConnection()
        {
        }


        protected virtual void DeleteObject( LegacyDirectoryObject dirObject, bool deleteTree )
        {
            CommonExceptionHelpers.CheckArgForNull("dirObject", dirObject);
            bool isAnonymous;
            // The out flag picks the output stream: an anonymous result is surfaced as a warning,
            // anything else only as verbose output.
            string errorMessage = AdsiUtility.DeleteObject(dirObject.DirectoryEntry, dirObject.Connection.Parameters.UseArs, deleteTree, out isAnonymous);
            if (isAnonymous)
                WriteWarning(errorMessage);
            else
                WriteVerbose(errorMessage);
        }

        protected virtual string MoveObject( DirectoryEntry dirEntryObjectToMove, DirectoryEntry dirEntryNewParent )
        {
            CommonExceptionHelpers.CheckArgForNull("dirEntryObjectToMove", dirEntryObjectToMove);
            CommonExceptionHelpers.CheckArgForNull("dirEntryNewParent", dirEntryNewParent);
            var errorMessage = AdsiUtility.MoveObject( dirEntryObjectToMove, dirEntryNewParent, GetConnection() is ArsServerConnection );
            // KeepAlive keeps both entries reachable until the native move has returned, so the
            // collector cannot finalize them in the middle of the call.
            GC.KeepAlive(dirEntryObjectToMove);
            GC.KeepAlive(dirEntryNewParent);
            return errorMessage;
        }

        protected virtual string RenameObject( DirectoryEntry dirEntryObjectToRename, string newRdn )
        {
            CommonExceptionHelpers.CheckArgForNull("dirEntryObjectToRename", dirEntryObjectToRename);
            CommonExceptionHelpers.CheckArgForNull("newRdn", newRdn);
            var errorMessage = AdsiUtility.RenameObject( dirEntryObjectToRename, newRdn, GetConnection() is ArsServerConnection );
            GC.KeepAlive(dirEntryObjectToRename);
            return errorMessage;
        }

        protected virtual string CommitObject( DirectoryEntry dirEntry)
        {
            CommonExceptionHelpers.CheckArgForNull("dirEntry", dirEntry);
            // The returned message is passed through unchanged; NewATLinkCmdlet treats a null
            // message as success.
            var errorMessage = AdsiUtility.CommitChanges( dirEntry, GetConnection() is ArsServerConnection ) ;
            return errorMessage;
        }

        protected bool ShouldProcessCreation(string objectClass, string name, string dn)
        {
            // The same formatted text serves as both the verbose description and the confirmation
            // query.
            string actionName = string.Format(StringTable.ShouldProcessWarningForCreation, objectClass, name, dn);
            return ShouldProcess(actionName, actionName, StringTable.ShouldProcessCaption);
        }

        protected bool ShouldProcessMove(string objectClass, string oldDnOfObject, string dnOfNewParentContainer)
        {
            DistinguishedName movedDn = new DistinguishedName(oldDnOfObject);
            // The old DN is split into its leaf name and parent DN, so the prompt can show where
            // the object comes from as well as where it goes.
            var actionName = string.Format(StringTable.ShouldProcessWarningForMove, objectClass, movedDn.Name, movedDn.ParentDN, dnOfNewParentContainer);
            return ShouldProcess(actionName, actionName, StringTable.ShouldProcessCaption);
        }

        protected bool ShouldProcessRename(string objectClass, string oldDnOfObject, string newRdn)
        {
            DistinguishedName movedDn = new DistinguishedName(oldDnOfObject);
            // newRdn is parsed as a DN only to take its Name part for the prompt.
            DistinguishedName newDn = new DistinguishedName(newRdn);
            var actionName = string.Format(StringTable.ShouldProcessWarningForRename, objectClass, movedDn.Name, movedDn.ParentDN, newDn.Name);
            return ShouldProcess(actionName, actionName, StringTable.ShouldProcessCaption);
        }

        protected bool ObjectIsMemberOf( string groupDN, string objectDN )
        {
            var directory = GetContainer().Resolve<IDirectory>();
            // Backslash is escaped first so the backslashes added by the later replacements are
            // not escaped again; for example CN=A(B) becomes CN=A\28B\29 before it goes into the
            // filter.
            string escObjectDN = objectDN.Replace( "\\", "\\5c" ).Replace( "(", "\\28" ).Replace( ")", "\\29" ).Replace( "*", "\\2a" ).Replace( "/", "\\2f" );
            using (IDirectoryObject directoryObject = directory.FastBindToObject(groupDN))
            using (IDirectorySearcher searcher = directoryObject.GetSearcher())
            {
                // A base-scope search on the group itself, with an equality filter on member,
                // finds the group only when the escaped DN is among its member values; no result
                // means false.
                searcher.SearchScope = SearchScope.Base;
                searcher.Filter = LdapFilter.AttributeEqual( "member", escObjectDN ).Evaluate();
                if (searcher.FindOne() != null)
                    return true;
            }
            return false;
        }
    }
}
