using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using SybeTixServer.Common;

namespace SybeTixServer.Common.Services.Configuration
{
    /// <summary>
    /// Defines the base type for all scope filters.
    /// </summary>
    [XmlInclude(typeof(IncludeGroupsScopeFilter))]
    [XmlInclude(typeof(IncludeContainerScopeFilter))]
    [XmlInclude(typeof(IncludeObjectScopeFilter))]
	public abstract class ScopeFilter
	{
        /// <summary>
        /// Returns the value indicating whether the scope filter is valid.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsValid();

        /// <summary>
        /// When overridden in a derived class, returns the type of the scope filter.
        /// </summary>
        public abstract string ScopeType { get; }
	}

    /// <summary>
    /// Represents a scope filter that targets a collection of objects.
    /// </summary>
    [XmlType("IncludeContainer")]
    public class IncludeContainerScopeFilter : ScopeFilter
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer. Container starts null, so IsValid returns
        /// false until one is assigned.
        /// </summary>
        public IncludeContainerScopeFilter()
        {
        }

        /// <summary>
        /// Shorthand for callers holding only the object GUID; it is wrapped in a
        /// DirectoryObjectID.
        /// </summary>
        public IncludeContainerScopeFilter(Guid guid)
            : this(new DirectoryObjectID(guid))
        {
        }

        public IncludeContainerScopeFilter(DirectoryObjectID container)
        {
            _container = container;
        }

        /// <summary>
        /// Gets or sets the object identifier of a container that holds the target objects.
        /// </summary>
        public DirectoryObjectID Container
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// Gets or sets the type of objects targeted by the scope filter. Set to empty string to target all object types.
        /// </summary>
        [XmlAttribute("restrictToClass")]
        public virtual string RestrictToClass
        {
            get { return _restrictToClass; }
            set { _restrictToClass = value; }
        }

        public override bool IsValid()
        {
            // Only the container is checked. RestrictToClass may be null or empty and the filter
            // is still valid.
            return (_container != null) && _container.IsValid();
        }

        /// <summary>
        /// Derived from the runtime type and never written to XML; the serialized form is told
        /// apart by its XmlType name instead.
        /// </summary>
        [XmlIgnore]
        public override string ScopeType
        {
            get { return "IncludeContainer"; }
        }

        private DirectoryObjectID _container;
        private string _restrictToClass;
    }

    /// <summary>
    /// Represents a scope filter that targets group objects.
    /// </summary>
    [XmlType("IncludeGroups")]
    public class IncludeGroupsScopeFilter : IncludeContainerScopeFilter
    {
        /// <summary>
        /// Defines the group type options.
        /// </summary>
        public enum GroupType
        {
            Any,
            Security,
            Distribution
        }

        /// <summary>
        /// Defines the mail state options.
        /// </summary>
        public enum GroupMailState
        {
            Any,
            HasMailNickname,
            HasEmailAddress
        }

        public IncludeGroupsScopeFilter()
            : base()
        {
        }

        public IncludeGroupsScopeFilter(Guid guid)
            : base(guid)
        {
        }

        public IncludeGroupsScopeFilter(DirectoryObjectID container)
            : base(container)
        {
        }

        [XmlAttribute("restrictToClass")]
        [SuppressMessage("Microsoft.Design", "CA1065")]
        public override string RestrictToClass
        {
            get { return "group"; }
            // The class is fixed: the getter always yields "group" and the setter rejects anything
            // else. XmlSerializer calls this setter when it reads the restrictToClass attribute,
            // so a stored filter with another class fails to deserialize. The base backing field
            // is never touched.
            set { if (value != "group") throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets or sets the type of group that should be returned by the scope filter.
        /// </summary>
        [XmlAttribute("type")]
        public GroupType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets or sets the mail state of the return groups.
        /// </summary>
        [XmlAttribute("mailState")]
        public GroupMailState MailState
        {
            get { return _mailState; }
            set { _mailState = value; }
        }

        [XmlIgnore]
        public override string ScopeType
        {
            get { return "IncludeGroup"; }
        }

        /// <summary>
        /// A new filter matches every group type and mail state until narrowed.
        /// </summary>
        private GroupType _type = GroupType.Any;
        private GroupMailState _mailState = GroupMailState.Any;
    }

    /// <summary>
    /// Represents a scope filter that targets a specified object.
    /// </summary>
    [XmlType("IncludeObject")]
    public class IncludeObjectScopeFilter : ScopeFilter
    {
        public IncludeObjectScopeFilter()
        {
        }

        public IncludeObjectScopeFilter(Guid guid)
            : this(new DirectoryObjectID(guid))
        {
        }

        /// <summary>
        /// Initializes an instance of the IncludeObjectScopeFilter class.
        /// </summary>
        /// <param name="target">Report target</param>
        public IncludeObjectScopeFilter(DirectoryObjectID target)
        {
            _target = target;
        }

        /// <summary>
        /// Gets the identifier of the object targeted by the scope filter.
        /// </summary>
        public DirectoryObjectID Target
        {
            get { return _target; }
            set { _target = value; }
        }

        /// <summary>
        /// Gets the class of the object targeted by the scope filter.
        /// </summary>
        [XmlAttribute("objectClass")]
        public virtual string ObjectClass
        {
            get { return _objectClass; }
            set { _objectClass = value; }
        }

        public override bool IsValid()
        {
            // ObjectClass must be non-null here, but an empty string still passes, unlike the
            // operation filters.
            return (_objectClass != null) && (_target != null) && _target.IsValid();
        }

        [XmlIgnore]
        public override string ScopeType
        {
            get { return "IncludeObject"; }
        }

        private DirectoryObjectID _target;
        private string _objectClass;
    }

    /// <summary>
    /// Represents a collection of ScopeFilter objects.
    /// </summary>
    public class ScopeFilterCollection : Collection<ScopeFilter>
    {
        protected override void InsertItem(int index, ScopeFilter item)
        {
            // Both the insert and the replace path reject null, so the collection never holds a
            // null filter and callers can enumerate it without checks. XmlSerializer also adds
            // through InsertItem, so deserialization cannot add a null entry either.
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem (index, item);
        }

        protected override void SetItem(int index, ScopeFilter item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }
    }
}
