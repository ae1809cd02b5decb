/*
 * Holds the run-time data of a workflow and its activities and converts it to and from XML
 * objects. ArActivityData stores per-activity values as named UnifiedProperty entries in a
 * case-insensitive dictionary. ArActivityDataCollection groups many ArActivityData instances per
 * activity name, each group keyed by the name-and-id pair. ArWorkflowData combines that collection
 * with a qualified-to-display name map, parameter definitions, the first faulted activity and a
 * small state machine. External calls drive that state machine through SendInSignal, SetInData and
 * SendError. Each class offers Clone and an XML round trip, and each copies only part of its
 * state, as noted on those methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.Extensions;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// Data of one run of one activity; Name must be non-empty and Id non-null, both fixed after
    /// construction.
    /// </summary>
    public class ArActivityData
    {
        public ArActivityData(string name, string id)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("name");
            if (id == null)
                throw new ArgumentNullException("id");

            Name = name;
            Id = id;
        }

        /// <summary>
        /// Builds the key that UniqueArActivityDataCollection uses, so it must stay in step with
        /// UniqueId.
        /// </summary>
        public static string GetUniqueId(string activityName, string id)
        {
            if (string.IsNullOrEmpty(activityName))
                throw new ArgumentException("activityName");
            if (id == null)
                throw new ArgumentNullException("id");

            // For example, activity "Approve" with id "7" gives "Approve_7".
            return (string.Format("{0}_{1}", activityName, id));
        }

        public string Name { get; private set; }
        
        public string Id { get; private set; }

        public string UniqueId
        {
            get{ return (GetUniqueId(Name, Id)); }
        }

        public ArActivityExecutionResult ExecutionResult { get; set; }
        
        public ArActivityCompletionCause CompletionCause { get; set; }

        /// <summary>
        /// Every stored value lives here and is looked up ignoring case; Clone and ToXmlObject
        /// carry only this dictionary plus name, id, result and cause.
        /// </summary>
        private readonly Dictionary<string, UnifiedProperty> _properties = new Dictionary<string, UnifiedProperty>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Reading a missing name creates and stores a String-typed property, so even a read adds
        /// an entry that is later cloned and serialized.
        /// </summary>
        public UnifiedProperty this[string name]
        {
            get
            {
                UnifiedProperty property;
                if (!_properties.TryGetValue(name, out property))
                    _properties[name] = property = new UnifiedProperty(name, UnifiedPropertyType.String);
                return property;
            }
        }

        /// <summary>
        /// The getter only looks the entry up and never adds one; the setter goes through the
        /// indexer and so creates a String-typed property when absent.
        /// </summary>
        public string TargetObjectDn
        {
            get
            {
                UnifiedProperty property;
                _properties.TryGetValue("TargetObjectDn", out property);
                return property.GetStringValue();
            }
            set
            {
                // Assigning through the indexer stores the value in a property of whatever type it
                // already has, or of type String when it is new.
                this["TargetObjectDn"].Value = value; 
            }
        }

        public string OperationStatus
        {
            get
            {
                UnifiedProperty property;
                _properties.TryGetValue("OperationStatus", out property);
                return property.GetStringValue();
            }
            set
            {
                this["OperationStatus"].Value = value;
            }
        }

        /// <summary>
        /// Stored under the key "Modified", not under the property name.
        /// </summary>
        public DateTime ModificationTime
        {
            get
            {
                UnifiedProperty property;
                _properties.TryGetValue("Modified", out property);
                return property.GetDateTimeValue();
            }
            set
            {
                // Creates the property directly with type DateTime, because the indexer would
                // create it as String.
                UnifiedProperty property;
                if (!_properties.TryGetValue("Modified", out property))
                    _properties["Modified"] = property = new UnifiedProperty("Modified", UnifiedPropertyType.DateTime);
                property.Value = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                UnifiedProperty property;
                _properties.TryGetValue("ErrorMessage", out property);
                return property.GetStringValue();
            }
            set
            {
                this["ErrorMessage"].Value = value;
            }
        }

        /// <summary>
        /// Stored as a property so that it survives Clone and XML conversion.
        /// </summary>
        public bool IsActivityWithTarget
        {
            get
            {
                UnifiedProperty property;
                _properties.TryGetValue("IsActivityWithTarget", out property);
                return property.GetBooleanValue();
            }
            set
            {
                UnifiedProperty property;
                // Creates the entry with type Boolean instead of the String type the indexer would
                // give it.
                if (!_properties.TryGetValue("IsActivityWithTarget", out property))
                    _properties["IsActivityWithTarget"] = property = new UnifiedProperty("IsActivityWithTarget", UnifiedPropertyType.Boolean);
                property.Value = value;
            }
        }

        /// <summary>
        /// A plain field outside the property dictionary, so Clone and ToXmlObject drop it and
        /// copies start with false.
        /// </summary>
        public bool SkipErrorReporting { get; set; }

        /// <summary>
        /// Properties are cloned one by one, so changing a value on the copy leaves the source
        /// unchanged.
        /// </summary>
        public ArActivityData Clone()
        {
            var result = new ArActivityData(Name, Id);
			result.ExecutionResult = ExecutionResult;
			result.CompletionCause = CompletionCause;
            foreach(var prop in _properties.Values)
                result._properties[prop.Name] = prop.Clone();
            return (result);
        }

        public XmlArActivityData ToXmlObject()
        {
            var xmlObj = new XmlArActivityData();
            xmlObj.Name = Name;
            xmlObj.Id = Id;
            xmlObj.ExecutionResult = (int)ExecutionResult;
            xmlObj.CompletionCause = (int)CompletionCause;
            // Enum values are written as integers and properties in dictionary order.
            xmlObj.Properties = _properties.Values.Select(RequestSerializationHelpers.ConvertUnifiedPropertyToXmlObject).ToArray();
            return (xmlObj);
        }
        
        /// <summary>
        /// Returns null instead of throwing when the name is empty or the id is null, so callers
        /// can skip such records.
        /// </summary>
        public static ArActivityData FromXmlObject(XmlArActivityData xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");
            if (string.IsNullOrEmpty(xmlObj.Name))
                return (null);
            if (xmlObj.Id == null)
                return (null);
            var result = new ArActivityData(xmlObj.Name, xmlObj.Id);
			// Integers that match no enum member are ignored and leave the default value.
			if (Enum.IsDefined(typeof(ArActivityExecutionResult), xmlObj.ExecutionResult))
				result.ExecutionResult = (ArActivityExecutionResult)xmlObj.ExecutionResult;
			if (Enum.IsDefined(typeof(ArActivityCompletionCause), xmlObj.CompletionCause))
				result.CompletionCause = (ArActivityCompletionCause)xmlObj.CompletionCause;

            // Properties are keyed by their own Name ignoring case, so a later duplicate replaces
            // an earlier one.
            if (xmlObj.Properties != null)
            {
                foreach (var xmlProp in xmlObj.Properties)
                {
                    var prop = RequestSerializationHelpers.ConvertXmlObjectToUnifiedProperty(xmlProp);
                    result._properties[prop.Name] = prop;
                }
            }
            
            return (result);
        }
    }
    
    /// <summary>
    /// A collection keyed by UniqueId; adding a second item with the same name and id throws, as
    /// KeyedCollection does for duplicate keys.
    /// </summary>
    public class UniqueArActivityDataCollection : KeyedCollection<string, ArActivityData>
    {
        protected override string GetKeyForItem(ArActivityData item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return (item.UniqueId);
        }

        /// <summary>
        /// Deep copy: each item is cloned before it is added.
        /// </summary>
        public UniqueArActivityDataCollection Clone()
        {
            var result = new UniqueArActivityDataCollection();
            foreach (var a in this)
                result.Add(a.Clone());
            return (result);
        }
    }

    /// <summary>
    /// Groups activities by name; the last item added to a group is the current data for that
    /// activity.
    /// </summary>
    public class ArActivityDataCollection
    {
        /// <summary>
        /// Unlike the other dictionaries in this file, this one uses the default comparer, so names
        /// here are matched with case.
        /// </summary>
        private readonly Dictionary<string, UniqueArActivityDataCollection> _activitiesByName = new Dictionary<string, UniqueArActivityDataCollection>();
        
        public ArActivityData CreateActivityData(string activityName)
        {
            // A fresh GUID as id keeps the new item's UniqueId distinct within its group.
            return(CreateActivityData(activityName, Guid.NewGuid().ToString()));
        }
        private ArActivityData CreateActivityData(string activityName, string id)
        {
            var a = new ArActivityData(activityName, id);
            UniqueArActivityDataCollection activities;
            if (!_activitiesByName.TryGetValue(activityName, out activities))
                _activitiesByName[activityName] = activities = new UniqueArActivityDataCollection();
            activities.Add(a);
            return (a);
        }

		/* Creates an ArActivityData object if there is no object corresponding to the 
		 * specified name and returns it */
        private ArActivityData this[string activityName]
        {
            // Creates the group and a first item if needed, so this getter never returns null.
            get
            {
                UniqueArActivityDataCollection activities;
                if (!_activitiesByName.TryGetValue(activityName, out activities))
                    _activitiesByName[activityName] = activities = new UniqueArActivityDataCollection();
                if (activities.Count == 0)
                    return (CreateActivityData(activityName));
                // Returns the most recently added item, as Get does.
                return (activities[activities.Count - 1]);
            }
        }

		/* Returns an ArActivityData object corresponding to the specified name, but 
		 * does not make an attempt to create the object if there is no object corresponding 
		 * to the specified name */
        public ArActivityData Get(string activityName)
        {
            // A read-only lookup: unlike SafeGet, it leaves the dictionary unchanged and returns
            // null for an unknown name or an empty group.
            UniqueArActivityDataCollection activities;
            if (!_activitiesByName.TryGetValue(activityName, out activities))
                return null;
            if (activities.Count == 0)
                return null;
            return (activities[activities.Count - 1]);
        }

        /// <summary>
        /// Always returns an item, creating an empty group and a new entry when needed.
        /// </summary>
        public ArActivityData SafeGet(string activityName)
        {
            return (this[activityName]);
        }

        /// <summary>
        /// Counts activity names, not the activity items inside their groups.
        /// </summary>
        public int Count
        {
            get { return (_activitiesByName.Count); }
        }
        /// <summary>
        /// Returns a copy of the keys, so the collection may change while the caller iterates.
        /// </summary>
        public IEnumerable<string> GetActivityNames()
        {
            return (_activitiesByName.Keys.ToList());
        }

        /// <summary>
        /// Groups are cloned deeply; a null group stays null in the copy.
        /// </summary>
        public ArActivityDataCollection Clone()
        {
            var result = new ArActivityDataCollection();
            foreach (var kv in _activitiesByName)
            {
                if (kv.Value != null)
                    result._activitiesByName[kv.Key] = kv.Value.Clone();
                else
                    result._activitiesByName[kv.Key] = kv.Value;
            }
            return (result);
        }

        /// <summary>
        /// Flattens every group into one list; the grouping is rebuilt from each item's Name on
        /// load.
        /// </summary>
        public List<XmlArActivityData> ToXmlObject()
        {
            return (_activitiesByName.SelectMany(e => e.Value).Select(activity => activity.ToXmlObject()).ToList());
        }

        /// <summary>
        /// Records that ArActivityData.FromXmlObject rejects are skipped; two records with the same
        /// name and id make Add throw.
        /// </summary>
        public static ArActivityDataCollection FromXmlObject(List<XmlArActivityData> xmlObjects)
        {
            if (xmlObjects == null)
                throw new ArgumentNullException("xmlObjects");

            var result = new ArActivityDataCollection();
            foreach (var xmlObj in xmlObjects)
            {
                var a = ArActivityData.FromXmlObject(xmlObj);
                if (a == null)
                    continue;
				UniqueArActivityDataCollection activities;
				if (!result._activitiesByName.TryGetValue(a.Name, out activities))
					result._activitiesByName[a.Name] = activities = new UniqueArActivityDataCollection();
				activities.Add(a);
            }
            return (result);
        }
    }

    public class ArWorkflowData
    {
        private bool _failedState;
        
        /// <summary>
        /// Adds the map entries, then creates one new activity item marked NotExecuted for every
        /// key now in the map, including keys added by earlier calls.
        /// </summary>
        public void Initialize(Dictionary<string, string> activityMap, string workflowName, string rootActivity)
        {
            WorkflowName = workflowName;
            RootActivity = rootActivity;
            if (activityMap != null)
            {
                foreach (var kv in activityMap)
                    _activityMap[kv.Key] = kv.Value;
                foreach (var kv in _activityMap)
                    _activities.CreateActivityData(kv.Key).ExecutionResult = ArActivityExecutionResult.NotExecuted;
                // Initialized is set only when a map is supplied; a null map leaves it and the
                // activities unchanged.
                Initialized = true;
            }
        }

        public string WorkflowName { get; private set; }

        public string RootActivity { get; private set; }

        public bool Initialized { get; private set; }

        public ArsWorkflowType WorkflowType { get; set; }

        /// <summary>
        /// Returns the previous value in both branches: from false, SetFailedState(true) returns
        /// false, and calling it again returns true.
        /// </summary>
        public bool SetFailedState(bool state)
        {
            if (state == _failedState)
                return _failedState;
            _failedState = state;
            return !_failedState;
        }

        /// <summary>
        /// Not readonly because Clone and FromXmlObject replace it with a rebuilt collection.
        /// </summary>
        private ArActivityDataCollection _activities = new ArActivityDataCollection();
        
        public ArActivityDataCollection Activities
        {
            get{ return (_activities); }
        }

        /// <summary>
        /// Maps qualified activity names to display names, ignoring case.
        /// </summary>
        private readonly Dictionary<string, string> _activityMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<WorkflowParameterDefinition> _parameters = new List<WorkflowParameterDefinition>();

        public List<WorkflowParameterDefinition> Parameters { get { return _parameters; } }
        
        public ArWorkflowState State { get; private set; }

        /// <summary>
        /// Falls back to the qualified name when it is null, unknown, or the workflow is not
        /// initialized.
        /// </summary>
        public string GetActivityDisplayName(string qualifiedName)
        {
            if (qualifiedName == null || !Initialized)
                return (qualifiedName);
            string displayName;
            if (_activityMap.TryGetValue(qualifiedName, out displayName))
                return (displayName);
            return (qualifiedName);
        }

        public string FaultedActivityDisplayName
        {
            get
            {
                if (FaultedActivity == null)
                    return (null);
                return (GetActivityDisplayName(FaultedActivity.ActivityName));
            }
        }

        public FaultedActivityInfo FaultedActivity { get; private set; }
        /// <summary>
        /// Only the first fault is kept; later calls do nothing until ClearFaultedActivity runs,
        /// and an empty name is ignored.
        /// </summary>
        public void SetFaultedActivityInfo(string activityName, string activityType, Exception error)
        {
            if (FaultedActivity != null)
                return;
            if (string.IsNullOrEmpty(activityName))
                return;
            FaultedActivity = new FaultedActivityInfo(activityName, activityType, error);
        }
        public void ClearFaultedActivity()
        {
            FaultedActivity = null;
        }

        /// <summary>
        /// Overwrites entries of the target that share a key and leaves its other entries in place.
        /// </summary>
        public void CopyActivityMap(Dictionary<string, string> target)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            
            foreach (var kv in _activityMap)
                target[kv.Key] = kv.Value;
        }

        /// <summary>
        /// State, InData, OutData, ExternalError and the failed flag are not copied, so the clone
        /// starts with their default values.
        /// </summary>
        public ArWorkflowData Clone()
        {
            var result = new ArWorkflowData();
            result.Initialized = Initialized;
            result.WorkflowName = WorkflowName;
            result.RootActivity = RootActivity;
            result.WorkflowType = WorkflowType;
            foreach (var p in _parameters)
                result._parameters.Add(p.Clone());
            foreach (var kv in _activityMap)
                result._activityMap[kv.Key] = kv.Value;
            result._activities = _activities.Clone();
            // Shares the same FaultedActivityInfo instance, which cannot be changed after
            // construction.
            result.FaultedActivity = FaultedActivity;
            return (result);
        }

        /// <summary>
        /// FaultedActivity, InData, OutData, ExternalError and the failed flag are not written;
        /// State and the data needed to rebuild activities are.
        /// </summary>
        public XmlArWorkflowData ToXmlObject()
        {
            var result = new XmlArWorkflowData();
            result.State = State;

            result.WorkflowName = WorkflowName;
            result.RootActivity = RootActivity;
            result.Initialized = Initialized;
            result.WorkflowType = WorkflowType;

            result.Parameters.AddRange(_parameters.Where(e => e != null).Select(e => e.ToXmlObject()));
            result.Activities.AddRange(_activities.ToXmlObject());
            result.ActivityMap.AddRange(_activityMap.Select(e => new XmlArActivityMapEntry
                {ActivityQualifiedName = e.Key, ActivityDisplayName = e.Value}));

            return (result);
        }

        /// <summary>
        /// Null parameter entries are skipped; a null Activities list makes
        /// ArActivityDataCollection.FromXmlObject throw.
        /// </summary>
        public static ArWorkflowData FromXmlObject(XmlArWorkflowData xmlObj)
        {
            if (xmlObj == null)
                throw new ArgumentNullException("xmlObj");

            var result = new ArWorkflowData();
            result.State = xmlObj.State;

            result.WorkflowName = xmlObj.WorkflowName;
            result.RootActivity = xmlObj.RootActivity;
            result.Initialized = xmlObj.Initialized;
            result.WorkflowType = xmlObj.WorkflowType;

            result.Parameters.AddRange(
                xmlObj.Parameters.Where(e => e != null).Select(WorkflowParameterDefinition.FromXmlObject));
            result._activities = ArActivityDataCollection.FromXmlObject(xmlObj.Activities);
            foreach (var e in xmlObj.ActivityMap)
                result._activityMap[e.ActivityQualifiedName] = e.ActivityDisplayName;

            return (result);
        }

        public ArWorkflowInData InData { get; private set; }

        public ArWorkflowOutData OutData { get; private set; }

        /// <summary>
        /// Input is accepted only while waiting for approval or for the directory operation, the
        /// two states in which the workflow expects an answer.
        /// </summary>
        public void SetInData(ArWorkflowInData data)
        {
            if (State != ArWorkflowState.WaitApproval && State != ArWorkflowState.AdOpReady)
                throw new InvalidOperationException();
            InData = data;
        }

        /// <summary>
        /// Moves to Failed from any state without the checks of SendInSignal and clears pending
        /// output; InData is left as it is.
        /// </summary>
        public void SendError()
        {
            OutData = ArWorkflowOutData.None;
            State = ArWorkflowState.Failed;
        }

        /// <summary>
        /// Advances the state machine. For example, NotStarted goes to Executing on BeginExecution,
        /// then to WaitApproval on RequiredApproval, where SetInData is allowed, and back to
        /// Executing on ApprovalPassed.
        /// </summary>
        public void SendInSignal(ArWorkflowInSignals signal, ArWorkflowOutData data)
        {
            // Pending output may not be replaced by other output; either the pending OutData or
            // the new data must be None.
            if (OutData != ArWorkflowOutData.None && data != ArWorkflowOutData.None)
                throw new InvalidOperationException();
            switch (signal)
            {
                case ArWorkflowInSignals.BeginExecution:
                    if (State != ArWorkflowState.NotStarted)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.Executing;
                    break;
                case ArWorkflowInSignals.Executing:
                    if (State != ArWorkflowState.Executing)
                        throw new InvalidOperationException();
                    break;
                // Repeating RequiredApproval while already waiting is allowed and keeps the state.
                case ArWorkflowInSignals.RequiredApproval:
                    if (State != ArWorkflowState.Executing && State != ArWorkflowState.WaitApproval)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.WaitApproval;
                    break;
                case ArWorkflowInSignals.ApprovalPassed:
                    if (State != ArWorkflowState.WaitApproval)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.Executing;
                    break;
                // Repeating AdOperationReady while already in AdOpReady is allowed and keeps the
                // state.
                case ArWorkflowInSignals.AdOperationReady:
                    if (State != ArWorkflowState.Executing && State != ArWorkflowState.AdOpReady)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.AdOpReady;
                    break;
                case ArWorkflowInSignals.AdOperationPassed:
                    if (State != ArWorkflowState.AdOpReady)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.Executing;
                    break;
                case ArWorkflowInSignals.Complete:
                    if (State != ArWorkflowState.Executing)
                        throw new InvalidOperationException();
                    State = ArWorkflowState.Completed;
                    break;
                // Error is accepted in any state, including Completed.
                case ArWorkflowInSignals.Error:
                    State = ArWorkflowState.Failed;
                    break;
                default:
                    throw new InvalidOperationException();
            }
            // Each accepted signal replaces the output and consumes any input given through
            // SetInData.
            OutData = data;
            InData = ArWorkflowInData.None;
        }

        public Exception ExternalError { get; set; }
    }
    
    /// <summary>
    /// Holds the name, type and error of the activity that failed first; values are set once in the
    /// constructor.
    /// </summary>
    public sealed class FaultedActivityInfo
    {
        public FaultedActivityInfo(string activityName, string activityType, Exception error)
        {
            ActivityName = activityName;
            ActivityType = activityType;
            Error = error;
        }
        public string ActivityName { get; private set; }
        public string ActivityType { get; private set; }
        public Exception Error { get; private set; }
    }
}
