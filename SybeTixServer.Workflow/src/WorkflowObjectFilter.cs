/*
 * Builds a tree of filter nodes for workflow object searches and maps it to XML through
 * XmlSerializer attributes. Leaf nodes test one named property, or an attribute when
 * IsAttributeFilter is set, either for presence or against a value. Composite nodes combine
 * subfilters under an operator, and a Not node wraps exactly one. Values are held as object and
 * reach XML only through the string and DateTime attributes.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow
{
	[XmlRoot (
		ElementName = "WorkflowObjectFilter",
		Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class WorkflowObjectFilter
	{
		public WorkflowObjectFilter()
		{
		}


		/// <summary>
		/// Present filters carry no value, so Value stays null.
		/// </summary>
		public static WorkflowObjectFilter CreatePresent (string name)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._name = name;
			filter._operator = WorkflowObjectFilterOperator.Present;
			return filter;
		}


		/// <summary>
		/// Same as CreatePresent, except that the name is marked as an attribute.
		/// </summary>
		public static WorkflowObjectFilter CreateAttributePresent (string name)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._name = name;
			filter._operator = WorkflowObjectFilterOperator.Present;
			filter._isAttributeFilter = true;
			return filter;
		}


		public static WorkflowObjectFilter CreateComparison (string name,
			WorkflowObjectFilterOperator op, object value)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._name = name;
			filter._operator = op;
			filter._value = value;
			return filter;
		}


		public static WorkflowObjectFilter CreateAttributeComparison (string name,
			WorkflowObjectFilterOperator op, object value)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._name = name;
			filter._operator = op;
			filter._value = value;
			filter._isAttributeFilter = true;
			return filter;
		}


		/// <summary>
		/// The params array is stored as given, not copied, so later changes to a caller's array
		/// show up in the filter.
		/// </summary>
		public static WorkflowObjectFilter CreateComposite (
			WorkflowObjectFilterOperator op, params WorkflowObjectFilter [] subfilters)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._operator = op;
			filter._subfilters = subfilters;
			return filter;
		}


		public static WorkflowObjectFilter CreateNotFilter (WorkflowObjectFilter subfilter)
		{
			WorkflowObjectFilter filter = new WorkflowObjectFilter();
			filter._operator = WorkflowObjectFilterOperator.Not;
			// A Not node always holds exactly one subfilter.
			filter._subfilters = new WorkflowObjectFilter [] {subfilter};
			return filter;
		}


		[XmlAttribute ("operator")]
		public WorkflowObjectFilterOperator Operator
		{
			get
			{
				return _operator;
			}

			set
			{
				this._operator = value;
			}
		}


		[XmlAttribute ("name")]
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				this._name = value;
			}
		}


		[XmlAttribute ("isAttribute")]
		public bool IsAttributeFilter
		{
			get
			{
				return _isAttributeFilter;
			}

			set
			{
				this._isAttributeFilter = value;
			}
		}


		[XmlIgnore]
		public object Value
		{
			get
			{
				return _value;
			}

			set
			{
				this._value = value;
			}
		}


		[XmlAttribute ("stringValue")]
		public string StringValue
		{
			get
			{
				// Returns null for values that are not strings, so an int value, for example,
				// produces no stringValue attribute; setting null clears Value.
				return _value as string;
			}

			set
			{
				this._value = value;
			}
		}


		[XmlAttribute ("dateTimeValue")]
		public string DateTimeStringValue
		{
			get
			{
				// Only DateTime values appear here, written in UTC with a trailing Z. Any other
				// type yields null and no attribute.
				if (_value is DateTime)
				{
					return System.Xml.XmlConvert.ToString ((DateTime) _value,
						System.Xml.XmlDateTimeSerializationMode.Utc);
				}
				return null;
			}

			set
			{
				if (value == null)
				{
					_value = null;
					return;
				}
				// Parsed in UTC mode, so the value read back is a DateTime whose Kind is Utc.
				_value = System.Xml.XmlConvert.ToDateTime (value,
					System.Xml.XmlDateTimeSerializationMode.Utc);
			}
		}


		[XmlElement ("Subfilter")]
		public WorkflowObjectFilter [] Subfilters
		{
			get
			{
				return _subfilters;
			}

			set
			{
				_subfilters = value;
				// Null is swapped for the shared empty array, so the getter can be iterated
				// without a null check after this setter runs.
				if (value == null)
				{
					_subfilters = EmptyArray<WorkflowObjectFilter>.Instance;
				}
			}
		}


		private WorkflowObjectFilterOperator _operator;

		private string _name;

		private object _value;

		private bool _isAttributeFilter = false;

		/// <summary>
		/// Leaf filters start with the shared empty array, not null.
		/// </summary>
		private WorkflowObjectFilter [] _subfilters = EmptyArray<WorkflowObjectFilter>.Instance;
	}
}
