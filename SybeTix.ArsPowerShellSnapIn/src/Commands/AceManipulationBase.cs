/*
 * Turns the six string-array filter parameters of an access-control cmdlet into schema objects
 * before any record is processed. BeginProcessing runs one lookup per parameter. Each lookup
 * either sets an 'all' flag when the first entry is the word all, or fills a typed list through
 * the connection's schema, warning about and skipping names the schema does not resolve. Derived
 * cmdlets read the results through the protected properties; a parameter left unset leaves its
 * list null and its flag false.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
  public class AceManipulationBase : AdsiConnectionBasedCmdlet
  {
    /// <summary>
    /// Backing field for TargetIdentity; only derived types can set or read it, and this class
    /// never uses it itself.
    /// </summary>
    private IdentityParameter _targetIdentity = null;

    /// <summary>
    /// Raw parameter values as typed by the user: null when the parameter was not given, and never
    /// empty when it was, because of ValidateNotNullOrEmpty.
    /// </summary>
    private string[] _properties;
    private string[] _propertySets;
    private string[] _extendedRights;
    private string[] _validatedWrites;
    private string[] _childTypes;
    private string[] _applyToTypes;

    /// <summary>
    /// Resolved schema objects, built once in BeginProcessing. Each stays null when its parameter
    /// was absent or began with 'all', and can be empty when no supplied name resolved.
    /// </summary>
    private List<ArsPropertyObject> _propertyList;
    private List<ArsExtendedRightObject> _propertySetList;
    private List<ArsExtendedRightObject> _extendedRightList;
    private List<ArsExtendedRightObject> _validatedWriteList;
    private List<ArsClassObject> _childTypeList;
    private List<ArsClassObject> _applyToTypeList;
 
    /// <summary>
    /// Set when the first entry of a parameter is 'all', compared case-insensitively; nothing in
    /// this class resets them afterwards.
    /// </summary>
    private bool _allProperties;
    private bool _allExtendedRights;
    private bool _allValidatedWrites;
    private bool _allChildTypes;
    private bool _allApplyToTypes;

    protected IdentityParameter TargetIdentity
    {
      get { return _targetIdentity; }
      set { _targetIdentity = value; }
    }

    protected List<ArsPropertyObject> PropertyList { get { return _propertyList; } }
    protected List<ArsExtendedRightObject> PropertySetList { get { return _propertySetList; } }
    protected List<ArsExtendedRightObject> ExtendedRightList { get { return _extendedRightList; } }
    protected List<ArsExtendedRightObject> ValidatedWriteList { get { return _validatedWriteList; } }
    protected List<ArsClassObject> ChildList { get { return _childTypeList; } }
    protected List<ArsClassObject> ApplyToTypeList { get { return _applyToTypeList; } }

    protected bool AllProperties { get {return _allProperties;}}
    protected bool AllExtendedRights { get {return _allExtendedRights;}}
    protected bool AllValidatedWrites { get {return _allValidatedWrites; }}
    protected bool AllChildTypes { get { return _allChildTypes; } }
    protected bool AllApplyToTypes { get { return _allApplyToTypes; } }

    /// <summary>
    /// All six filters belong to the Default parameter set, so they can be combined in one call.
    /// </summary>
    [Parameter(ParameterSetName="Default")]
    [ValidateNotNullOrEmpty]
    public string[] Property
    {
      get { return _properties; }
      set { _properties = value; }
    }

    [Parameter(ParameterSetName = "Default")]
    [ValidateNotNullOrEmpty]
    public string[] PropertySet
    {
      get { return _propertySets; }
      set { _propertySets = value; }
    }

    [Parameter(ParameterSetName = "Default")]
    [ValidateNotNullOrEmpty]
    public string[] ExtendedRight
    {
      get { return _extendedRights; }
      set { _extendedRights = value; }
    }

    [Parameter(ParameterSetName = "Default")]
    [ValidateNotNullOrEmpty]
    public string[] ValidatedWrite
    {
      get { return _validatedWrites; }
      set { _validatedWrites = value; }
    }

    [Parameter(ParameterSetName="Default")]
    [ValidateNotNullOrEmpty]
    public string[] ChildType
    {
      get { return _childTypes; }
      set { _childTypes = value; }
    }

    [Parameter(ParameterSetName="Default")]
    [ValidateNotNullOrEmpty]
    public string[] ApplyToType
    {
      get { return _applyToTypes; }
      set { _applyToTypes = value; }
    }



    /// <summary>
    /// Only the first element decides: {"ALL","cn"} counts as all, while {"cn","all"} does not.
    /// Callers reach this only with a non-null array, and ValidateNotNullOrEmpty guarantees that
    /// such an array has an element at index 0.
    /// </summary>
    private static bool _TestForAllToken(string[] strings)
    {
      if (String.Compare(strings[0], "all", StringComparison.InvariantCultureIgnoreCase) == 0)
        return true;
      return false;
    }

    /// <summary>
    /// An unknown name only produces a warning, so the command continues with the names that did
    /// resolve. For example, {"mail","bogus"} with only "mail" known gives a one-item list and one
    /// warning.
    /// </summary>
    private void _LookupProperties()
    {
      var conn = GetConnection();

      if (_properties == null)
        return;

      if (_TestForAllToken( _properties))
      {
        _allProperties = true;
        return;
      }

      _propertyList = new List<ArsPropertyObject>();

      foreach (string s in _properties)
      {
        var p = conn.Schema.GetPropertyObject(s);
        if (p != null)
          _propertyList.Add(p);
        else
          WriteWarning(String.Format("Invalid property name: {0}", s));
      }
    }

    /// <summary>
    /// Same pattern as _LookupProperties, applied to property-set names; here the 'all' token sets
    /// the AllProperties flag.
    /// </summary>
    private void _LookupPropertySets()
    {
      var conn = GetConnection();

      if (_propertySets == null)
        return;

      if (_TestForAllToken(_propertySets))
      {
        _allProperties = true;
        return;
      }

      _propertySetList = new List<ArsExtendedRightObject>();

      foreach (string s in _propertySets)
      {
        var p = conn.Schema.GetPropertySetObject(s);
        if (p != null)
          _propertySetList.Add(p);
        else
          WriteWarning(String.Format("Invalid property set name: {0}", s));
      }
    }

    private void _LookupExtendedRights()
    {
      var conn = GetConnection();

      if (_extendedRights == null)
        return;

      if (_TestForAllToken(_extendedRights))
      {
        _allExtendedRights = true;
        return;
      }

      _extendedRightList = new List<ArsExtendedRightObject>();

      foreach (string s in _extendedRights)
      {
        var p = conn.Schema.GetExtendedRightObject(s);
        if (p != null)
          _extendedRightList.Add(p);
        else
          WriteWarning(String.Format("Invalid extended right name: {0}", s));
      }
    }

    private void _LookupValidatedWrites()
    {
      var conn = GetConnection();

      if (_validatedWrites == null)
        return;

      if (_TestForAllToken(_validatedWrites))
      {
        _allValidatedWrites = true;
        return;
      }

      _validatedWriteList = new List<ArsExtendedRightObject>();

      foreach (string s in _validatedWrites)
      {
        var p = conn.Schema.GetValidatedWriteObject(s);
        if (p != null)
          _validatedWriteList.Add(p);
        else
          WriteWarning(String.Format("Invalid validated write name: {0}", s));
      }
    }

    /// <summary>
    /// Child types and apply-to types are both resolved as schema classes through GetClassObject,
    /// so either one gives the same warning text.
    /// </summary>
    private void _LookupChildObjects()
    {
      var conn = GetConnection();

      if (_childTypes == null)
        return;

      if (_TestForAllToken(_childTypes))
      {
        _allChildTypes = true;
        return;
      }

      _childTypeList = new List<ArsClassObject>();

      foreach (string s in _childTypes)
      {
        var p = conn.Schema.GetClassObject(s);
        if (p != null)
          _childTypeList.Add(p);
        else
          WriteWarning(String.Format("Invalid object class name: {0}", s));
      }
    }

    private void _LookupApplyToTypes()
    {
      var conn = GetConnection();

      if (_applyToTypes == null)
        return;

      if (_TestForAllToken(_applyToTypes))
      {
        _allApplyToTypes = true;
        return;
      }

      _applyToTypeList = new List<ArsClassObject>();

      foreach (string s in _applyToTypes)
      {
        var p = conn.Schema.GetClassObject(s);
        if (p != null)
          _applyToTypeList.Add(p);
        else
          WriteWarning(String.Format("Invalid object class name: {0}", s));
      }
    }

    /// <summary>
    /// Resolution happens once per pipeline, before ProcessRecord, so derived ProcessRecord code
    /// sees finished lists. A subclass that overrides BeginProcessing must call this version, or
    /// the lists and flags stay unset.
    /// </summary>
    protected override void BeginProcessing()
    {
      _LookupProperties();
      _LookupPropertySets();
      _LookupExtendedRights();
      _LookupValidatedWrites();
      _LookupChildObjects();
      _LookupApplyToTypes();
    }
 
  }
}
