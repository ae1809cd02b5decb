/*
 * Adapts a System.DirectoryServices DirectoryEntry to the directory object interface. It reads and
 * writes attributes through the entry and drops to its native ADSI interfaces for multi-value
 * edits, group membership, passwords, moves and renames. COM errors from cache refreshes and
 * commits are translated into the library's own exceptions by one shared helper. New, moved and
 * renamed objects are wrapped through an overridable factory, so subclasses keep their own type.
 * Disposing releases the wrapped entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Interop.ActiveDs;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap;
using SysDS = System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess {
	public class AdsiDirectoryObject : IDirectoryObject, IDisposable {
		private readonly IDirectory directory;
		private readonly SysDS.DirectoryEntry directoryEntry;
		private bool disposed;

		/// <summary>
		/// A null entry is rejected up front; a null directory is stored as given and is only
		/// passed on to searches and the factory.
		/// </summary>
		internal AdsiDirectoryObject(IDirectory directory, SysDS.DirectoryEntry dirEntry) {
			if (dirEntry == null) {
				throw new ArgumentNullException("dirEntry");
			}
			this.directory = directory;
			directoryEntry = dirEntry;
		}

		protected IDirectory Directory {
			get { return directory; }
		}

		public virtual void SetControl(string name, string value) {
			// not supported by here
		}
		public virtual string GetControl(string name) {
			return null;
		}

		public string Path {
			get { return directoryEntry.Path; }
		}

		public virtual object GetAttributeValue(string attributeName) {
			try {
				return directoryEntry.InvokeGet(attributeName);
			}
			catch (COMException cex) {
				// Only this COM error code is mapped to an unknown-attribute exception; any other
				// COM failure is rethrown unchanged.
				if (cex.ErrorCode == unchecked((int)0x80020006)) {
					throw new InvalidAttributeException("Unknown attribute: " + attributeName, cex);
				}
				throw;
			}
		}

		public bool Contains(string attribute) {
			return directoryEntry.Properties.Contains(attribute);
		}

		public IEnumerable<string> PropertyNames {
			get { return directoryEntry.Properties.PropertyNames.Cast<string>(); }
		}

		public SysDS.DirectoryEntry DirectoryEntry {
			get { return directoryEntry; }
		}

		public IObjectOptions Options {
			// Returns a fresh wrapper over the entry's options on each read.
			get { return new AdsiObjectOptions(directoryEntry.Options); }
		}

		public virtual void GetInfo() {
			try {
				directoryEntry.RefreshCache();
			}
			catch (COMException cex) {
				HandleDirectoryAccessException(cex);
			}
		}

		public virtual void GetInfo(string attributeName) {
			if (attributeName == null) {
				throw new ArgumentNullException("attributeName");
			}
			try {
				directoryEntry.RefreshCache(new string[] { attributeName });
			}
			catch (COMException cex) {
				HandleDirectoryAccessException(cex);
			}
		}

		/// <summary>
		/// Always throws: three known codes become library exceptions, two of them for an existing
		/// object, and any other code rethrows the given exception, so callers' catch blocks never
		/// fall through.
		/// </summary>
		private static void HandleDirectoryAccessException(ExternalException ex) {
			switch (ex.ErrorCode) {
				case unchecked((int)0x80041266):
				case unchecked((int)0x80071392):
					throw new ObjectAlreadyExistsException(ex.Message, ex);

				case unchecked((int)0x80041455):
					throw new ServerNotOperationalException("", ex);

				case unchecked((int)0x80041456):
					throw new InvalidServerVersionException(ex.Message, ex);
			}
			throw ex;
		}

		public virtual void GetInfo(string[] attributeNames) {
			if (attributeNames == null) {
				throw new ArgumentNullException("attributeNames");
			}
			try {
				directoryEntry.RefreshCache(attributeNames);
			}
			catch (COMException cex) {
				HandleDirectoryAccessException(cex);
			}
		}

		public virtual void SetAttributeValue(string attributeName, object value) {
			directoryEntry.InvokeSet(attributeName, new object[] { value });
		}

		public void AddAttributeValues(string attribute, object[] values) {
			IADs adsiObj = (IADs)directoryEntry.NativeObject;
			// Appends the values to the attribute in the ADSI property cache; like the delete and
			// clear below, it reaches the directory when SetInfo commits the entry.
			adsiObj.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND, attribute, values);
		}

		public void DeleteAttributeValues(string attribute, object[] values) {
			IADs adsiObj = (IADs)directoryEntry.NativeObject;
			adsiObj.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE, attribute, values);
		}

		public void ClearAttributeValue(string attribute) {
			IADs adsiObj = (IADs)directoryEntry.NativeObject;
			adsiObj.PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR, attribute, null);
		}

		public virtual void AddMember(string[] memberPath) {
			// Objects that are not groups are ignored silently; for a group each path is added in
			// order, so a failure stops with earlier paths already processed.
			IADsGroup adsiGroup = directoryEntry.NativeObject as IADsGroup;
			if (adsiGroup == null) return;
			foreach (var path in memberPath) {
				adsiGroup.Add(path);
			}
		}

		public virtual void RemoveMember(string[] memberPath) {
			IADsGroup adsiGroup = directoryEntry.NativeObject as IADsGroup;
			if (adsiGroup == null) return;
			foreach (var path in memberPath) {
				adsiGroup.Remove(path);
			}
		}

		public IDirectoryObject AddChildObject(string rdn, string schemaClassName) {
			SysDS.DirectoryEntry newEntry = directoryEntry.Children.Add(rdn, schemaClassName);
			return CreateDirectoryObject(newEntry);
		}

		public IDirectoryObject Move(string sourcePath) {
			// obj is cleared once the new entry owns it, so the finally block releases the COM
			// object only when wrapping failed.
			object obj = null;
			try {
				IADsContainer adsiContainer = (IADsContainer)DirectoryEntry.NativeObject;
				// A null new name keeps the object's current RDN while moving it under this
				// container.
				obj = adsiContainer.MoveHere(sourcePath, null);
				IDirectoryObject result = CreateDirectoryObject(new System.DirectoryServices.DirectoryEntry(obj));
				obj = null;
				return result;
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
		}

		public IDirectoryObject Rename(string sourcePath, string newRDN) {
			object obj = null;
			try {
				IADsContainer adsiContainer = (IADsContainer)DirectoryEntry.NativeObject;
				// Same ownership handoff as Move, but MoveHere also gives the object the new RDN.
				obj = adsiContainer.MoveHere(sourcePath, newRDN);
				IDirectoryObject result = CreateDirectoryObject(new System.DirectoryServices.DirectoryEntry(obj));
				obj = null;
				return result;
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
		}

		public void DeleteObject() {
			DirectoryEntry.DeleteTree();
		}

		public void DeleteChild(IDirectoryObject childObject) {
			DirectoryEntry.Children.Remove(childObject.DirectoryEntry);
		}

		public void SetPassword(string password) {
			// Non-user objects are ignored without error.
			IADsUser adsiUser = directoryEntry.NativeObject as IADsUser;
			if (adsiUser != null) {
				adsiUser.SetPassword(password);
			}
		}

		public virtual void SetInfo() {
			try {
				directoryEntry.CommitChanges();
			}
			catch (COMException cex) {
				HandleDirectoryAccessException(cex);
			}
		}

		public virtual IDirectorySearcher GetSearcher() {
			// The searcher is rooted at this object's distinguished name taken from its ADsPath.
			return new LdapDirectorySearcher(directory, Utility.AdsPath.GetDN(directoryEntry.Path));
		}

		#region IDisposable members

		/// <summary>
		/// Only an explicit Dispose disposes the entry; from the finalizer the managed entry is
		/// left to its own finalization.
		/// </summary>
		private void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
					directoryEntry.Dispose();
				}
				disposed = true;
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion // IDisposable members

		/// <summary>
		/// AddChildObject, Move and Rename all wrap new entries here, so an override makes them
		/// return the subclass type.
		/// </summary>
		protected virtual IDirectoryObject CreateDirectoryObject(SysDS.DirectoryEntry newEntry) {
			return new AdsiDirectoryObject(directory, newEntry);
		}

		~AdsiDirectoryObject() {
			Dispose(false);
		}
	}
}
