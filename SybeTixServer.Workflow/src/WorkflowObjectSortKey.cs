/*
 * Names one field to sort workflow search results by, together with its direction.
 */
namespace SybeTixServer.Workflow
{
	public class WorkflowObjectSortKey
	{
		public WorkflowObjectSortKey (string name, WorkflowObjectSortDirection direction)
		{
			_name = name;
			_direction = direction;
		}


		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
			}
		}


		public WorkflowObjectSortDirection Direction
		{
			get
			{
				return _direction;
			}

			set
			{
				_direction = value;
			}
		}


		/// <summary>
		/// Only the name is checked: null or empty is invalid, and any direction is accepted.
		/// </summary>
		public bool IsValid()
		{
			return false == string.IsNullOrEmpty (_name);
		}


		private string _name;

		private WorkflowObjectSortDirection _direction;
	}
}
