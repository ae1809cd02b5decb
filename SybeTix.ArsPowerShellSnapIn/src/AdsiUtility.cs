using System;
using System.Collections;
using System.DirectoryServices;
using System.Globalization;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn
{
  #region Imports

  using SybeTix.ArsPowerShellSnapIn.Common;
  using SybeTix.ArsPowerShellSnapIn.Utility;

  #endregion

  /// <summary>
  /// Provides utility methods for dealing with ADSI access.
  /// </summary>
  public class AdsiUtility
  {
    /// <summary>
    /// Updates an attribute on a directory entry using ADSI's PutEx method.
    /// </summary>
    /// <param name="dirEntry">The directory entry on which the attribute needs to be updated.</param>
    /// <param name="attributeName">
    /// The name of the attribute that needs to be updated.
    /// </param>
    /// <param name="values">
    /// The value of the attribute. This parameter is usually an array.
    /// </param>
    /// <param name="controlCode">
    /// The control code passed to ADSI's PutEx method, based on which the values are replaced, added, or deleted.
    /// </param>
    public static void UpdateUsingPutEx(
      DirectoryEntry dirEntry, string attributeName, object values
      , global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM controlCode
      )
    {
      // A null entry is rejected before NativeObject is read, since that property needs a bound
      // entry.
      if (dirEntry == null)
        throw new ArgumentNullException("dirEntry");

      // PutEx through the native ADSI object changes only the property cache; nothing reaches the
      // directory until CommitChanges is called on the entry.
      global::Interop.ActiveDs.IADs adsObject = (global::Interop.ActiveDs.IADs)dirEntry.NativeObject;

      // Only these four operations are accepted; any other numeric value, including one cast from
      // an unrelated enum, goes to the default branch.
      switch (controlCode)
      {
        // For CLEAR, UPDATE, DELETE
        case global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR:
        case global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE:
        case global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE:
          adsObject.PutEx((int)controlCode, attributeName, values);
          GC.KeepAlive(dirEntry); // to avoid dispose of the directory entry before PutEx returns
          break;
        // For APPEND
        case global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND:
          // APPEND adds the given values to the ones already stored instead of replacing them,
          // which is what the add-member cmdlet needs.
          adsObject.PutEx((int)controlCode, attributeName, values);
          break;
        default:
          CommonExceptionHelpers.ThrowOnInvalidEnumValue("controlCode", (int)controlCode);
          break;
      }
    }

    /// <summary>
    /// A string key is parsed case-insensitively as a ModificationType name and then reinterpreted
    /// as the ADSI code, so the two enums must keep matching numeric values. An unknown name makes
    /// Enum.Parse throw ArgumentException.
    /// </summary>
    private static global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM GetControlCode(object input)
    {
      if (input is string)
        return (global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM)(int)Enum.Parse(typeof(ModificationType), (string)input, true);

      // A non-string key must be a boxed Int32; any other boxed type makes the unbox throw
      // InvalidCastException.
      return (global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM)(int)input;
    }

    /// <summary>
    /// Updates an attribute on a directory entry.
    /// </summary>
    /// <param name="dirEntry">The directory entry on which the attribute needs to be updated.</param>
    /// <param name="attributeName">
    /// The name of the attribute that needs to be updated.
    /// </param>
    /// <param name="value">
    /// The value of the attribute. This parameter is usually an array.
    /// </param>
    /// <param name="creation">Indicates whether the attribute update is performed during object creation.</param>
    public static void UpdateAttribute(
      DirectoryEntry dirEntry, string attributeName, object value, bool creation
      )
    {
      // With no operation supplied, the given values replace whatever the attribute currently
      // holds.
      global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM controlCode = global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE;

      // An object wrapper provided by PowerShell includes the object reference
      // into PowerShell-specific container; unwrap the object as required.
      PSObject psObj = value as PSObject;
      // Unwrap first, because a wrapped Hashtable or DictionaryEntry would fail the type checks
      // below.
      if (psObj != null)
        value = psObj.ImmediateBaseObject;

      // if a key/value pair is present (as in ModificationType property or constant) and is the only pair,
      // set value to be the value and controlCode to the key converted into a Interop.ADs.ADS_PROPERTY_OPERATION_ENUM enum
      Hashtable table = value as Hashtable;
      // Only a one-entry table is read as an operation paired with a value. Any other table goes
      // on as a single plain value.
      if ( (table != null) && (table.Count == 1) )
      {
        foreach(DictionaryEntry de in table)
        {
          controlCode = GetControlCode(de.Key);
          value = de.Value;
          // The table has exactly one entry, so the loop only serves to fetch it.
          break;
        }
      }
      else if ( value != null )
      {
        // A lone DictionaryEntry carries an operation and a value in the same way. For any other
        // type the unbox throws and is caught below, and the value and the UPDATE default stay as
        // they were.
        try
        {
          DictionaryEntry de = (DictionaryEntry)value;
          controlCode = GetControlCode(de.Key);
          value = de.Value;
        }
        catch(InvalidCastException) {} // accept the value as is
      }

      if (value == null || string.Empty == value as string) // every empty value clears the attribute
      {
        // On creation there is no stored value to clear, so the attribute is left unset and PutEx
        // is not called.
        if (creation)
          return; // empty values are always ignored on object creation

        // Whatever operation was requested is overridden here. For example, {Append = ''} still
        // clears the attribute.
        controlCode = global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR;
        // CLEAR takes no values.
        value = null;
      }
      else if (!value.GetType().IsArray)
      {
        // Convert a given value to an array

        if ((dirEntry.SchemaClassName == "user")
          && attributeName.Equals("samAccountName", StringComparison.InvariantCultureIgnoreCase)
          && value.ToString().Length > 20) // if sAMAccountName being set has more than 20 characters
        {
          // The check covers only a scalar value on a user object and runs before the property
          // cache is touched. For example, a 21-character name throws here and leaves the entry
          // unchanged.
          throw new ArsInvalidAttributeException
            (attributeName, "Attribute value exceeds the maximum length of 20 characters");
        }

        // PutEx takes an array of values, so a scalar is wrapped as a one-element array. Arrays
        // are passed through unchanged.
        object[] valueAsArray = { value };
        value = valueAsArray;
      }

      UpdateUsingPutEx(dirEntry, attributeName, value, controlCode);
    }

    /// <summary>
    /// Saves a directory entry to the directory.
    /// </summary>
    /// <param name="dirEntry">The directory entry that needs to be saved.</param>
    /// <param name="useArs">
    /// Indicates whether the Active Roles provider is used.
    /// </param>
    /// <returns>
    /// Either warning message from Active Roles or <b>null</b> to indicate that
    /// no warning message was returned by Active Roles.
    /// </returns>
    public static string CommitChanges(DirectoryEntry dirEntry, bool useArs)
    {
      CommonExceptionHelpers.CheckArgForNull("dirEntry", dirEntry);
      try
      {
        if (!useArs)
        {
          // Without Active Roles, a plain commit is made and no warning is possible.
          dirEntry.CommitChanges();
          GC.KeepAlive(dirEntry); // to avoid dispose of directory entry prematurely 
          return null;
        }

        global::Interop.ArsAdsi.IEDM iedm = (global::Interop.ArsAdsi.IEDM)dirEntry.NativeObject;
        // The approval control has to be set on the native object before the commit. The operation
        // status is read from the same object only after the commit returns.
        InitiateApproval(iedm);
        dirEntry.CommitChanges();
        string warningMessage = GetWarningForApproval(iedm, dirEntry.Path);
        GC.KeepAlive(dirEntry); // to avoid dispose of directory entry prematurely 
        return warningMessage;
      }
      catch (DirectoryServicesCOMException e)
      {
        ArsException.Rethrow(e);
        // If Rethrow returns without throwing, the original COM exception propagates with its
        // stack trace intact.
        throw;
      }
    }

    /// <summary>
    /// Deletes directory object from a specified directory container using ADSI.
    /// </summary>
    /// <param name="dirEntry">
    /// Directory entry representing the directory object to delete.
    /// </param>
    /// <param name="dirEntryParent">
    /// Directory entry for the container from which to delete the object.
    /// Specify <b>null</b> to have Directory Services navigate to the parent
    /// container by itself; this is a workaround for a known issue with 
    /// Directory Services.
    /// </param>
    public static void DeleteObject(DirectoryEntry dirEntry, DirectoryEntry dirEntryParent)
    {
      CommonExceptionHelpers.CheckArgForNull("dirEntry", dirEntry);

      // With no parent, DeleteTree removes the object together with its subtree. With a parent,
      // only the object is removed through the parent's Children collection.
      if (dirEntryParent == null)
      {
        dirEntry.DeleteTree();
      }
      else
      {
        dirEntryParent.Children.Remove(dirEntry);
        GC.KeepAlive(dirEntryParent); // to avoid dispose of directory entry prematurely 
      }
      GC.KeepAlive(dirEntry); // to avoid dispose of directory entry prematurely 
    }

    /// <summary>
    /// Deletes directory object from a specified directory container using ADSI.
    /// </summary>
    /// <param name="dirEntry">
    /// Directory entry representing the directory object to delete.
    /// </param>
    /// <param name="useArs">
    /// Indicates whether the Active Roles provider is used.
    /// </param>
    /// <param name="deleteTree">
    /// Specifies whether to delete the object's subtree (if <b>true</b>) or just the object (if <b>false</b>).
    /// If the target directory container is a leaf (has no children underneath it in the directory),
    /// simply delete the object.
    /// </param>
    /// <param name="wasSubmittedForApproval">
    /// Indicates whether the delete operation was placed into the Active Roles workflow rather than
    /// performed immediately. The value is only meaningful if <i>useArs</i> is <b>true</b>.
    /// </param>
    /// <returns>A string describing the result of deletion.</returns>
    public static string DeleteObject(DirectoryEntry dirEntry, bool useArs, bool deleteTree
      , out bool wasSubmittedForApproval)
    {
      CommonExceptionHelpers.CheckArgForNull("dirEntry", dirEntry);
      string warningMessage = null;
      wasSubmittedForApproval = false;
      // The path is captured before the delete so it is still available for the messages built
      // afterwards.
      string dnPath = dirEntry.Path;
      DirectoryEntry dirEntryParent = null;

      try
      {
        if (!deleteTree)
        {
          // The parent is bound only for a single-object delete, and that parent is what makes the
          // helper use Children.Remove. It is disposed in the finally block.
          dirEntryParent = dirEntry.Parent;
        }
        if (!useArs)
          DeleteObject(dirEntry, dirEntryParent);
        else
        {
          // The approval control goes on the object that performs the delete: the entry itself for
          // DeleteTree, or the parent container for Children.Remove.
          global::Interop.ArsAdsi.IEDM adsObject = deleteTree
            ? (global::Interop.ArsAdsi.IEDM)dirEntry.NativeObject
            : (global::Interop.ArsAdsi.IEDM)dirEntryParent.NativeObject;

          InitiateApproval(adsObject);
          DeleteObject(dirEntry, dirEntryParent);
          warningMessage = GetWarningForApproval(adsObject, dnPath);
          // Only a "Pending" status produces a warning, so this flag mirrors whether a warning
          // exists.
          wasSubmittedForApproval = (warningMessage != null);
          GC.KeepAlive(adsObject); // to avoid dispose of directory entry prematurely 
        }
      }
      finally
      {
        // The parent was bound in this method, so it is disposed here. dirEntry belongs to the
        // caller and stays open.
        if (dirEntryParent != null)
          dirEntryParent.Dispose();

        GC.KeepAlive(dirEntryParent); // to avoid dispose of directory entry prematurely 
      }

      GC.KeepAlive(dirEntry); // to avoid dispose of directory entry prematurely 

      // A pending delete reports the approval warning instead of a deletion message.
      if (warningMessage != null)
        return warningMessage; // the delete operation was not completed due to Web approval required

      // Produce output describing the result of deletion
      AdsPath adsPath = new AdsPath(dnPath);
      return string.Format(StringTable.VerboseObjectWasDeleted, adsPath.DN);
    }

    /// <summary>
    /// Moves a directory entry to a new parent/container using ADSI.
    /// </summary>
    /// <param name="dirEntryObjectToMove">The directory entry to move to a new parent/container.</param>
    /// <param name="dirEntryNewParent">New parent/container to where the directory entry needs to be moved.</param>
    /// <param name="useArs">
    /// Indicates whether the Active Roles provider is used.
    /// </param>
    /// <returns>
    /// Either warning message from Active Roles or <b>null</b> to indicate that
    /// no warning message was returned by Active Roles.
    /// </returns>
    public static string MoveObject(DirectoryEntry dirEntryObjectToMove, DirectoryEntry dirEntryNewParent
      , bool useArs)
    {
      CommonExceptionHelpers.CheckArgForNull("dirEntryObjectToMove", dirEntryObjectToMove);
      CommonExceptionHelpers.CheckArgForNull("dirEntryNewParent", dirEntryNewParent);

      if (!useArs)
      {
        dirEntryObjectToMove.MoveTo(dirEntryNewParent);
        GC.KeepAlive(dirEntryObjectToMove); // to avoid dispose of directory entry prematurely 
        GC.KeepAlive(dirEntryNewParent); // to avoid dispose of directory entry prematurely 
        return null;
      }

      // The move is performed by the target container, so the approval control is set on the new
      // parent's native object.
      global::Interop.ArsAdsi.IEDM iedm = (global::Interop.ArsAdsi.IEDM)dirEntryNewParent.NativeObject;
      InitiateApproval(iedm);

      global::Interop.ActiveDs.IADsContainer adsContainer = (global::Interop.ActiveDs.IADsContainer)dirEntryNewParent.NativeObject;
      // MoveHere runs on the same native object that carries the approval control. A null new name
      // keeps the object's current RDN.
      var movedObj = (global::Interop.ActiveDs.IADs)adsContainer.MoveHere(dirEntryObjectToMove.Path, null);

      // The old path is passed because it only names the object in the message.
      string warningMessage = GetWarningForApproval(iedm, dirEntryObjectToMove.Path);
      // A pending move has not happened yet, so the entry keeps its old path. Otherwise the entry
      // is pointed at the new location so that later calls reach the moved object.
      if (warningMessage == null)
      {
        dirEntryObjectToMove.Path = movedObj.ADsPath;
      }

      GC.KeepAlive(dirEntryObjectToMove); // to avoid dispose of directory entry prematurely 
      GC.KeepAlive(dirEntryNewParent); // to avoid dispose of directory entry prematurely 
      GC.KeepAlive(movedObj); // to avoid dispose of directory entry prematurely 

      return warningMessage;
    }

    /// <summary>
    /// Renames a directory entry using ADSI.
    /// </summary>
    /// <param name="dirEntryObjectToRename">The directory entry that needs to be renamed.</param>
    /// <param name="newRdn">New relative distinguished name for the directory entry.</param>
    /// <param name="useArs">
    /// Indicates whether the Active Roles provider is used.
    /// </param>
    /// <returns>
    /// Either warning message from Active Roles or <b>null</b> to indicate that
    /// no warning message was returned by Active Roles.
    /// </returns>
    public static string RenameObject(DirectoryEntry dirEntryObjectToRename, string newRdn
      , bool useArs)
    {
      CommonExceptionHelpers.CheckArgForNull("dirEntryObjectToRename", dirEntryObjectToRename);
      CommonExceptionHelpers.CheckArgForNull("newRdn", newRdn);

      if (!useArs)
      {
        dirEntryObjectToRename.Rename(newRdn);
        GC.KeepAlive(dirEntryObjectToRename); // to avoid dispose of directory entry prematurely 
        return null;
      }

      // A rename is done as a MoveHere within the same parent under the new RDN, so the approval
      // control goes on the parent.
      DirectoryEntry objParent = dirEntryObjectToRename.Parent;
      global::Interop.ArsAdsi.IEDM iedm = (global::Interop.ArsAdsi.IEDM)objParent.NativeObject;
      InitiateApproval(iedm);

      global::Interop.ActiveDs.IADsContainer adsContainer = (global::Interop.ActiveDs.IADsContainer)objParent.NativeObject;
      var movedObj = (global::Interop.ActiveDs.IADs)adsContainer.MoveHere(dirEntryObjectToRename.Path, newRdn);

      // The old path is passed because it only names the object in the message.
      string warningMessage = GetWarningForApproval(iedm, dirEntryObjectToRename.Path);
      // As with a move, the path is updated only when the rename was not held for approval.
      if (warningMessage == null)
      {
        dirEntryObjectToRename.Path = movedObj.ADsPath;
      }

      GC.KeepAlive(dirEntryObjectToRename); // to avoid dispose of directory entry prematurely 
      GC.KeepAlive(objParent); // to avoid dispose of directory entry prematurely 
      GC.KeepAlive(movedObj); // to avoid dispose of directory entry prematurely 

      return warningMessage;
    }

    private static string GetWarningForApproval(global::Interop.ArsAdsi.IEDM iedm, string adsPath)
    {
      CommonExceptionHelpers.CheckArgForNull("iedm", iedm);
      string warningMessage = null;
      // The status is read after the operation. A missing status, or any value other than
      // "Pending" (compared case-insensitively), counts as completed and gives null.
      string opStatus = iedm.get_Control("OperationStatus", true) as string;
      if (opStatus != null)
      {
        if (string.Compare(opStatus, "Pending", true, CultureInfo.InvariantCulture) == 0)
        {
          AdsPath path = new AdsPath(adsPath);
          warningMessage = string.Format
            (StringTable.WarningOperationWasSubmittedForApproval, path.DN);
        }
      }

      GC.KeepAlive(iedm); // to avoid dispose of ADSI object prematurely 
      return warningMessage;
    }

    private static void InitiateApproval(global::Interop.ArsAdsi.IEDM iedm)
    {
      CommonExceptionHelpers.CheckArgForNull("iedm", iedm);
      // Every Active Roles path calls this before its directory operation and reads
      // OperationStatus after the operation.
      iedm.set_Control("AllowApproval", true, "Confirm");
      GC.KeepAlive(iedm); // to avoid dispose of ADSI object prematurely 
      return;
    }
  }
}
