/*
 * Restores deleted directory objects, optionally together with their deleted descendants.
 * RestoreDeletedCommand merges command-level parameters with each pipeline record, takes the
 * target cache from the TargetObject parameter and asks for confirmation. It then builds a
 * RestoreConfig holding the tree flag and request controls, and hands both to ObjectRestorer.
 * ObjectRestorer checks that the target is deleted and not recycled, then restores it, and its
 * children if asked, through an IRestoreServices chosen by RestoreServicesFactory: one
 * LDAP-request implementation and one action-based implementation. Restored caches reach the
 * output through an ISetObjectWriter, and RestoreException failures become non-terminating errors
 * while other exceptions propagate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Linq.Expressions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    internal class RestoreConfigBuilder : IRestoreConfigBuilder
    {
        public IRestoreConfig GetConfig(IParameterCollection parameters)
        {
            return new RestoreConfig()
                       {
                           RestoreTree = Get_RestoreTree(parameters),
                           Controls = ResolveControls(parameters)
                       };
        }

        private static bool Get_RestoreTree(IParameterCollection parameters)
        {
            // RestoreChildren is a switch: -RestoreChildren:$false leaves tree restore off.
            var restoreChildren = parameters.Get(ParameterId.RestoreChildren);
            return !restoreChildren.IsEmpty && (System.Management.Automation.SwitchParameter)restoreChildren.Value;
        }

        /// <summary>
        /// Turns the Control hashtable into one ControlImpl per entry, using the key's string as
        /// Name. A null value, or one whose ToString is empty, becomes the text "null", so
        /// @{a=$null} gives Value "null" and @{b=5} gives "5". The sequence is lazy and follows the
        /// hashtable's enumeration order, which is unspecified.
        /// </summary>
        private static IEnumerable<IControl> ResolveControls(IParameterCollection parameters)
        {
            var controlsParameter = parameters.Get(ParameterId.Control);

            if (controlsParameter.IsEmpty)
            {
                // With no Control parameter the restore is sent with no extra controls, as an
                // empty sequence rather than null.
                return Enumerable.Empty<IControl>();
            }

            var controls = (Hashtable) controlsParameter.Value;

            return controls.Cast<DictionaryEntry>()
                .Select(de => new {de, value = de.Value ?? "null"})
                .Select(a => new {a, strValue = a.value.ToString()}).Select(
                    a => new {a, finalValue = string.IsNullOrEmpty(a.strValue) ? "null" : a.strValue})
                .Select(a => new ControlImpl {Name = a.a.a.de.Key.ToString(), Value = a.finalValue});
        }
    }

    /// <summary>
    /// Plain carrier for the options built above; the setters are internal, so only this assembly
    /// fills it.
    /// </summary>
    internal class RestoreConfig : IRestoreConfig
    {
        #region IRestoreConfig Members

        public bool RestoreTree { get; internal set; }
        public IEnumerable<IControl> Controls { get; internal set; }

        #endregion
    }

    internal class RestoreDeletedCommand : ICommand
    {
        #region ICommand Members

        private readonly IRestoreTargetResolver targetResolver;
        private readonly IRestoreConfigBuilder configBuilder;
        private readonly IObjectRestorer objectRestorer;
        private readonly IRestoredObjectWriter writer;
        private readonly IErrorHandler errorHandler;
        private readonly IConfirmationManager confirmationManager;

        /// <summary>
        /// Command-level parameters stored as given by BeginProcessing, with no validation or
        /// pre-processing, and merged with every record.
        /// </summary>
        private IParameterCollection commandParameters;

        public RestoreDeletedCommand(
            IRestoreTargetResolver targetResolver,
            IRestoreConfigBuilder configBuilder,
            IObjectRestorer objectRestorer,
            IRestoredObjectWriter writer,
            IErrorHandler errorHandler,
            IConfirmationManager confirmationManager
            )
        {
            this.targetResolver = targetResolver;
            this.configBuilder = configBuilder;
            this.objectRestorer = objectRestorer;
            this.writer = writer;
            this.errorHandler = errorHandler;
            this.confirmationManager = confirmationManager;
        }

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            commandParameters = parameters;
        }

        /// <summary>
        /// Handles one pipeline record end to end. Any exception goes to errorHandler, including
        /// those thrown while writer.Write enumerates the lazy restore sequence; with
        /// RestoreErrorHandler, a RestoreException is reported and the next record still runs.
        /// Objects written before a failure stay written, so a tree restore that fails on a child
        /// leaves the target and the earlier children restored.
        /// </summary>
        void ICommand.ProcessRecord(IParameterCollection record)
        {
            try
            {
                var mergedParameters = commandParameters.Merge(record);

                var targetObject = targetResolver.GetTarget(mergedParameters);
                // Confirmation uses the canonical name and comes before the config is built, so a
                // declined record never has its RestoreChildren or Control values read.
                if (!confirmationManager.ConfirmObjectRestore(targetObject.Path.DN.CanonicalName))
                {
                    return;
                }
                var config = configBuilder.GetConfig(mergedParameters);

                // RestoreObject is an iterator: no check and no directory change happens until
                // writer.Write enumerates it.
                var restoredObjects = objectRestorer.RestoreObject(targetObject, config);

                writer.Write(restoredObjects);
            }
            catch (Exception e)
            {
                errorHandler.HandleException(e);
            }
        }

        void ICommand.EndProcessing()
        {
        }
        #endregion
    }

    internal class RestoredObjectWriter : IRestoredObjectWriter
    {
        private readonly ISetObjectWriter innerWriter;

        public RestoredObjectWriter(ISetObjectWriter innerWriter)
        {
            this.innerWriter = innerWriter;
        }

        /// <summary>
        /// Passes each restored cache to the inner ISetObjectWriter, one call per cache, in the
        /// order the restorer yields them.
        /// </summary>
        public void Write(IEnumerable<IObjectCache> objects)
        {
            foreach (var o in objects)
            {
                innerWriter.Write(o);
            }
        }
    }

    internal class RestoreErrorHandler : IErrorHandler
    {
        private readonly IHostServices hostServices;

        public RestoreErrorHandler(IHostServices hostServices)
        {
            this.hostServices = hostServices;
        }

        /// <summary>
        /// Only a RestoreException becomes a host error carrying its ObjectIdentity, which lets the
        /// pipeline go on; any other exception is thrown again and leaves ProcessRecord.
        /// </summary>
        public void HandleException(Exception e)
        {
            if (e is RestoreException)
            {
                var toHandle = e as RestoreException;
                hostServices.WriteError(toHandle, toHandle.Message, toHandle.ObjectIdentity);
            }
            else
            {
                throw e;
            }
        }
    }

    internal class ObjectRestorer : IObjectRestorer
    {
        private readonly IRestoreServices services;
        private readonly IClassFactory classFactory;
        private readonly ILookup lookup;

        public ObjectRestorer(IRestoreServices services, IClassFactory classFactory, ILookup lookup)
        {
            this.services = services;
            this.classFactory = classFactory;
            this.lookup = lookup;
        }

        #region IObjectRestorer Members

        /// <summary>
        /// Yields the restored target first, then each deleted descendant in the order
        /// GetDeletedChildren returns them. Both checks throw a RestoreException with the target DN
        /// as its identity: LookupDeletedDN must find the target, and the target must not be
        /// recycled.
        /// </summary>
        public IEnumerable<IObjectCache> RestoreObject(IObjectCache targetObject, IRestoreConfig config)
        {
            if (lookup.LookupDeletedDN(targetObject.Path.DN.ToString()) == null)
            {
                ThrowNotDeletedException(targetObject);
            }

            var top = classFactory.GetTop(targetObject);
            if (top.IsRecycled)
            {
                ThrowRecycledException(targetObject);
            }

            // Children are collected eagerly with ToList before the target is restored, because
            // the search uses the target's current DN and a restore can give the target a new DN.
            // ToList also finishes and disposes the searches before any restore request is sent.
            // With RestoreTree false, no search runs at all.
            var children = config.RestoreTree
                               ? services.GetDeletedChildren(targetObject).ToList()
                               : Enumerable.Empty<IObjectCache>();
            // Each child is sent the same controls as the target.
            yield return services.RestoreObject(targetObject, config.Controls);

            foreach (var child in children)
            {
                yield return services.RestoreObject(child, config.Controls);
            }
        }

        #endregion

        private static void ThrowNotDeletedException(IObjectCache targetObject)
        {
            var message = string.Format(StringTable.E_ILLEGAL_MODIFY_OPERATION,
                                        StringTable.E_CANNOT_RESTORE_NOT_DELETED_OBJECT);
            throw new RestoreException(message) {ObjectIdentity = targetObject.Path.DN.ToString()};
        }

        private static void ThrowRecycledException(IObjectCache targetObject)
        {
            var message = string.Format(StringTable.E_ILLEGAL_MODIFY_OPERATION,
                                        StringTable.E_CANNOT_RESTORE_RECYCLED_OBJECT);
            throw new RestoreException(message) {ObjectIdentity = targetObject.Path.DN.ToString()};
        }
    }

    /// <summary>
    /// Chooses the restore mechanism from the directory's server type: RestoreServicesForArs for
    /// the one type tested in Create, RestoreServicesForAD for every other type. Only the second
    /// needs directoryInfo and lookup; only the first needs actionFactory and host.
    /// </summary>
    internal class RestoreServicesFactory
    {
        private readonly IDirectory directory;
        private readonly IDirectoryInfo directoryInfo;
        private readonly ILookup lookup;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IActionFactory actionFactory;
        private readonly IHostServices host; 

        public RestoreServicesFactory(IDirectory directory,
                                      IDirectoryInfo directoryInfo,
                                      ILookup lookup,
                                      IObjectCacheBuilder cacheBuilder,
                                      IActionFactory actionFactory,
                                      IHostServices host
            )
        {
            this.directory = directory;
            this.directoryInfo = directoryInfo;
            this.lookup = lookup;
            this.cacheBuilder = cacheBuilder;
            this.actionFactory = actionFactory;
            this.host = host;
        }

        public IRestoreServices Create()
        {
            if (directory.ServerType == ServerType.ActiveRoles)
            {
                return new RestoreServicesForArs(directory, actionFactory, cacheBuilder, host);
            }
            return new RestoreServicesForAD(directory, directoryInfo, lookup, cacheBuilder);
        }
    }

    /// <summary>
    /// Restores through direct LDAP requests and finds deleted children through a tombstone search;
    /// each request binds a connection fetched from the directory.
    /// </summary>
    internal class RestoreServicesForAD : IRestoreServices
    {
        private readonly IDirectory directory;
        private readonly IDirectoryInfo directoryInfo;
        private readonly ILookup lookup;
        private readonly IObjectCacheBuilder cacheBuilder;

        public RestoreServicesForAD(IDirectory directory, IDirectoryInfo directoryInfo, ILookup lookup,
                                    IObjectCacheBuilder cacheBuilder)
        {
            this.directory = directory;
            this.directoryInfo = directoryInfo;
            this.lookup = lookup;
            this.cacheBuilder = cacheBuilder;
        }

        #region IRestoreServices Members

        /// <summary>
        /// Removes a deleted object's entry outright. ShowDeletedControl lets the request address
        /// the deleted entry. A non-zero result code and a DirectoryOperationException both become
        /// a PermanentDeleteException carrying the DN, so callers see one exception type.
        /// </summary>
        public void PermanentDelete(IObjectCache cache)
        {
            var dn = cache.Path.DN.ToString();
            var connection = directory.GetConnection();
            connection.Bind();
            connection.SessionOptions.ProtocolVersion = 3;

            var request = new DeleteRequest(dn);
            request.Controls.Add(new ShowDeletedControl());
            request.Controls.Add(new DirectoryControl("1.2.840.113556.1.4.2064", null, false, true));

            try
            {
                var response = (DeleteResponse) connection.SendRequest(request);

                if (response.ResultCode != 0)
                {
                    throw new PermanentDeleteException(response.ErrorMessage) {ObjectIdentity = dn};
                }
            }
            catch (DirectoryOperationException e)
            {
                throw new PermanentDeleteException(e.Message) {ObjectIdentity = dn};
            }
        }

        /// <summary>
        /// Moves the deleted object back under its lastKnownParent and returns a fresh cache read
        /// at the new DN, so the output reflects the restored entry rather than the deleted one.
        /// </summary>
        public IObjectCache RestoreObject(IObjectCache target, IEnumerable<IControl> controls)
        {
            var lastKnownParent = GetLastKnownParent(target);

            var newDN = InternalRestore(target.Path.DN.ToString(), lastKnownParent);

            return cacheBuilder.FromDN(newDN);
        }

        private string GetLastKnownParent(IObjectCache target)
        {
            // The parent must currently be found by LookupDN; otherwise the restore stops with a
            // RestoreException citing no last known parent.
            var lastKnownParent = (string) target.GetAttributeValue("lastKnownParent");

            if (lookup.LookupDN(lastKnownParent) == null)
            {
                ThrowInvalidParentException(target);
            }

            return lastKnownParent;
        }

        public IEnumerable<IObjectCache> GetDeletedChildren(IObjectCache target)
        {
            var childrenDNs = InternalSearchChildren(target.Path.DN.ToString());

            foreach (var child in childrenDNs)
            {
                yield return cacheBuilder.FromDN(child);
            }
        }

        #endregion

        private static void ThrowInvalidParentException(IObjectCache targetObject)
        {
            var message = string.Format(StringTable.E_ILLEGAL_MODIFY_OPERATION, StringTable.E_NO_LAST_KNOWN_PARENT);
            throw new RestoreException(message) {ObjectIdentity = targetObject.Path.DN.ToString()};
        }

        /// <summary>
        /// Returns every descendant in pre-order: each direct child, then that child's own
        /// descendants, before the next direct child. A parent therefore always comes before its
        /// descendants, so ObjectRestorer restores parents first. Each level of recursion opens its
        /// own bind and search while the outer one is still being enumerated.
        /// </summary>
        private IEnumerable<string> InternalSearchChildren(string targetDN)
        {
            foreach (var directChild in InternalSearchDirectChildren(targetDN))
            {
                yield return directChild;

                foreach (var transitiveChild in InternalSearchChildren(directChild))
                {
                    yield return transitiveChild;
                }
            }
        }

        private IEnumerable<string> InternalSearchDirectChildren(string targetDN)
        {
            // The search starts at the default search context rather than at the target, since
            // deleted children are matched by their lastKnownParent value and not by their place
            // in the tree.
            using (var searchRoot = directory.FastBindToObject(directoryInfo.DefaultSearchContext))
            {
                using (var searcher = searchRoot.GetSearcher())
                {
                    // This is due to what ADSI expects in the filter.
                    var lastKnownParent = targetDN.Replace("\\", "\\\\");

                    // Tombstone = true includes deleted objects in the search; the filter then
                    // keeps only entries whose lastKnownParent is the target.
                    searcher.Tombstone = true;
                    // After the doubling above, a target DN holding one backslash, such as
                    // CN=Printer1\0ADEL:x,CN=Deleted Objects, goes into the filter with two.
                    searcher.Filter = LdapFilter.AttributeEqual("lastKnownParent", lastKnownParent).Evaluate();

                    searcher.AddAttributeToLoad("lastKnownParent");

                    foreach (var result in searcher.FindAll())
                    {
                        yield return AdsPath.GetDN(result.Path);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the new DN from the deleted RDN, cut at the first \0A escape, plus the target
        /// container, then sends one modify that removes isDeleted and replaces distinguishedName
        /// with that DN. For example, CN=Printer1\0ADEL:x gives index 11 and the RDN CN=Printer1,
        /// which becomes CN=Printer1,OU=Devices,DC=corp for the container OU=Devices,DC=corp.
        /// </summary>
        private string InternalRestore(string sourceDN, string targetContainerDN)
        {
            // extract RDN, remove the rest
            var rdn = DistinguishedName.GetRdn(sourceDN);
            var index = rdn.IndexOf("\\0A");
            rdn = rdn.Remove(index);

            var resultDN = rdn + "," + targetContainerDN;

            var connection = directory.GetConnection();
            connection.Bind();
            connection.SessionOptions.ProtocolVersion = 3;

            var isDeletedMod = new DirectoryAttributeModification
                                   {
                                       Name = "isDeleted",
                                       Operation = DirectoryAttributeOperation.Delete
                                   };

            var distinguishedNameMod = new DirectoryAttributeModification
                                           {
                                               Name = "distinguishedName",
                                               Operation = DirectoryAttributeOperation.Replace
                                           };
            distinguishedNameMod.Add(resultDN);

            var request = new ModifyRequest(sourceDN, isDeletedMod, distinguishedNameMod);
            // ShowDeletedControl lets the modify reach the deleted entry at sourceDN; a non-zero
            // result becomes a RestoreException naming that DN.
            request.Controls.Add(new ShowDeletedControl());

            var response = (ModifyResponse) connection.SendRequest(request);
            if (response.ResultCode != 0)
            {
                throw new RestoreException(response.ErrorMessage) {ObjectIdentity = sourceDN};
            }
            return resultDN;
        }

        /// <summary>
        /// Two instances are equal when all four injected dependencies are equal; the object
        /// overload also requires the exact runtime type, so a subclass never compares equal.
        /// </summary>
        public bool Equals(RestoreServicesForAD obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj.directory, directory) &&
                   Equals(obj.directoryInfo, directoryInfo) &&
                   Equals(obj.lookup, lookup) &&
                   Equals(obj.cacheBuilder, cacheBuilder);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (RestoreServicesForAD)) return false;
            return Equals((RestoreServicesForAD) obj);
        }
    }

    /// <summary>
    /// Restores through an action from actionFactory and keeps the action's operation ID and status
    /// with the returned cache.
    /// </summary>
    internal class RestoreServicesForArs : IRestoreServices
    {
        private readonly IDirectory directory;
        private readonly IActionFactory actionFactory;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IHostServices host;

        public RestoreServicesForArs(IDirectory directory,
                                     IActionFactory actionFactory,
                                     IObjectCacheBuilder cacheBuilder,
                                     IHostServices host
            )
        {
            this.directory = directory;
            this.cacheBuilder = cacheBuilder;
            this.actionFactory = actionFactory;
            this.host = host;
        }

        #region IRestoreServices Members

        public void PermanentDelete(IObjectCache target)
        {
        }

        /// <summary>
        /// A COMException is reported as a host error for the target DN and the original target
        /// cache is returned, so the sequence goes on and the writer still gets an object for it;
        /// other exceptions propagate.
        /// </summary>
        public IObjectCache RestoreObject(IObjectCache target, IEnumerable<IControl> controls)
        {
            try
            {
                var action = actionFactory.NewRestoreAction(target.Path.DN.ToString());
                var result = action.Execute(controls);

                //Wrap the various operation properties we've got into the extra info argument of the cache
                var extra = new Dictionary<string, object>
                                {
                                    {"psvaOperationID", result.OperationID},
                                    {"psvaOperationStatus", result.OperationStatus},
                                };

                // The cache is read at the DN the action reports and carries the operation ID and
                // status under the psva keys as extra data.
                return cacheBuilder.FromDN(result.ResultDN, extra);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                host.WriteError(e, e.Message, target.Path.DN.ToString());
                return target;
            }
        }

        /// <summary>
        /// Binds to the target itself and runs a search that includes tombstones and uses an
        /// attribute-scoped query over lastKnownParent; each hit becomes a cache read at its DN.
        /// The bind and the searcher stay open until the caller finishes enumerating.
        /// </summary>
        public IEnumerable<IObjectCache> GetDeletedChildren(IObjectCache target)
        {
            using (var obj = directory.FastBindToObject(target.Path.DN.ToString()))
            {
                using (var searcher = obj.GetSearcher())
                {
                    searcher.Tombstone = true;
                    searcher.AttributeScopeQuery = "lastKnownParent";

                    foreach (var result in searcher.FindAll())
                    {
                        yield return cacheBuilder.FromDN(AdsPath.GetDN(result.Path));
                    }
                }
            }
        }

        #endregion

        public bool Equals(RestoreServicesForArs obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj.directory, directory) &&
                   Equals(obj.actionFactory, actionFactory) &&
                   Equals(obj.cacheBuilder, cacheBuilder);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (RestoreServicesForArs)) return false;
            return Equals((RestoreServicesForArs) obj);
        }
    }

    internal class RestoreTargetResolver : IRestoreTargetResolver
    {
        #region IRestoreTargetResolver Members

        /// <summary>
        /// The TargetObject value is cast to IGenericDirectoryObject and its cache is used as it
        /// is, with no directory lookup here.
        /// </summary>
        public IObjectCache GetTarget(IParameterCollection parameters)
        {
            var genericDirectoryObject = (IGenericDirectoryObject) parameters.Get(ParameterId.TargetObject).Value;

            return genericDirectoryObject.Cache;
        }

        #endregion
    }
}
