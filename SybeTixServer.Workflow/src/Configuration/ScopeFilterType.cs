/*
 * String names for scope filter types, which include a group, an object, or a container.
 */
using System;

namespace SybeTixServer.Workflow.Configuration
{
	public static class ScopeFilterType
	{
		public const String IncludeGroup = "IncludeGroup";
		public const String IncludeObject = "IncludeObject";
        public const String IncludeContainer = "IncludeContainer";
    }
}
