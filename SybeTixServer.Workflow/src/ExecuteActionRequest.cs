/*
 * Shared base for requests that run a named action. It holds the action name, its string
 * parameters and an optional test GUID, and concrete subclasses pass their request type name and
 * add the ID of their target.
 */
using System;
using System.Collections.Generic;

using SybeTixServer.Requests;


namespace SybeTixServer.Workflow
{
	public abstract class ExecuteActionRequest : Request
	{
		public ExecuteActionRequest (string requestType) : base (requestType)
		{
		}
		public string Action
		{
			get
			{
				return _action;
			}

			set
			{
				_action = value;
			}
		}


		/// <summary>
		/// Get-only, so callers fill this dictionary in place; Add with a key already present
		/// throws ArgumentException.
		/// </summary>
		public Dictionary<string, string> Parameters
		{
			get
			{
				return _parameters;
			}
		}


		public Guid? TestGuid
		{
			get
			{
				return _testGuid;
			}

			set
			{
				_testGuid = value;
			}
		}


		private string _action;

		private Dictionary<string, string> _parameters = new Dictionary<string, string>();

		private Guid? _testGuid = null;
	}
}
