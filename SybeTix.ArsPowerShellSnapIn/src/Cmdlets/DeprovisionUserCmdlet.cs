using System;
using System.IO;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
	/// <summary>
	/// Represents Deprovision-MELLEZOUser command.
	/// </summary>
	[Cmdlet(VerbsLifecycle.Deprovision, "MELLEZOUser", 
		SupportsShouldProcess = true)]
	public class DeprovisionUserCmdlet : AdsiConnectionBasedCmdlet
	{
		Data.IdentityParameter _identity;

		/// <summary>
		/// Specifies the user object to deprovision.
		/// </summary>
		[
		ValidateNotNullOrEmpty,
		Parameter(
			Mandatory = true,
			Position = 0, 
			ValueFromPipeline = true, 
			ValueFromPipelineByPropertyName = true)
		]
		public Data.IdentityParameter Identity
		{
			get { return this._identity; }
			set { this._identity = value; }
		}

		string _reportFile;

		/// <summary>
		/// Specifies the name of the file in which to store deprovisioning results.
		/// </summary>
		[
		Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true),
		Alias("rf"),
		ValidateNotNullOrEmpty
		]
		public string ReportFile
		{
			get { return this._reportFile; }
			set { this._reportFile = value; }
		}

		bool _xmlFormat;

		/// <summary>
		/// Specifies that the report be output in XML format.
		/// </summary>
		[
		Parameter(Mandatory = false)
		]
		public SwitchParameter Xml
		{
			get { return this._xmlFormat; }
			set { this._xmlFormat = value; }
		}

		/// <summary>
		/// Deprovisions the specified user object, if allowed.
		/// </summary>
		protected override void ProcessRecord()
		{
			Data.ArsConnection connection = this.GetConnection();
			// Deprovisioning is available only through an ARS connection. A direct connection
			// fails here before any lookup.
			if (connection.Type != Data.ArsConnectionType.ARS)
				throw new Exception("This cmdlet requires a connection to the ActiveRoles Server Administration Service, so the Proxy parameter must be used to establish the connection.");

			// Lookup the user.
			Data.LegacyDirectoryObject obj = connection.LookupObject(this.Identity);
			// An unresolved identity is a non-terminating error, so later pipeline items are still
			// processed.
			if (obj == null)
			{
				Exception exception = new Exception(
					string.Format(
					"Cannot resolve DN for the given identity: '{0}'",
					this.Identity.Value
					));
				ErrorRecord error = new ErrorRecord(
					exception, "", ErrorCategory.ObjectNotFound, this.Identity.Value);
				this.WriteError(error);
				return;
			}		//if

			// Ensure that the object is a user.
			if (!(obj is Data.LegacyUserObject))
			{
				string message = string.Format(
					"The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.",
					obj.ClassName, "user"
					);
				Exception exception = new Exception(message);
				ErrorRecord error = new ErrorRecord(
					exception, "", ErrorCategory.InvalidType, obj.DN);
				this.WriteError(error);
				return;
			}		//if

			// Deprovision the user.
			Data.LegacyUserObject userObject = (Data.LegacyUserObject)obj;
			Data.LegacyUserObject result = null;
			// Any status other than NotDeprovisioned skips ShouldProcess and the deprovision call.
			// The report and the output still use the object as it was read.
			if (userObject.ArsDeprovisionStatus != ArsDeprovisonStatus.NotDeprovisioned)
			{
				this.WriteWarning("The user is already in the Deprovisioned state.\n");
				result = userObject;
			}
			else
			{
				// Honor the -WhatIf and -Confirm switches.
				if (!this.ShouldProcess(userObject.DN, "Deprovision-MELLEZOUser"))
					return;

				try
				{
					// Every exception is reported as access denied, whatever its actual cause. The
					// result stays null and is replaced by the original object below.
					result = userObject.Deprovision();
				}

				catch (Exception)
				{
					Exception exception = new Exception(
						string.Format(
						"The deprovision operation failed on user object [{0}]. Details: Access is denied",
						userObject.DN
						));
					ErrorRecord error = new ErrorRecord(
						exception, "", ErrorCategory.PermissionDenied, userObject.DN);
					this.WriteError(error);
				}

				// Fall back to the original object if no result is available.
				if (result == null)
					result = userObject;

				// A deprovision that completed with errors produces only a warning, and the report
				// is still saved.
				if (result.ArsDeprovisionStatus == ArsDeprovisonStatus.DeprovisionFailed)
					this.WriteWarning(
						string.Format(
						"The deprovision operation on user object [{0}] completed with errors.\n",
						userObject.DN));
			}

			// Save the report.
			if (this._reportFile != null)
			{
				// The -Xml switch selects the XML report, otherwise the HTML report is used.
				string data = (this._xmlFormat) ?
					result.ArsDeprovisionReportXml : result.ArsDeprovisionReportHtml;
				try
				{
					// FileMode.Create overwrites an existing file. The writer is never disposed,
					// so the Flush is what pushes its buffered text into the stream before the
					// stream closes.
					using (FileStream reportFile = new FileStream(this.GetUnresolvedProviderPathFromPSPath(this._reportFile), FileMode.Create))
					{
						StreamWriter writer = new StreamWriter(reportFile);
						writer.Write(data);
						writer.Flush();
					}		//using
				}		//try

				catch (Exception)
				{
					this.WriteWarning(
						"The cmdlet failed to create a report on the deprovisioning results. The report file cannot be accessed on the path specified.\\n");
				}		//catch
			}		//if

			// Write the resulting object to the PowerShell pipeline.
			IEnvironment env = this.GetEnvironment();
			// The output object is rebuilt from the DN rather than taken from the in-memory
			// result.
			env.HostServices.WriteObject(env.ObjectBuilder.Build(result.DN));
		}		//ProcessRecord
	}		//DeprovisionUserCmdlet
}		//ModNs
