/*
 * Defines the ways a participant can be selected: by a fixed SID, by a link attribute on a
 * subject, or by a function in a script module. Each rule reports through IsValid whether its
 * fields are filled in enough to be used, and a rule made with the parameterless constructor is
 * not valid until its fields are set. The collection refuses null and can add a SID rule directly
 * from a SecurityIdentifier.
 */
using System;
using System.Collections.ObjectModel;
using System.Security.Principal;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
    /// <summary>
    /// Lets XmlSerializer read and write all three subclasses wherever the base type is declared.
    /// </summary>
    [XmlInclude(typeof(SecurityIdentifierParticipantSelectionRule))]
    [XmlInclude(typeof(ScriptParticipantSelectionRule))]
    [XmlInclude(typeof(LinkParticipantSelectionRule))]
    public abstract class ParticipantSelectionRule
    {
        /// <summary>
        /// Returns a value that indicates whether this object contains enough information
        /// to be used as a selection rule.
        /// </summary>
        public abstract bool IsValid();
    }

    public class ParticipantSelectionRuleCollection : Collection<ParticipantSelectionRule>
    {
        /// <summary>
        /// Add, Insert and indexer assignment all reach these overrides, so null never enters the
        /// list.
        /// </summary>
        protected override void InsertItem(int index, ParticipantSelectionRule item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, ParticipantSelectionRule item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }

        /// <summary>
        /// Wraps the SID in a rule and adds it through InsertItem; a null SID is still stored,
        /// giving a rule that reports not valid.
        /// </summary>
        public void Add(SecurityIdentifier sid)
        {
            base.Add(new SecurityIdentifierParticipantSelectionRule(sid));
        }
    }

    public class SecurityIdentifierParticipantSelectionRule : ParticipantSelectionRule
    {
        private SecurityIdentifier _securityIdentifier;

        public SecurityIdentifierParticipantSelectionRule()
        { }

        public SecurityIdentifierParticipantSelectionRule(SecurityIdentifier sid)
        {
            _securityIdentifier = sid;
        }

        [XmlIgnore]
        public SecurityIdentifier SecurityIdentifier
        {
            get { return _securityIdentifier; }
            set { _securityIdentifier = value; }
        }

        [XmlAttribute("sid")]
        public string SecurityIdentifierString
        {
            get
            {
                if (null == _securityIdentifier)
                    return null;

                return _securityIdentifier.ToString();
            }
            // A null attribute clears the SID; a string not in SID form makes the
            // SecurityIdentifier constructor throw.
            set
            {
                if (null == value)
                {
                    _securityIdentifier = null;
                    return;
                }

                _securityIdentifier = new SecurityIdentifier(value);
            }
        }

        public override bool IsValid()
        {
            return (null != _securityIdentifier);
        }
    }

    public class LinkParticipantSelectionRule : ParticipantSelectionRule
    {
        /// <summary>
        /// The empty defaults keep IsValid false until both subject and attribute are set.
        /// </summary>
        private string _subject = string.Empty;
        private string _attributeName = string.Empty;

        public LinkParticipantSelectionRule()
        { }

        public LinkParticipantSelectionRule(string subject, string attributeName)
        {
            _subject = subject;
            _attributeName = attributeName;
        }

        [XmlAttribute("subject")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        [XmlAttribute("attribute")]
        public string AttributeName
        {
            get { return _attributeName; }
            set { _attributeName = value; }
        }

        public override bool IsValid()
        {
            // Null and empty count the same: the rule needs a non-empty subject and a non-empty
            // attribute name.
            return (false == string.IsNullOrEmpty(_subject) &&
                    false == string.IsNullOrEmpty(_attributeName));
        }
    }

    public class ScriptParticipantSelectionRule : ParticipantSelectionRule
    {
        /// <summary>
        /// Guid.Empty marks that no module is chosen, so IsValid stays false until one is set.
        /// </summary>
        private Guid _module = Guid.Empty;
        private string _function = string.Empty;


        public ScriptParticipantSelectionRule()
        { }

        public ScriptParticipantSelectionRule(Guid module, string function)
        {
            _module = module;
            _function = function;
        }

        [XmlAttribute("module")]
        public Guid Module
        {
            get { return _module; }
            set { _module = value; }
        }

        [XmlAttribute("function")]
        public string Function
        {
            get { return _function; }
            set { _function = value; }
        }

        public override bool IsValid()
        {
            // Requires both a non-empty module GUID and a non-empty function name.
            return (Guid.Empty != _module &&
                    false == string.IsNullOrEmpty(_function));
        }
    }
}
