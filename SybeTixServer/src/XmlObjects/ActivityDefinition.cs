/*
 * Maps the XML of a CRUD workflow activity onto objects for XmlSerializer. Each activity has a
 * name, a description and a CRUDSettings block. CRUDSettings extends the abstract ActivitySettings
 * base, which holds the security-context options and a list of ControlDefinition overrides. The
 * parameterless constructors, which the serializer calls, create that list and the
 * reason-for-approval object up front. The copy constructors chain from CRUDSettings down to the
 * base, so Clone gives new ControlDefinition and CRUDOperationReasonForApproval instances instead
 * of sharing the source's.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.XmlObjects
{
    public class XmlCRUDActivityDefinition
    {
        [XmlAttribute("name")]
        public string Name;


        [XmlElement("Description")]
        public string Description;

        [XmlElement("Settings")]
        public CRUDSettings Settings;
    }


    /// <summary>
    /// Each concrete subclass supplies Clone, and CRUDSettings does it through its copy
    /// constructor.
    /// </summary>
    public abstract class ActivitySettings : ICloneable
    {
        #region Public members
        
        public abstract object Clone();


        [XmlElement("OverrideSecurityContext")]
        public bool OverrideSecurityContext { get; set; }

        [XmlElement("ActivitySecurityContext")]
        public ActivitySecurityContextOptions SecurityContext { get; set; }

        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public System.Collections.Generic.List<ControlDefinition> Controls { get; set; }
        
        /// <summary>
        /// Controls starts as an empty list, so a document with no Controls element still gives a
        /// usable, non-null list.
        /// </summary>
        protected ActivitySettings()
        {
            Controls = new System.Collections.Generic.List<ControlDefinition>();
        }

        /// <summary>
        /// Throws NullReferenceException if obj is null. SecurityContext is assigned as is, while
        /// each control is rebuilt below.
        /// </summary>
        protected ActivitySettings(ActivitySettings obj)
        {
            OverrideSecurityContext = obj.OverrideSecurityContext;
            SecurityContext = obj.SecurityContext;
            // Select throws ArgumentNullException if the source's Controls was set to null. The
            // copied list holds new objects, so editing a clone's controls leaves the source
            // unchanged.
            Controls = obj.Controls.Select(
              control => new ControlDefinition(control)).ToList();
        }
        #endregion
    }


    public class CRUDSettings : ActivitySettings
    {
        [XmlElement("AllowWorkflowRecursion")]
        public bool AllowWorkflowRecursion { get; set; }

        [XmlElement("OperationReasonForApproval")]
        public CRUDOperationReasonForApproval OperationReasonForApproval { get; set; }

        [XmlElement("OverrideEnforceApproval")]
        public bool OverrideEnforceApproval { get; set; }

        [XmlElement("EnforceApproval")]
        public bool EnforceApproval { get; set; }

        public CRUDSettings() : base()
        {
            // The serializer overwrites this object when OperationReasonForApproval is present;
            // when the element is absent, the default instance stays.
            OperationReasonForApproval = new CRUDOperationReasonForApproval();
        }

        public CRUDSettings(CRUDSettings obj) : base(obj)
        {
            // If the source's OperationReasonForApproval is null, the nested copy constructor
            // throws NullReferenceException.
            OperationReasonForApproval = new CRUDOperationReasonForApproval(obj.OperationReasonForApproval);
            OverrideEnforceApproval = obj.OverrideEnforceApproval;
            EnforceApproval = obj.EnforceApproval;
            AllowWorkflowRecursion = obj.AllowWorkflowRecursion;
        }

        #region Public members

        /// <summary>
        /// The copy comes back typed as object, so callers cast it to CRUDSettings.
        /// </summary>
        public override object Clone()
        {
            return new CRUDSettings(this);
        }
        #endregion
    }


    public class CRUDOperationReasonForApproval
    {
        [XmlElement("OverrideOperationReason")]
        public bool OverrideOperationReason { get; set; }

        [XmlElement("OverrideEmptyOperationReasonOnly")]
        public bool OverrideEmptyOperationReasonOnly { get; set; }

        [XmlElement("NewOperationReason")]
        public string NewOperationReason { get; set; }

        public CRUDOperationReasonForApproval()
        {
        }

        /// <summary>
        /// Copies all three values; NewOperationReason is an immutable string, so sharing the
        /// reference is harmless.
        /// </summary>
        public CRUDOperationReasonForApproval(CRUDOperationReasonForApproval obj)
        {
            OverrideOperationReason = obj.OverrideOperationReason;
            OverrideEmptyOperationReasonOnly = obj.OverrideEmptyOperationReasonOnly;
            NewOperationReason = obj.NewOperationReason;
        }
    }


    public class ControlDefinition
    {
        [XmlAttribute("name")]
        public string Name { get; set; }


        [XmlAttribute("action")]
        public SybeTixServer.Common.Services.Configuration.Activities.ControlAction Action { get; set; }


        [XmlAttribute("value")]
        public string Value { get; set; }

        /// <summary>
        ///   Initializes the <see cref = "ControlDefinition"/> class.
        /// </summary>
        public ControlDefinition() { }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "ControlDefinition"/> class.
        /// </summary>
        /// <param name = "definition">The definition.</param>
        public ControlDefinition(ControlDefinition definition)
        {
            Name = definition.Name;
            Action = definition.Action;
            Value = definition.Value;
        }
    }


    /// <summary>
    /// A target or container is described by a token sequence held in a Rule wrapper element.
    /// Because there is no XmlArrayItem, the item element names follow the serializer's defaults
    /// for ArsToken.
    /// </summary>
    public class XmlCRUDEntityDefinition
    {
        [XmlArray("Rule")]
        public ArsToken[] Rule;
    }
}
