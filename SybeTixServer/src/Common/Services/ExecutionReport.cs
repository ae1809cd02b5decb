/*
 * Builds an in-memory execution report as a tree: a report holds sections, and each section holds
 * typed items (lists, text, operation, attribute table and object list items), any of which may
 * hold child Items. Workflow code reaches its section through a context set with
 * SetExecutionReportContext. The section's quick-report methods create default tables or lists on
 * demand, take IDs from a per-section counter and stamp the section's modified time. Every node
 * converts to and from a matching Xml object: ToXmlObject recurses through InternalToXmlObject,
 * and FromXmlObject rebuilds children through ExecutionReportProvider, so Clone is a round trip
 * through that tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using SybeTixServer.Common;
using SybeTixServer.XmlObjects;
using SybeTixServer.ARSAdministration;

namespace SybeTixServer.Common.Services
{
    #region Execution Report

    public sealed class ExecutionReport : IEDSReportEx, IEDSReport
    {
        const string Ver = "1.0";

        public string Version
        {
            get { return Ver; }
        }

        /// <summary>
        /// Sections in insertion order; AddSection keeps IDs unique ignoring case, while
        /// FromXmlObject appends deserialized sections without that check.
        /// </summary>
        readonly List<ExecutionReportSection> _sections = new List<ExecutionReportSection>();
        /// <summary>
        /// Only GetCurrentSection reads this, and ToXmlObject does not write it, so cloned or
        /// deserialized reports start with no context.
        /// </summary>
        ExecutionReportContext _context;

        #region Comprehensive Search

        /// <summary>
        /// Walks every section and, through TraverseCollection with Items as the child selector,
        /// their items, matching ID ignoring case across all sections. Sections check duplicates
        /// only per item kind, so one ID can match several items, e.g. a text item and a list both
        /// named "x". The result is lazy and reflects the tree at enumeration time.
        /// </summary>
        public IEnumerable<ExecutionReportBaseItem> FindById(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            return _sections.OfType<ExecutionReportBaseItem>().TraverseCollection(e => e.Items)
                .Where(e => string.Equals(id, e.ID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Same traversal as FindById, narrowed to operation items and matched on OperationID,
        /// which comes from the item's Operation fragment; items with no fragment have a null
        /// OperationID and never match, since a null id is rejected up front.
        /// </summary>
        public IEnumerable<ExecutionReportOperationItem> FindByOperationId(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            return _sections.OfType<ExecutionReportBaseItem>().TraverseCollection(e => e.Items)
                .OfType<ExecutionReportOperationItem>()
                .Where(e => string.Equals(id, e.OperationID, StringComparison.OrdinalIgnoreCase));
        }

        #endregion // [Comprehensive Search]

        #region Internal Support

        /// <summary>
        /// Deep copy made by serializing to the Xml object tree and rebuilding from it; anything
        /// ToXmlObject does not write, such as the context, is absent from the copy.
        /// </summary>
        public ExecutionReport Clone()
        {
            return FromXmlObject(ToXmlObject());
        }

        /// <summary>
        /// Must be called before GetCurrentSection; the report holds the reference, so later
        /// changes to that context object are seen by later calls.
        /// </summary>
        public void SetExecutionReportContext(ExecutionReportContext context)
        {
            _context = context;
        }

        public void ClearExecutionReportContext()
        {
            _context = null;
        }

        #endregion

        #region Sections

        public int SectionCount
        {
            get { return _sections.Count; }
        }

        /// <summary>
        /// Iterator over the live list: nothing runs until enumeration, and adding a section while
        /// enumerating makes the List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<ExecutionReportSection> GetAllSection()
        {
            foreach (var section in _sections)
                yield return section;
        }

        /// <summary>
        /// Get the ExecutionReportSection by extracting the Argument of a Workflow.
        /// This method must be called in the CodeActivity.Execute override.
        /// </summary>
        public ExecutionReportSection GetCurrentSection()
        {
            // A missing context and an empty SectionID both raise ArgumentNullException, named
            // after the context type rather than a parameter.
            if (_context == null || String.IsNullOrEmpty(_context.SectionID))
                throw new ArgumentNullException("ExecutionReportContext");

            // try to get the ExecutionReportSection object
            ExecutionReportSection section;
            section = GetSection(_context.SectionID);
            // create a new one if does not exist
            if (section == null)
            {
                // The section is created lazily on first request, and the workflow details below
                // are copied from the context only then; later calls with the same SectionID
                // return the existing section unchanged, even if other context fields differ.
                section = AddSection(_context.SectionID);
                section.WorkflowName = _context.WorkflowName;
                section.WorkflowGuid = _context.WorkflowGuid;
                section.IsActivitySection = _context.IsActivitySection;
                // ActivityTarget is stored as converted by ObjectInformation.GetFriendlyNamebyDN,
                // not as the raw value from the context.
                section.ActivityTarget = ObjectInformation.GetFriendlyNamebyDN(_context.ActivityTarget);
            }

            return section;
        }

        /// <summary>
        /// An ID already present, compared ignoring case so "S1" and "s1" clash, raises
        /// InvalidOperationException; callers that may repeat an ID should check GetSection first,
        /// as GetCurrentSection does.
        /// </summary>
        public ExecutionReportSection AddSection(string id)
        {
            if (GetSection(id) != null)
                throw new InvalidOperationException("section");

            var section = new ExecutionReportSection(id);
            _sections.Add(section);
            return section;
        }

        public ExecutionReportSection GetSection(string id)
        {
            // Returns the first section whose ID equals id ignoring case, or null when none
            // matches.
            return _sections.Where(e => string.Equals(id, e.ID, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        #endregion // [Sections]

        #region Explicit Implementation for EDS

        /// <summary>
        /// These interface members only forward to the public methods, so every interface view
        /// works on the same sections.
        /// </summary>
        IEDSReportSection IEDSReport.GetCurrentSection()
        {
            return GetCurrentSection();
        }

        IEDSReportSectionEx IEDSReportEx.GetCurrentSection()
        {
            return GetCurrentSection();
        }

        IEDSReportSectionEx IEDSReportEx.AddSection(string id)
        {
            return AddSection(id);
        }

        IEDSReportSectionEx IEDSReportEx.GetSection(string id)
        {
            return GetSection(id);
        }

        #endregion // [Explicit Implementation for EDS]

        #region Xml Object conversion

        /// <summary>
        /// Sections serialize in list order; the section override returns an
        /// XmlExecutionReportSection or throws, so the cast holds for every entry.
        /// </summary>
        public XmlExecutionReport ToXmlObject()
        {
            var xmlObject = new XmlExecutionReport();
            // Sections
            xmlObject.Sections = new XmlExecutionReportSection[_sections.Count];
            for (int i = 0; i < _sections.Count; i++)
            {
                xmlObject.Sections[i] = (XmlExecutionReportSection)_sections[i].InternalToXmlObject();
            }
            
            return xmlObject;
        }

        public static ExecutionReport FromXmlObject(XmlExecutionReport xmlObject)
        {
            // A null report or a null Sections array is rejected, so an empty report must carry an
            // empty array rather than none.
            if (xmlObject == null || xmlObject.Sections == null)
                throw new ArgumentNullException("xmlObject");

            // create execution report.
            var report = new ExecutionReport();

            // Sections
            if (xmlObject.Sections != null)
            {
                foreach (var section in xmlObject.Sections)
                {
                    // Each section is rebuilt by ExecutionReportProvider and appended directly,
                    // bypassing AddSection and its duplicate-ID check.
                    report._sections.Add((ExecutionReportSection)ExecutionReportProvider.FromXmlObject(section));
                }
            }

            return report;
        }
        #endregion // [Xml Object Conversion]
    }

    #endregion // [Execution Report]

    #region Execution Report Items

    /// <summary>
    /// Common base for every report node: shared display fields, an ordered list of child items,
    /// and the XML mapping that derived types extend by calling the base first and then adding
    /// their own fields.
    /// </summary>
    public abstract class ExecutionReportBaseItem:IEDSReportItem
    {
        /// <summary>
        /// Inner reference string for this item
        /// </summary>
        public string ID { get; protected set; }

        public abstract ExecutionReportItemType Type { get; }

        /// <summary>
        /// Exposed as-is through Items, so callers can add or remove children directly; the
        /// section's Add methods also append here.
        /// </summary>
        protected readonly List<ExecutionReportBaseItem> _items = new List<ExecutionReportBaseItem>();
        public List<ExecutionReportBaseItem> Items
        {
            get { return _items; }
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool Collapsed { get; set; }

        public string LinkName { get; set; }

        /// <summary>
        /// Virtual so a section can derive its status from its children; other items return exactly
        /// what was set.
        /// </summary>
        public virtual ExecutionReportItemStatus Status { get; set; }

        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// Items built in code must have an ID; the parameterless constructor leaves ID null until
        /// InternalFromXmlObject assigns it.
        /// </summary>
        protected ExecutionReportBaseItem(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            ID = id;
            // Stamped in UTC at creation; deserialization overwrites it with the stored value.
            ModifiedTime = DateTime.UtcNow;
        }

        protected ExecutionReportBaseItem()
        {
            ModifiedTime = DateTime.UtcNow;
        }

        internal virtual XmlExecutionReportBaseItem InternalToXmlObject()
        {
            // The provider supplies the Xml object for this item's Type; derived overrides cast it
            // to their own Xml type and throw if it differs, so each Type must map to the matching
            // Xml class.
            var xmlObject = ExecutionReportProvider.CreateXmlReportItem(Type);

            xmlObject.Type = Type;
            xmlObject.ID = ID;
            xmlObject.Status = Status;
            xmlObject.Title = Title;
            xmlObject.Description = Description;
            xmlObject.Collapsed = Collapsed;
            xmlObject.LinkName = LinkName;
            xmlObject.ModifiedTime = ModifiedTime;

            // Children convert recursively through their own overrides, so nested items keep their
            // concrete Xml types and order.
            xmlObject.Items = new XmlExecutionReportBaseItem[Items.Count];
            for (int i = 0; i < Items.Count; i++)
            {
                xmlObject.Items[i] = Items[i].InternalToXmlObject();
            }
            return xmlObject;
        }

        /// <summary>
        /// Children are appended to Items rather than replacing them, so this expects a freshly
        /// constructed item; on a populated one the children would be duplicated.
        /// </summary>
        internal virtual void InternalFromXmlObject(XmlExecutionReportBaseItem xmlObject)
        {
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            ID = xmlObject.ID;
            Status = xmlObject.Status;
            Title = xmlObject.Title;
            Description = xmlObject.Description;
            Collapsed = xmlObject.Collapsed;
            LinkName = xmlObject.LinkName;
            ModifiedTime = xmlObject.ModifiedTime;

            // A null Items array is treated as no children.
            if (xmlObject.Items != null)
            {
                foreach (var item in xmlObject.Items)
                {
                    Items.Add(ExecutionReportProvider.FromXmlObject(item));
                }
            }
        }
    }

    /// <summary>
    /// Section for execution report. Typically, a section corresponds to a logically encapsulated execution of an EDS activity.
    /// </summary>
    public sealed class ExecutionReportSection : ExecutionReportBaseItem,IEDSReportSectionEx,IEDSReportItem,IEDSReportSection
    {
        /// <summary>
        /// Backing value for Status; None means undecided, which lets the getter derive a value
        /// from the children.
        /// </summary>
        private ExecutionReportItemStatus _status;
        /// <summary>
        /// Counts items this section created through its Add methods, across all item kinds; it
        /// seeds the GetNext ID methods and is saved and restored with the XML so numbering
        /// continues after a round trip.
        /// </summary>
        private int _internalCount = 0;

        /// <summary>
        /// While the stored status is None, a read scans direct children through their own Status
        /// getters and stores Failed if any child reports it; if none did, it stays None and the
        /// scan repeats on the next read. Once stored, the value persists until set again or
        /// ResetStatus is called, so later changes in children are not seen.
        /// </summary>
        public override ExecutionReportItemStatus Status
        {
            get
            {
                // traverse all the child items,
                // if any item failed,write the section to failed
                if (_status==ExecutionReportItemStatus.None)
                {
                    foreach (var item in Items)
                    {
                        if(item.Status== ExecutionReportItemStatus.Failed)
                        {
                            _status = ExecutionReportItemStatus.Failed;
                            break;
                        }
                    }
                }

                return _status;
            }
            set { _status = value; }
        }

        /// <summary>
        /// Returns Status to None so the next read rescans the children.
        /// </summary>
        public void ResetStatus()
        {
            _status = ExecutionReportItemStatus.None;
        }

        public string WorkflowName { get; set; }

        public Guid WorkflowGuid { get; set; }

        public bool IsActivitySection { get; set; }

        public string ActivityTarget { get; set; }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Section; }
        }

        internal ExecutionReportSection(string id)
            : base(id)
        {
        }

        internal ExecutionReportSection()
        {
        }

        public void RefreshSectionData()
        {
            // update modified time and refresh section description
            ModifiedTime = DateTime.UtcNow;
            // Description is overwritten on every quick-report call, replacing any text set
            // earlier; the time uses the current culture's default DateTime format followed by "
            // (UTC)".
            Description = String.Format("{0} (UTC)", ModifiedTime.ToString());
        }

        /// <summary>
        /// Lazy iterator over direct children only; nested items are not included.
        /// </summary>
        public IEnumerable<ExecutionReportBaseItem> GetAllItems()
        {
            foreach (var item in _items)
                yield return item;
        }

        #region Id Generation & Section based actions

        /// <summary>
        /// Peeks at the next ID without reserving it: the counter rises only when an Add method
        /// creates a new item. With two items already created (_internalCount is 2) this returns
        /// the text prefix followed by 3, and a list or operation ID requested at that point also
        /// ends in 3, since all kinds share the counter.
        /// </summary>
        public string GetNextTextItemID()
        {
            return String.Format("{0}{1}", ExecutionReportConstants.TextItemIDPrefix, _internalCount + 1);
        }

        public String GetNextOperationItemID()
        {
            return String.Format("{0}{1}", ExecutionReportConstants.OperationItemIDPrefix, _internalCount + 1);
        }

        public String GetNextListID()
        {
            return String.Format("{0}{1}", ExecutionReportConstants.ListIDPrefix, _internalCount + 1);
        }

        #endregion // [Id Generation And Section Based Operations]

        #region List Items

        /// <summary>
        /// Returns an existing list with the same ID, ignoring case, instead of adding another, and
        /// only a newly created list advances the counter. The lookup considers only lists, so
        /// another item kind with the same ID does not block it.
        /// </summary>
        public ExecutionReportList AddList(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            var list = GetList(id);
            if (list != null)
                return list;

            list = new ExecutionReportList(id);
            _internalCount += 1;
            _items.Add(list);
            return list;
        }

        public ExecutionReportList GetList(string id)
        {
            return Items.OfType<ExecutionReportList>()
                .Where(e => string.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Yields the ID of each direct child in insertion order, including IDs repeated across
        /// item kinds.
        /// </summary>
        public IEnumerable<String> GetAllItemIDs()
        {
            foreach (var item in _items)
                yield return item.ID;
        }

        #endregion // [List Items]

        #region Simple Items

        /// <summary>
        /// Same get-or-create rule as AddList: an existing text item with this ID is returned as
        /// is, keeping its title and description.
        /// </summary>
        public IEDSReportTextItem AddTextItem(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            var item = GetTextItem(id) as ExecutionReportTextItem;
            if (item != null)
                return item;

            item = new ExecutionReportTextItem(id);
            _internalCount += 1;
            _items.Add(item);
            return item;
        }

        public IEDSReportTextItem GetTextItem(string id)
        {
            return Items.OfType<ExecutionReportTextItem>()
                .Where(e => string.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Looks up the operation and copies it into a report fragment; any exception from the
        /// lookup, the copy or the add, including one for a null id, is caught and null is
        /// returned, so callers must handle null. A lookup that returns null without throwing
        /// yields an item with no Operation.
        /// </summary>
        public IEDSReportOperationItem AddOperationItem(string id, string operationID)
        {
            IEDSReportOperationItem operationItem = null;
            try
            {
                Operation op = ExecutionReportProvider.GetOperationByID(operationID);
                operationItem = AddOperationItem(id, ExecutionReportOperationItem.GetOperationForReport(op));
            }
            catch(Exception)
            {
                // ignore
            }

            return operationItem;
        }

        /// <summary>
        /// Get-or-create by ID; when an item already exists the passed fragment is ignored and the
        /// old one kept.
        /// </summary>
        public IEDSReportOperationItem AddOperationItem(string id, ReportOperationFragment operation)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            var item = GetOperationItem(id) as ExecutionReportOperationItem;
            if (item != null)
                return item;

            item = new ExecutionReportOperationItem(id);
            item.Operation = operation;
            // The same fragment instance is stored, so marking it Saved also changes the caller's
            // object.
            if (item.Operation != null)
                item.Operation.Saved = true;
            _internalCount += 1;
            _items.Add(item);
            return item;
        }

        public IEDSReportOperationItem GetOperationItem(string id)
        {
            return Items.OfType<ExecutionReportOperationItem>()
                .Where(e => string.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }
        #endregion // [Items]

        #region Attributes

        /// <summary>
        /// Get-or-create by ID like the other Add methods; column names are left unset here, so
        /// AddAttributeItem sets the defaults itself.
        /// </summary>
        public IEDSReportAttributeTableItem AddAttributeTableItem(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            var item = GetAttributeTableItem(id) as ExecutionReportAttributeTableItem;
            if (item != null)
                return item;

            item = new ExecutionReportAttributeTableItem(id);
            _internalCount += 1;
            _items.Add(item);
            return item;
        }

        public IEDSReportAttributeTableItem GetAttributeTableItem(string id)
        {
            return Items.OfType<ExecutionReportAttributeTableItem>()
                .Where(e => string.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        #endregion // [Attribute Items]

        #region Other XxxList Items

        /// <summary>
        /// Get-or-create by ID; the returned list's own AddObjectItem, unlike these methods,
        /// appends without looking for an existing entry.
        /// </summary>
        public IEDSReportObjectListItem AddObjectListItem(string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            var item = GetObjectListItem(id) as ExecutionReportObjectListItem;
            if (item != null)
                return item;

            item = new ExecutionReportObjectListItem(id);
            _internalCount += 1;
            _items.Add(item);
            return item;
        }
        
        public IEDSReportObjectListItem GetObjectListItem(string id)
        {
            return Items.OfType<ExecutionReportObjectListItem>()
                .Where(e => string.Equals(e.ID, id, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }
        #endregion // [Other XxxList Items]

        #region Eds Quick Report

        /// <summary>
        /// Adds a text item under the next generated ID, or fills one that already has that ID,
        /// then stamps the section.
        /// </summary>
        public void AddTextItem(string title, string text)
        {
            var textItem = AddTextItem(GetNextTextItemID());
            if (textItem != null)
            {
                textItem.Title = title;
                textItem.Description = text;
            }

            RefreshSectionData();
        }

        /// <summary>
        /// The operation item may come back null if the lookup fails; the section is stamped either
        /// way.
        /// </summary>
        public void AddOperationItem(string operationID)
        {
            AddOperationItem(GetNextOperationItemID(), operationID);
            RefreshSectionData();
        }

        public void AddAttributeItem(string attributeLdapName, ArsAttributeType type, object oldValue, object newValue)
        {

            // All attribute changes go into one default table per section, created with the
            // default column names on first use. The table keys rows by LDAP name ignoring case,
            // so a second change to the same attribute appends another old/new pair to the
            // existing row; two calls for "mail" leave one row with two values in each list.
            var attributeDefaultTable = (IEDSReportItem)GetAttributeTableItem(ExecutionReportConstants.DefaultAttributeTableID);
            if (attributeDefaultTable == null)
            {
                attributeDefaultTable = (IEDSReportItem)AddAttributeTableItem(ExecutionReportConstants.DefaultAttributeTableID);
                ((IEDSReportAttributeTableItem)attributeDefaultTable).Column1Name = ExecutionReportConstants.DefaultColumn1Name;
                ((IEDSReportAttributeTableItem)attributeDefaultTable).Column2Name = ExecutionReportConstants.DefaultColumn2Name;
                ((IEDSReportAttributeTableItem)attributeDefaultTable).Column3Name = ExecutionReportConstants.DefaultColumn3Name;
            }
            if (attributeDefaultTable != null)
            {
                var attributeItem = ((ExecutionReportAttributeTableItem)attributeDefaultTable).AddAttributeItem(attributeLdapName, type);
                if (attributeItem != null)
                {
                    attributeItem.OldValues.Add(oldValue);
                    attributeItem.NewValues.Add(newValue);
                }

                RefreshSectionData();
            }
        }

        public void AddObjectItem(string target, string displayName, string description,ExecutionReportObjectItemType type)
        {
            // Objects go into a single default list per section; each call appends a new entry,
            // even for a repeated target, since the list's AddObjectItem does not search for one.
            var defaultObjectList = (IEDSReportItem)GetObjectListItem(ExecutionReportConstants.DefaultObjectListID);
            if (defaultObjectList == null)
            {
                 defaultObjectList = (IEDSReportItem)AddObjectListItem(ExecutionReportConstants.DefaultObjectListID);
            }
            if (defaultObjectList != null)
            {
                var objectItem = ((IEDSReportObjectListItem)defaultObjectList).AddObjectItem(target);
                if (objectItem != null)
                {
                    objectItem.Type = type;
                    objectItem.DisplayName = displayName;
                    objectItem.Description = description;
                }

                RefreshSectionData();
            }
        }
        #endregion // [Generic Methods]

        #region Xml Object Conversions

        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            // The base builds the Xml object through the provider; the section fields, including
            // the ID counter, are then added so a restored section keeps numbering where it
            // stopped.
            XmlExecutionReportSection section = base.InternalToXmlObject() as XmlExecutionReportSection;
            if(section == null)
                throw new ArgumentNullException("xmlObject");

            section.WorkflowName = WorkflowName;
            section.WorkflowGuid = WorkflowGuid;
            section.IsActivitySection = IsActivitySection;
            section.ActivityTarget = ActivityTarget;
            section.InternalCount = _internalCount;

            return section;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            // Anything that is not an XmlExecutionReportSection is rejected before the base fills
            // shared fields, so a mismatched object never yields a partly filled section.
            XmlExecutionReportSection section = o as XmlExecutionReportSection;
            if (section == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(section);

            WorkflowName = section.WorkflowName;
            WorkflowGuid = section.WorkflowGuid;
            IsActivitySection = section.IsActivitySection;
            ActivityTarget = section.ActivityTarget;
            _internalCount = section.InternalCount;
        }
        #endregion //[Xml Object Conversions]
    }

    /// <summary>
    /// Text entry whose two flags travel through XML alongside the shared fields.
    /// </summary>
    public sealed class ExecutionReportTextItem:ExecutionReportBaseItem,IEDSReportTextItem
    {
        /// <summary>
        /// Whether the report text is auto-generated or customized by workflow designer. true - by customization, false - auto-generated
        /// </summary>
        public bool IsCustomText { get; set; }

        /// <summary>
        /// Whether operation items are included in the text item, true - If include operation items, false - otherwise.
        /// </summary>
        public bool HasOperationDetails { get; set; }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Text; }
        }

        internal ExecutionReportTextItem(string id)
            : base(id)
        {
        }

        internal ExecutionReportTextItem()
        {
        }

        /// <summary>
        /// Relies on the provider returning an XmlExecutionReportTextItem for the Text type;
        /// otherwise the cast yields null and ArgumentNullException is thrown.
        /// </summary>
        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportTextItem item = base.InternalToXmlObject() as XmlExecutionReportTextItem;

            if (item == null)
                throw new ArgumentNullException("xmlObject");

            item.IsCustomText = IsCustomText;
            item.HasOperationDetails = HasOperationDetails;

            return item;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportTextItem item = o as XmlExecutionReportTextItem;
            if (item == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(item);

            IsCustomText = item.IsCustomText;
            HasOperationDetails = item.HasOperationDetails;
        }
    }

    public sealed class ExecutionReportOperationItem : ExecutionReportBaseItem,IEDSReportOperationItem
    {
        /// <summary>
        /// Derived from the attached fragment and null without one; assigned values are discarded,
        /// so replace Operation to change it.
        /// </summary>
        public string OperationID
        {
            get
            {
                if (Operation == null)
                    return null;
                return Operation.ID;
            }
            set{}
        }

        public ReportOperationFragment Operation { get; set; }

        /// <summary>
        /// Builds a report fragment from selected fields of the operation: scalars are copied,
        /// TargetLinks goes into a new array so replacing entries in the operation's array leaves
        /// the fragment's array unchanged, and Request is cloned. Returns null for a null
        /// operation.
        /// </summary>
        public static ReportOperationFragment GetOperationForReport(Operation op)
        {
            if (op == null)
                return null;

            var f = new ReportOperationFragment();

            // copy these two simple properties
            f.ID = op.ID;
            f.Guid = op.Guid;

            f.ParentID = op.ParentID;
            f.ParentType = op.ParentType;

            f.Status = op.Status;
            f.LastModified = op.ModificationTime;

            f.Saved = op.Saved;
            f.Initiator = op.Initiator;

            f.Type = op.Type;
            f.Target = op.Target;

            if (op.TargetLinks != null)
            {
                f.TargetLinks = new LinkInformation[op.TargetLinks.Length];
                op.TargetLinks.CopyTo(f.TargetLinks, 0);
            }

            f.RequestFragment = op.Request == null ? null : op.Request.Clone();

            op.PreviousAttributes.CopyTo(f.PreviousAttributes);

            // NO need to copy the rest attributes (actually the rest attributes will not go to the report)

            return f;
        }

        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportOperationItem item = base.InternalToXmlObject() as XmlExecutionReportOperationItem;
            if (item == null)
                throw new ArgumentNullException("xmlObject");

            // An item with no fragment serializes without an Operation, and reading it back leaves
            // Operation null.
            if (Operation != null)
            {
                item.Operation = Operation.ToXmlObject();
            }

            return item;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportOperationItem item = o as XmlExecutionReportOperationItem;
            if (item == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(item);

            if (item.Operation != null)
            {
                Operation = ReportOperationFragment.FromXmlObject(item.Operation);
            }
        }

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.Operation; }
        }

        internal ExecutionReportOperationItem(string id)
            : base(id)
        {
        }

        internal ExecutionReportOperationItem()
        {
        }
    }

    /// <summary>
    /// Table of attribute rows keyed by LDAP name; the column names and TwoColumns are display
    /// settings saved with the XML.
    /// </summary>
    public sealed class ExecutionReportAttributeTableItem : ExecutionReportBaseItem,IEDSReportAttributeTableItem
    {
        readonly List<ExecutionReportAttributeItem> _attributes = new List<ExecutionReportAttributeItem>();

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.AttributeTable; }
        }

        public List<ExecutionReportAttributeItem> Attributes
        {
            get { return _attributes; }
        }

        public string Column1Name { get; set; }

        public string Column2Name { get; set; }

        public string Column3Name { get; set; }

        public bool TwoColumns { get; set; }

        internal ExecutionReportAttributeTableItem(string id)
            : base(id)
        {
        }

        internal ExecutionReportAttributeTableItem()
        {
        }

        /// <summary>
        /// Get-or-create by name ignoring case; for an existing row the passed type is ignored and
        /// the type from the first call kept.
        /// </summary>
        public IEDSReportAttributeItem AddAttributeItem(string ldapName,ArsAttributeType type)
        {
            if (ldapName == null)
                throw new ArgumentNullException("ldapName");

            ExecutionReportAttributeItem item = GetAttributeItem(ldapName) as ExecutionReportAttributeItem;
            if (item != null)
                return item;

            item = new ExecutionReportAttributeItem{LdapName = ldapName, Type = type};
            _attributes.Add(item);
            return item;
        }

        public IEDSReportAttributeItem GetAttributeItem(string ldapName)
        {
            return _attributes.Where(e => string.Equals(ldapName, e.LdapName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public void ClearAttributes()
        {
            _attributes.Clear();
        }

        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportAttributeTableItem item = base.InternalToXmlObject() as XmlExecutionReportAttributeTableItem;

            if (item == null)
                throw new ArgumentNullException("xmlObject");

            item.Column1Name = Column1Name;
            item.Column2Name = Column2Name;
            item.Column3Name = Column3Name;
            item.TwoColumns = TwoColumns;

            // Rows serialize in insertion order through each row's own ToXmlObject.
            item.Attributes = new XmlExecutionReportAttributeItem[Attributes.Count];
            for (int i = 0; i < Attributes.Count; i++)
            {
                item.Attributes[i] = Attributes[i].ToXmlObject();
            }

            return item;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportAttributeTableItem item = o as XmlExecutionReportAttributeTableItem;
            if (item == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(item);

            Column1Name = item.Column1Name;
            Column2Name = item.Column2Name;
            Column3Name = item.Column3Name;
            TwoColumns = item.TwoColumns;

            // Rows are appended, so like the base method this expects an empty table.
            if (item.Attributes != null)
            {
                foreach (var attribute in item.Attributes)
                {
                    Attributes.Add(ExecutionReportAttributeItem.FromXmlObject(attribute));
                }
            }
        }
    }

    /// <summary>
    /// List of object entries; unlike the other containers it has no lookup, so entries are neither
    /// deduplicated nor found by target.
    /// </summary>
    public sealed class ExecutionReportObjectListItem : ExecutionReportBaseItem, IEDSReportObjectListItem
    {
        readonly List<ExecutionReportObjectItem> _objects = new List<ExecutionReportObjectItem>();

        public override ExecutionReportItemType Type
        {
            get { return ExecutionReportItemType.ObjectList; }
        }

        public List<ExecutionReportObjectItem> Objects
        {
            get { return _objects; }
        }

        internal ExecutionReportObjectListItem(string id)
            : base(id)
        {
        }

        internal ExecutionReportObjectListItem()
        {
        }

        /// <summary>
        /// Always creates a new entry pointing at target; target is not checked for null here.
        /// </summary>
        public IEDSReportObjectItem AddObjectItem(string target)
        {
            ExecutionReportObjectItem item = new ExecutionReportObjectItem();
            item.LinkTo = target;
            _objects.Add(item);
            return item;
        }

        internal override XmlExecutionReportBaseItem InternalToXmlObject()
        {
            XmlExecutionReportObjectListItem item = base.InternalToXmlObject() as XmlExecutionReportObjectListItem;

            if (item == null)
                throw new ArgumentNullException("xmlObject");

            item.Objects = new XmlExecutionReportObjectItem[Objects.Count];
            for (int i = 0; i < Objects.Count; i++)
            {
                item.Objects[i] = Objects[i].ToXmlObject();
            }

            return item;
        }

        internal override void InternalFromXmlObject(XmlExecutionReportBaseItem o)
        {
            XmlExecutionReportObjectListItem xmlObject = o as XmlExecutionReportObjectListItem;
            if (xmlObject == null)
                throw new ArgumentNullException("xmlObject");

            base.InternalFromXmlObject(xmlObject);

            // A null Objects array is treated as an empty list.
            if (xmlObject.Objects != null)
            {
                foreach (var item in xmlObject.Objects)
                {
                    Objects.Add(ExecutionReportObjectItem.FromXmlObject(item));
                }
            }
        }
    }
    #endregion // [Execution Report Items]
}
