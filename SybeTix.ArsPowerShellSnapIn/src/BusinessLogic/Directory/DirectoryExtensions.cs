/*
 * Reads a single attribute value of an object, including deleted objects, through the injected
 * directory. It first runs a base-scope search that includes tombstones and returns null when the
 * entry or the attribute is missing. If that search fails with the not-implemented COM error, it
 * binds to the object again, loads only that attribute and reads the value from the object. Any
 * other COM error is rethrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;

using Microsoft.Win32;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
  internal class DirectoryExtensions : IDirectoryExtensions
  {
    private readonly IDirectory directory;

    public DirectoryExtensions(IDirectory directory)
    {
      this.directory = directory;
    }

    object IDirectoryExtensions.GetAttributeValue(string objectDN, string attributeName)
    {
      try
      {
        return InternalGetAttributeValue(objectDN, attributeName);
      }
      // COMException should only be thrown if the attribute value can't be retrieved as
      // a single value e.g. a system.byte[] - E_NOTIMPL
      // If this fails try again with another method
      catch (COMException ex)
      {
        // Only this error code falls through to the second method; every other COMException
        // propagates unchanged.
        if (ex.ErrorCode != unchecked((int)0x80004001))
        {
          throw;
        }
      }
      // This is a fresh bind, because the first binding was disposed when the failed attempt left
      // its using block.
      using (var obj = directory.FastBindToObject(objectDN))
      {
        obj.GetInfo(attributeName);
        return obj.GetAttributeValue(attributeName);
      }
    }


    private object InternalGetAttributeValue(string objectDN, string attributeName)
    {
      using (var obj = directory.FastBindToObject(objectDN))
      {
        using (var searcher = obj.GetSearcher())
        {
          searcher.SearchScope = SearchScope.Base;
          // Including tombstones lets the base search find deleted objects as well.
          searcher.Tombstone = true;
          searcher.AddAttributeToLoad(attributeName);
          var entry = searcher.FindOne();
          if (entry != null && entry.Contains(attributeName))
          {
            return entry.GetAttributeValue(attributeName);
          }
        }
      }
      // A null result covers both a missing entry and an entry that lacks the attribute.
      return null;
    }

  }
}
