/*
 * Pairs a field name with a sort direction; a key counts as valid only when its name is neither
 * null nor empty.
 */
using System.Collections.ObjectModel;


namespace SybeTixServer.Common.Services
{
    public class WorkflowObjectSortKey
    {
        public WorkflowObjectSortKey(string name, WorkflowObjectSortDirection direction)
        {
            _name = name;
            _direction = direction;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public WorkflowObjectSortDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Direction is not checked, so only the name decides validity.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(_name);
        }


        private string _name;
        private WorkflowObjectSortDirection _direction;
    }

    /// <summary>
    /// Keeps the keys in the order they are added.
    /// </summary>
    public class WorkflowObjectSortKeyCollection : Collection<WorkflowObjectSortKey>
    {
    }
}
