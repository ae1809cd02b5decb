/*
 * Partial description of an operation: category, type and a request fragment, with mapping to and
 * from its XML object and a copy method. The request fragment is the only nested object.
 * ToXmlObject skips it when null, and Clone gives the copy its own request through Request.Clone
 * while the two strings are shared.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class OperationFragment
	{
		public string Category
		{
			get
			{
				return _category;
			}

			set
			{
				_category = value;
			}
		}

		public string Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		public Request RequestFragment
		{
			get
			{
				return _requestFragment;
			}

			set
			{
				_requestFragment = value;
			}
		}

		public SybeTixServer.XmlObjects.XmlOperationFragment ToXmlObject()
		{
			var result = new SybeTixServer.XmlObjects.XmlOperationFragment();
			result.Category = _category;
			result.Type = _type;
			if (RequestFragment != null)
			{
				result.RequestFragment = RequestFragment.ToXmlObject();
			}
			return result;
		}


		public static OperationFragment FromXmlObject (SybeTixServer.XmlObjects.XmlOperationFragment xmlOpFragment)
		{
			var result = new OperationFragment();
			result.Category = xmlOpFragment.Category;
			result.Type = xmlOpFragment.Type;
			// The fragment is passed on without a null check, so Request.FromXmlObject determines
			// what a missing fragment yields.
			result.RequestFragment = Request.FromXmlObject (xmlOpFragment.RequestFragment);
			return result;
		}


		public OperationFragment Clone()
		{
			var result = new OperationFragment ();
			result._requestFragment = _requestFragment != null ? _requestFragment.Clone () : null;
			result._category = _category;
			result._type = _type;
			return result;
		}


		private Request _requestFragment;

		private string _category;

		private string _type;
	}
}
