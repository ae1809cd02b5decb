/*
 * Holds the descriptive fields shared by all workflow parameter definitions. CopyTo lets derived
 * types duplicate those fields into another instance, as WorkflowParameterDefinition.Clone does.
 */
using System;

namespace SybeTixServer.Common.Services.Configuration {
	public abstract class WorkflowParameterDefinitionBase {
		public string Name {
			get;
			set;
		}
		public string Description {
			get;
			set;
		}
		public string DisplayName {
			get;
			set;
		}
		public string Syntax {
			get;
			set;
		}
		public bool Required {
			get;
			set;
		}
		public bool MultiValued {
			get;
			set;
		}
		public string CustomPicker {
			get;
			set;
		}
		public string CustomPickerInitInfo {
			get;
			set;
		}

		/// <summary>
		/// Only these eight fields are copied. Members declared in derived types, such as Runtime
		/// and the value definitions, must be copied by the caller.
		/// </summary>
		protected void CopyTo (WorkflowParameterDefinitionBase target) {
			if (target == null)
				throw new ArgumentNullException ("target");

			target.Name = this.Name;
			target.DisplayName = this.DisplayName;
			target.Description = this.Description;
			target.Syntax = this.Syntax;
			target.Required = this.Required;
			target.MultiValued = this.MultiValued;
			target.CustomPicker = this.CustomPicker;
			target.CustomPickerInitInfo = this.CustomPickerInitInfo;
		}
	}
}
