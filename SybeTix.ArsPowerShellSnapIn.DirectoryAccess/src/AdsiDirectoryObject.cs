/*
 * Wraps one DirectoryEntry and exposes reads, writes, cache refreshes, group membership changes
 * and searching through it. SetAttributeValue, AddAttributeValues and DeleteAttributeValues change
 * the ADSI property cache, and the changes reach the server when SetInfo commits them. The GetInfo
 * overloads reload values from the server. COM errors from refresh and commit pass through
 * HandleDirectoryAccessException, and the object disposes its entry in Dispose.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiDirectoryObject : IDirectoryObject
	{
		private readonly DirectoryEntry _directoryEntry;

		private bool _disposed = false;


		internal AdsiDirectoryObject(DirectoryEntry dirEntry)
		{
			if (dirEntry == null)
			{
				throw new ArgumentNullException("dirEntry");
			}

			_directoryEntry = dirEntry;
		}


		public string Path
		{
			get { return _directoryEntry.Path; }
		}

		/// <summary>
		/// The one mapped COM error becomes InvalidAttributeException with the attribute in its
		/// message, for example "Unknown attribute: foo". Any other COM error propagates unchanged.
		/// </summary>
		public virtual object GetAttributeValue(string attributeName)
		{
			try
			{
				return _directoryEntry.InvokeGet(attributeName);
			}
			catch (COMException e)
			{
				if (e.ErrorCode == unchecked((int) 0x80020006))
				{
					throw new InvalidAttributeException("Unknown attribute: " + attributeName, e);
				}

				throw;
			}
		}

		public bool Contains(string attribute)
		{
			return _directoryEntry.Properties.Contains(attribute);
		}

		public DirectoryEntry DirectoryEntry
		{
			get { return _directoryEntry; }
		}

		public IObjectOptions Options
		{
			// Each access builds a new wrapper over the entry's DirectoryEntryConfiguration, so
			// settings changed through it apply to the entry.
			get { return new AdsiObjectOptions(_directoryEntry.Options); }
		}

		public virtual void GetInfo()
		{
			try
			{
				_directoryEntry.RefreshCache();
			}
			catch (COMException e)
			{
				HandleDirectoryAccessException(e);
			}
		}

		/// <summary>
		/// Lazily yields each name in the entry's property collection as a string.
		/// </summary>
		public IEnumerable<string> PropertyNames
		{
			get
			{
				foreach(var x in _directoryEntry.Properties.PropertyNames)
				{
					yield return (string)x;
				}
			}
		}

		/// <summary>
		/// Reloads only this attribute from the server into the cache. A null name is rejected
		/// before any COM call.
		/// </summary>
		public virtual void GetInfo(string attributeName)
		{
			if (attributeName == null)
			{
				throw new ArgumentNullException("attributeName");
			}

			try
			{
				_directoryEntry.RefreshCache(new[] { attributeName });
			}
			catch (COMException e)
			{
				HandleDirectoryAccessException(e);
			}
		}

		/// <summary>
		/// Always throws. The two mapped codes become ServerNotOperationalException with an empty
		/// server name, or InvalidServerVersionException. Anything else is thrown again as is.
		/// </summary>
		private static void HandleDirectoryAccessException(System.Runtime.InteropServices.ExternalException e)
		{
			switch (e.ErrorCode)
			{
				case unchecked((int)0x80041455): // server not operational
					throw new ServerNotOperationalException(string.Empty, e);
				case unchecked((int)0x80041456): // invalid server version
					throw new SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions.InvalidServerVersionException(e.Message, e);
				default:
					throw e;

			}
		}

		public virtual void GetInfo(string[] attributeNames)
		{
			if (attributeNames == null)
			{
				throw new ArgumentNullException("attributeNames");
			}

			try
			{
				_directoryEntry.RefreshCache(attributeNames);
			}
			catch (COMException e)
			{
				HandleDirectoryAccessException(e);
			}
		}

		/// <summary>
		/// The value is wrapped in a one-element array, so the cached attribute holds exactly that
		/// single value until SetInfo commits it.
		/// </summary>
		public virtual void SetAttributeValue(string attributeName, object value)
		{
			_directoryEntry.InvokeSet(attributeName, new[] {value});
		}

		public void AddAttributeValues(string attribute, object[] values)
		{
			var iads = (Interop.ActiveDs.IADs) _directoryEntry.NativeObject;
			// APPEND adds the values to the attribute's existing values in the cache; like the
			// other cached writes, it takes effect on SetInfo.
			iads.PutEx((int) Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND, attribute, values);
		}

		public void DeleteAttributeValues(string attribute, object[] values)
		{
			var iads = (Interop.ActiveDs.IADs) _directoryEntry.NativeObject;
			iads.PutEx((int) Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE, attribute, values);
		}

		public void AddMember(string adsPath)
		{
			// Requires the entry to be a group; for any other object the interface cast throws
			// InvalidCastException.
			var iads = (Interop.ActiveDs.IADsGroup) _directoryEntry.NativeObject;
			iads.Add(adsPath);
		}

		public void RemoveMember(string adsPath)
		{
			var iads = (Interop.ActiveDs.IADsGroup) _directoryEntry.NativeObject;
			iads.Remove(adsPath);
		}

		public IDirectoryObject AddChildObject(string rdn, string schemaClassName)
		{
			// The new child exists only in the cache until SetInfo is called on the returned
			// object.
			DirectoryEntry child = _directoryEntry.Children.Add(rdn, schemaClassName);
			return new AdsiDirectoryObject(child);
		}

		public void SetPassword(string password)
		{
			// When the entry is not a user object, the method silently does nothing.
			var user = _directoryEntry.NativeObject as Interop.ActiveDs.IADsUser;

			if (user != null)
			{
				user.SetPassword(password);
			}
		}

		public virtual void SetInfo()
		{
			try
			{
				_directoryEntry.CommitChanges();
			}
			catch (COMException e)
			{
				HandleDirectoryAccessException(e);
			}
		}

		public IDirectorySearcher GetSearcher()
		{
			return new AdsiDirectorySearcher(_directoryEntry);
		}

		/// <summary>
		/// Only the Dispose path disposes the DirectoryEntry. The finalizer path just marks the
		/// object disposed, because other managed objects may already have been finalized.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			if(disposing)
			{
				// remove references to other managed objects
				_directoryEntry.Dispose();
			}

			_disposed = true;
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		~AdsiDirectoryObject()
		{
			Dispose(false);
		}
	}
}
