using System.Collections.Generic; 
using System.Linq; 

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects; 


namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Serves as a common base for group management activities of the CRUD facility.
    /// </summary>
    public abstract class CRUDGroupManagementActivityDefinition : CRUDActivityDefinition, IActivityDefinitionWithTarget
    {
        /// <summary>
        /// Defaults keep ActivityTarget and Groups non-null; an empty Groups list serializes as an
        /// empty array.
        /// </summary>
        public CRUDGroupManagementActivityDefinition()
        {
            this.ActivityTarget = new CRUDEntityDefinition();
            this.Groups = new List<CRUDEntityDefinition>();
        }

        /// <summary>
        /// Identifies the object to add to the groups or remove from the groups.
        /// </summary>
        public CRUDEntityDefinition ActivityTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the groups to add the target object to or remove the target object from.
        /// </summary>
        public List<CRUDEntityDefinition> Groups
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDGroupManagementActivityDefinition"/> class
        /// based on the <see cref="XmlCRUDGroupManagementActivityDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDGroupManagementActivityDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDGroupManagementActivityDefinition(XmlCRUDGroupManagementActivityDefinition obj)
            : base(obj)
        {
            this.ActivityTarget = obj.ActivityTarget != null ? new CRUDEntityDefinition(obj.ActivityTarget) : new CRUDEntityDefinition();
            // A null Groups array in the XML object makes Select throw, unlike the null-checked
            // ActivityTarget.
            this.Groups = obj.Groups.Select(item => CRUDEntityDefinition.FromXmlObject(item)).ToList();
        }

        /// <summary>
        /// Copies the activity settings into the specified <see cref="XmlCRUDGroupManagementActivityDefinition"/> object.
        /// </summary>
        protected void PutToXmlObject(XmlCRUDGroupManagementActivityDefinition obj)
        {
            base.PutToXmlObject(obj);
            obj.ActivityTarget = this.ActivityTarget.ToXmlObject();
            // Throws if Groups was set to null after construction.
            obj.Groups = this.Groups.Select(item => item.ToXmlObject()).ToArray();
        }
    }
}
