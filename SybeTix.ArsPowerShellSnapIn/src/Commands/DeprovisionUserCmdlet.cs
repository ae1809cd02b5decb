/*
 * Deprovisions one user per pipeline record and can save a report of the result. ProcessRecord
 * resolves the identity to a user DN, rejects other object classes and skips the action for users
 * who are already deprovisioned. Otherwise it runs a deprovision action and writes the reloaded
 * result to output. Each path that reaches the end passes a user object to WriteDeprovisionReport.
 * That method writes raw report XML, or HTML made through an XSLT template from the service
 * configuration, to ReportFile.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Xml;
using System.Xml.Xsl;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
	/// <summary>
	/// This cmdlet performs deprovisioning of user accounts.
	/// </summary>
	[Cmdlet("Deprovision", UsagePatterns.CommandPrefix + UsagePatterns.Object.User, SupportsShouldProcess = true)]
  public class DeprovisionUserCmdlet : AdsiConnectionBasedCmdlet
  {
		/// <summary>
		/// Backing fields for ReportFile and Xml; a null reportFile means no report is written.
		/// </summary>
		private string reportFile;
		private bool xmlFormat;

		[ValidateNotNullOrEmpty]
		[Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
    public IdentityParameter Identity { get; set; }

		[ValidateNotNullOrEmpty]
		[Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
		[Alias("rf")]
		public string ReportFile
		{
			get { return reportFile; }
			set { reportFile = value; }
		}

		[Parameter(Mandatory = false)]
		public SwitchParameter Xml
		{
			get { return xmlFormat; }
			set { xmlFormat = value; }
		}

		[ValidateNotNullOrEmpty]
		[Alias("ctrl")]
		[Parameter]
		public Hashtable Control { get; set; }

    protected override void BeginProcessing()
    {
      GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
    }

    protected override void ProcessRecord()
    {
      var identityResolver = GetContainer().Resolve<IIdentityDNResolver>();
      var factory = GetContainer().Resolve<IObjectCacheBuilder>();
      var classFactory = GetContainer().Resolve<IClassFactory>();
      var sessionVariables = GetContainer().Resolve<ISessionVariables>();
      var actionFactory = GetContainer().Resolve<IActionFactory>();
      var outputObjectFactory = GetContainer().Resolve<IObjectFactory>();

			var controls = GetControls(Control);
		  
			// The "user" argument limits resolution to user objects. A null result becomes a
			// non-terminating error, so later pipeline records are still processed.
			var userDN = identityResolver.GetDN(Identity.Identity, "user");

			if (userDN == null)
			{
				var exception = new Exception(String.Format(StringTable.E_CANT_RESOLVE_OBJECT, Identity.Value));
				var errorRecord = new ErrorRecord(exception, String.Empty, ErrorCategory.ObjectNotFound, Identity.Value);
				WriteError(errorRecord);
				return;
			}

			var cache = factory.FromDN(userDN);
			var user = classFactory.GetUser(cache);
			{
				if (!user.StrictCheckObjectClass("user"))
				{
					var errorMessageText = string.Format( "The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.",user.ObjectClass, "user");
					var exception = new Exception(errorMessageText);
					var errorRecord = new ErrorRecord(exception, String.Empty, ErrorCategory.InvalidType, userDN);
					WriteError(errorRecord);
					return;
				}
			}

			IUserClass resultingUser;

			// An already deprovisioned user is not processed again and ShouldProcess is not asked,
			// but the user's existing report is still written below.
			if (user.DeprovisionStatus == UserDeprovisionStatus.DeprovisionSucceeded)
			{
				WriteWarning("The user is already in the Deprovisioned state.\n");
				resultingUser = user;
			}
			else 
			{
				// Declining under -WhatIf or -Confirm returns before any action and also skips the
				// report.
				if (!ShouldProcess(user.DN, "Deprovision-MELLEZOUser"))
				{
					return;
				}
				try
				{
				var deprovisionAction = actionFactory.NewDeprovisionAction(userDN);
				var actionResult = deprovisionAction.Execute(controls);

				sessionVariables.LastOperationID = actionResult.OperationID;
				sessionVariables.LastOperationStatus = actionResult.OperationStatus;

				// While approval is pending, the report is built from the user as it was read
				// before the action.
				if (actionResult.OperationStatus == SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                    var text = string.Format(StringTable.WarningOperationWasSubmittedForApproval, userDN, actionResult.OperationID);
                    WriteWarning(text);
                    resultingUser = user;
				}
				else
				{
					// The operation ID and status go into the reload of the result DN, next to the
					// object's own attributes.
					var outputParameters = new Dictionary<string, object>
					                       	{
					                       		{"psvaOperationID", actionResult.OperationID},
					                       		{"psvaOperationStatus", actionResult.OperationStatus}
					                       	};
					var returnedCache = factory.FromDN(actionResult.ResultDN, outputParameters);

          WriteObject(outputObjectFactory.Create(returnedCache));

					// The reloaded user supplies the final status and the report. A
					// DeprovisionFailed status only produces a warning, and the report is still
					// written.
					resultingUser = classFactory.GetUser(returnedCache);

					if (resultingUser.DeprovisionStatus == UserDeprovisionStatus.DeprovisionFailed)
					{
						WriteWarning(string.Format("The deprovision operation on user object [{0}] completed with errors.\n",user.DN));
					}
					}
				}
				catch (Exception)
				{
					// Every exception raised while creating, running or reloading the action
					// becomes this PermissionDenied error, and the report is skipped.
					var exception = new Exception(string.Format("The deprovision operation failed on user object [{0}]. Details: Access is denied", user.DN));
					var errorRecord = new ErrorRecord(exception, String.Empty, ErrorCategory.PermissionDenied, user.DN);
					WriteError(errorRecord);
					return;
				}
			}
			WriteDeprovisionReport( resultingUser );
    }

		/// <summary>
		/// Xml selects the raw DeprovisionReportXml. Otherwise the XML becomes HTML headed with the
		/// Name part of the user's DN.
		/// </summary>
		private void WriteDeprovisionReport( IUserClass user )
		{
			if( reportFile == null )
			{
				return;
			}

			string userName = new DistinguishedName(user.DN).Name;
			string report = xmlFormat ? user.DeprovisionReportXml : GetDeprovisionReportHtml(userName, user.DeprovisionReportXml);
			try
			{
				// The PowerShell path becomes a provider path without the file having to exist;
				// FileMode.Create overwrites any existing file.
				using (FileStream stream = new FileStream(GetUnresolvedProviderPathFromPSPath(reportFile), FileMode.Create))
				{
					// The writer is flushed explicitly because only the stream is disposed, and
					// disposing the stream does not empty the writer's buffer.
					StreamWriter writer = new StreamWriter(stream);
					writer.Write(report);
					writer.Flush();
				}
			}
			catch (Exception)
			{
				// A report failure only produces a warning; output already written for the user is
				// unaffected.
				WriteWarning("The cmdlet failed to create a report on the deprovisioning results. The report file cannot be accessed on the path specified.\\n");
			}
		}

		private string GetDeprovisionReportHtml(string userName, string reportXml)
		{
			var configuration = GetContainer().Resolve<IServiceConfiguration>();
			var edsConfiguration = configuration.RequestStorageConfiguration;
			var template = edsConfiguration.DeprovisionReportXslt;
			string html = MakeXsltTransformation(reportXml, template, userName);
			return html;
		}

		/// <summary>
		/// XsltSettings(true, true) enables the document() function and embedded script in the
		/// template. The stylesheet receives SaveMode = 1 and a Header text as parameters, and the
		/// whole output is returned as one string.
		/// </summary>
		private static string MakeXsltTransformation(string source, string template, string userName)
		{
			using (StringReader stringReader = new StringReader(template))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				var transform = new XslCompiledTransform();
				transform.Load(xmlReader, new XsltSettings(true, true), null);
				var sourceReader = new StringReader(source);
				var resultWriter = new StringWriter();
				XsltArgumentList argumentList = new XsltArgumentList();
				argumentList.AddParam("SaveMode", String.Empty, 1);
				argumentList.AddParam("Header", String.Empty, String.Format("Deprovisioning results for {0}", userName));
				transform.Transform(XmlReader.Create(sourceReader), argumentList, resultWriter);
				return resultWriter.ToString();
			}
		}
	}
}
