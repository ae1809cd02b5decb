/*
 * Presents a directory user as typed properties, each read or written through the inherited
 * GetAttributeValue and SetAttributeValue. Most properties map to one attribute. Large-integer
 * time attributes are converted to nullable DateTime and wrapped with a display text.
 * userAccountControl flags are changed by a read-modify-write, so only the targeted bit moves.
 * Terminal Services properties get their attribute names from the connection's
 * TerminalServicesProperties table. They store booleans and milliseconds on ARS connections, and
 * integers and minutes on other connections. The deprovisioning members work only on ARS
 * connections.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Management.Automation;
using System.Xml;
using System.Xml.Xsl;

namespace SybeTix.ArsPowerShellSnapIn.Data
{

	using global::Interop.ActiveDs;

	using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
	using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

	public class LegacyUserObject : UserAdsiConnection
	{
		public LegacyUserObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject,
			ISearchResult searchResult) : base(environment, connection, directoryObject, searchResult)
		{
		}

		#region Local TS settings helpers
		/// <summary>
		/// The Terminal Services attribute name is looked up by a fixed key on every access instead
		/// of being hard-coded, because the name can differ per connection.
		/// </summary>
		private string TsProfilePathAttribute { get { return (string)Connection.TerminalServicesProperties["TsProfilePath"]; } }
		private string TsHomeDirectoryAttribute { get { return (string)Connection.TerminalServicesProperties["TsHomeDirectory"]; } }
		private string TsHomeDriveAttribute { get { return (string)Connection.TerminalServicesProperties["TsHomeDrive"]; } }
		private string TsAllowLogonAttribute { get { return (string)Connection.TerminalServicesProperties["TsAllowLogon"]; } }
		private string TsEnableRemoteControlAttribute { get { return (string)Connection.TerminalServicesProperties["TsEnableRemoteControl"]; } }
		private string TsMaxDisconnectionTimeAttribute { get { return (string)Connection.TerminalServicesProperties["TsMaxDisconnectionTime"]; } }
		private string TsMaxConnectionTimeAttribute { get { return (string)Connection.TerminalServicesProperties["TsMaxConnectionTime"]; } }
		private string TsMaxIdleTimeAttribute { get { return (string)Connection.TerminalServicesProperties["TsMaxIdleTime"]; } }
		private string TsReconnectionActionAttribute { get { return (string)Connection.TerminalServicesProperties["TsReconnectionAction"]; } }
		private string TsBrokenConnectionActionAttribute { get { return (string)Connection.TerminalServicesProperties["TsBrokenConnectionAction"]; } }
		private string TsConnectClientDrivesAtLogonAttribute { get { return (string)Connection.TerminalServicesProperties["TsConnectClientDrivesAtLogon"]; } }
		private string TsConnectClientPrintersAtLogonAttribute { get { return (string)Connection.TerminalServicesProperties["TsConnectClientPrintersAtLogon"]; } }
		private string TsDefaultToMainPrinterAttribute { get { return (string)Connection.TerminalServicesProperties["TsDefaultToMainPrinter"]; } }
		private string TsWorkDirectoryAttribute { get { return (string)Connection.TerminalServicesProperties["TsWorkDirectory"]; } }
		private string TsInitialProgramAttribute { get { return (string)Connection.TerminalServicesProperties["TsInitialProgram"]; } }
		#endregion

		#region Local helper functions

		/// <summary>
		/// The result is unboxed straight to int, so the attribute value must be a boxed int; if
		/// GetAttributeValue returns null, the cast throws.
		/// </summary>
		private int _GetUserAccountControl()
		{
			int control = (int)GetAttributeValue("userAccountControl");
			return control;
		}

		private void _SetUserAccountControl(int control)
		{
			SetAttributeValue("userAccountControl", control);
		}

		/// <summary>
		/// True when any bit of the flag mask is set in userAccountControl.
		/// </summary>
		private bool _GetUserAccountControlFlag(ADS_USER_FLAG flag)
		{
			int control = _GetUserAccountControl();
			int mask = (int)flag;
			return ((control & mask) != 0);
		}

		/// <summary>
		/// Reads the current value first so that only the given bits change. Example: control 512
		/// with flag 2 set to true gives 514; clearing flag 2 from 514 gives 512 again.
		/// </summary>
		private void _SetUserAccountControlFlag(ADS_USER_FLAG flag, bool value)
		{
			int control = _GetUserAccountControl();
			if (value)
				control = control | (int)flag;
			else
				control = control & ~(int)flag;
			_SetUserAccountControl(control);
		}
		#endregion

		#region Public properties
		public string City
		{
			get { return (string)GetAttributeValue("l"); }
			set { SetAttributeValue("l", value); }
		}

		public string Company
		{
			get { return (string)GetAttributeValue("company"); }
			set { SetAttributeValue("company", value); }
		}

		public string Department
		{
			get { return (string)GetAttributeValue("department"); }
			set { SetAttributeValue("department", value); }
		}

		public string Email
		{
			get { return (string)GetAttributeValue("mail"); }
			set { SetAttributeValue("mail", value); }
		}

		public string Fax
		{
			get { return (string)GetAttributeValue("facsimileTelephoneNumber"); }
			set { SetAttributeValue("facsimileTelephoneNumber", value); }
		}

		public string FirstName
		{
			get { return (string)GetAttributeValue("givenName"); }
			set { SetAttributeValue("givenName", value); }
		}

		public string HomePhone
		{
			get { return (string)GetAttributeValue("homePhone"); }
			set { SetAttributeValue("homePhone", value); }
		}

		public string Initials
		{
			get { return (string)GetAttributeValue("initials"); }
			set { SetAttributeValue("initials", value); }
		}

		public string LastName
		{
			get { return (string)GetAttributeValue("sn"); }
			set { SetAttributeValue("sn", value); }
		}

		/// <summary>
		/// The getter reads userPrincipalName for ADAM objects and sAMAccountName otherwise; the
		/// setter writes sAMAccountName in both cases.
		/// </summary>
		public string LogonName
		{
			get { return IsAdamObject ? (string)GetAttributeValue("userPrincipalName") : (string)GetAttributeValue("sAMAccountName"); }
			set { SetAttributeValue("sAMAccountName", value); }
		}

		/// <summary>
		/// Read-only; manager holds a reference to another object and has no setter here.
		/// </summary>
		public string Manager { get { return (string)GetAttributeValue("manager"); } }

		public string MobilePhone
		{
			get { return (string)GetAttributeValue("mobile"); }
			set { SetAttributeValue("mobile", value); }
		}

		public string Office
		{
			get { return (string)GetAttributeValue("physicalDeliveryOfficeName"); }
			set { SetAttributeValue("physicalDeliveryOfficeName", value); }
		}

		public string Pager
		{
			get { return (string)GetAttributeValue("pager"); }
			set { SetAttributeValue("pager", value); }
		}

		public string PhoneNumber
		{
			get { return (string)GetAttributeValue("telephoneNumber"); }
			set { SetAttributeValue("telephoneNumber", value); }
		}

		public string PostalCode
		{
			get { return (string)GetAttributeValue("postalCode"); }
			set { SetAttributeValue("postalCode", value); }
		}

		public string PostOfficeBox
		{
			get { return (string)GetAttributeValue("postOfficeBox"); }
			set { SetAttributeValue("postOfficeBox", value); }
		}

		public string StateOrProvince
		{
			get { return (string)GetAttributeValue("st"); }
			set { SetAttributeValue("st", value); }
		}

		public string StreetAddress
		{
			get { return (string)GetAttributeValue("streetAddress"); }
			set { SetAttributeValue("streetAddress", value); }
		}

		public string Title
		{
			get { return (string)GetAttributeValue("title"); }
			set { SetAttributeValue("title", value); }
		}

		public string WebPage
		{
			get { return (string)GetAttributeValue("wWWHomePage"); }
			set { SetAttributeValue("wWWHomePage", value); }
		}

		public string HomeDirectory
		{
			get { return (string)GetAttributeValue("homeDirectory"); }
			set { SetAttributeValue("homeDirectory", value); }
		}

		public string HomeDrive
		{
			get { return (string)GetAttributeValue("homeDrive"); }
			set { SetAttributeValue("homeDrive", value); }
		}

		public string ProfilePath
		{
			get { return (string)GetAttributeValue("profilePath"); }
			set { SetAttributeValue("profilePath", value); }
		}

		public string LogonScript
		{
			get { return (string)GetAttributeValue("scriptPath"); }
			set { SetAttributeValue("scriptPath", value); }
		}

		public string UserPrincipalName
		{
			get { return (string)GetAttributeValue("userPrincipalName"); }
			set { SetAttributeValue("userPrincipalName", value); }
		}

		/// <summary>
		/// The getter subtracts one day and the setter adds one day, so callers work with the last
		/// valid day while the stored value marks the day after. Setting day D stores D+1, and
		/// reading it back gives D with the text "End of D".
		/// </summary>
		public DisplayNameWrapper<DateTime?> AccountExpires
		{
			get
			{
				object attValue = GetAttributeValue("accountExpires");
				DateTime? expTime = LargeIntegerUtility.GetDateTimeFromLargeInteger(attValue);

				// A null conversion, meaning no expiry value, skips the day shift and is shown as
				// "Never".
				if (expTime != null)
					expTime = ((DateTime)expTime).AddDays(-1);
				var expWrap = (DisplayNameWrapper<DateTime?>)expTime;

				if (expTime == null)
					expWrap.DisplayName = "Never";
				else
					expWrap.DisplayName = "End of " + expTime.Value.ToLongDateString();

				return expWrap;
			}

			set
			{
				DateTime? expTime = (DateTime?)value;
				if (expTime != null)
					expTime = expTime.Value.AddDays(1);
				IADsLargeInteger liExpTime = LargeIntegerUtility.GetIADsLargeIntegerFromDateTime(expTime);
				SetAttributeValue("accountExpires", liExpTime);
			}
		}

		/// <summary>
		/// Read-only. When no set time converts, the display text depends on
		/// UserMustChangePassword, which reads pwdLastSet again on its own.
		/// </summary>
		public DisplayNameWrapper<DateTime?> PasswordLastSet
		{
			get
			{
				object attValue = GetAttributeValue("pwdLastSet");
				DateTime? pwdSetTime = LargeIntegerUtility.GetDateTimeFromLargeInteger(attValue);
				var pwdSetWrap = (DisplayNameWrapper<DateTime?>)pwdSetTime;
				if (pwdSetTime != null)
					pwdSetWrap.DisplayName = pwdSetTime.Value.ToLongDateString();
				else
					pwdSetWrap.DisplayName = UserMustChangePassword ? "User must change password at next logon" : "Password not set";

				return pwdSetWrap;
			}
		}

		/// <summary>
		/// Measured from DateTime.Today (local midnight), and only whole days are shown. A password
		/// set 10 days and 6 hours before midnight reads "10 days".
		/// </summary>
		public DisplayNameWrapper<TimeSpan?> PasswordAge
		{
			get
			{
				var today = DateTime.Today;
				var pwdSetTime = (DateTime?)PasswordLastSet;

				TimeSpan? pwdAge = pwdSetTime == null ? null : (TimeSpan?)(today - (DateTime)pwdSetTime);
				var pwdAgeWrap = (DisplayNameWrapper<TimeSpan?>)pwdAge;
				pwdAgeWrap.DisplayName = pwdAge == null ? "Password not set" : pwdAge.Value.Days.ToString() + " days";

				return pwdAgeWrap;
			}
		}

		/// <summary>
		/// Expiry is the set time plus the domain's maximum password age. MaximumPasswordAge is
		/// dereferenced only when a set time exists.
		/// </summary>
		public DisplayNameWrapper<DateTime?> PasswordExpires
		{
			get
			{
				var pwdSetTime = (DateTime?)PasswordLastSet;
				DateTime? pwdExpTime = pwdSetTime;
				if (pwdSetTime.HasValue)
					pwdExpTime = pwdSetTime.Value.Add(Domain.MaximumPasswordAge.Value.Value);

				var pwdExpWrap = (DisplayNameWrapper<DateTime?>)pwdExpTime;
				// The flags take priority for the display text only. The wrapped value still holds
				// the computed date even when the text says "No expiry".
				if (PasswordNeverExpires)
					pwdExpWrap.DisplayName = "No expiry";
				else if (UserMustChangePassword)
					pwdExpWrap.DisplayName = "No expiry (must change)";
				else
					pwdExpWrap.DisplayName = pwdExpTime.HasValue ? pwdExpTime.Value.ToLongDateString() : "Password not set";

				return pwdExpWrap;
			}
		}

		/// <summary>
		/// lastLogonTimestamp and lastLogon are separate attributes; a missing value shows "Never"
		/// here and "No value set" in LastLogon.
		/// </summary>
		public DisplayNameWrapper<DateTime?> LastLogonTimestamp
		{
			get
			{
				object attValue = GetAttributeValue("lastLogonTimestamp");
				DateTime? lastLogonTime = LargeIntegerUtility.GetDateTimeFromLargeInteger(attValue);
				var lastLogonTimeWrap = (DisplayNameWrapper<DateTime?>)lastLogonTime;
				lastLogonTimeWrap.DisplayName = lastLogonTime == null ? "Never" : lastLogonTime.Value.ToLongDateString();
				return lastLogonTimeWrap;
			}
		}

		public DisplayNameWrapper<DateTime?> LastLogon
		{
			get
			{
				object attValue = GetAttributeValue("lastLogon");
				DateTime? lastLogonTime = LargeIntegerUtility.GetDateTimeFromLargeInteger(attValue);
				var lastLogonTimeWrap = (DisplayNameWrapper<DateTime?>)lastLogonTime;
				lastLogonTimeWrap.DisplayName = lastLogonTime == null ? "No value set" : lastLogonTime.Value.ToLongDateString();
				return lastLogonTimeWrap;
			}
		}

		public DisplayNameWrapper<DateTime?> LastLogoff
		{
			get
			{
				object attValue = GetAttributeValue("lastLogoff");
				DateTime? lastLogoffTime = LargeIntegerUtility.GetDateTimeFromLargeInteger(attValue);
				var lastLogoffTimeWrap = (DisplayNameWrapper<DateTime?>)lastLogoffTime;
				lastLogoffTimeWrap.DisplayName = lastLogoffTime == null ? "No value set" : lastLogoffTime.Value.ToLongDateString();
				return lastLogoffTimeWrap;
			}
		}

		/// <summary>
		/// ADAM objects keep the disabled state in msDS-UserAccountDisabled as a boolean; other
		/// objects keep it in the userAccountControl bit.
		/// </summary>
		public bool AccountIsDisabled
		{
			get
			{
				if (!IsAdamObject)
					return _GetUserAccountControlFlag(ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE);
				else
					return (bool)GetAttributeValue("msDS-UserAccountDisabled");
			}
			set
			{
				if (!IsAdamObject)
					_SetUserAccountControlFlag(ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE, value);
				else
					SetAttributeValue("msDS-UserAccountDisabled", value);
			}
		}

		/// <summary>
		/// The getter reads the lockout bit of userAccountControl. The setter acts only on false,
		/// writing 0 to lockoutTime; assigning true does nothing.
		/// </summary>
		public bool AccountIsLockedOut
		{
			get
			{
				bool locked = _GetUserAccountControlFlag(ADS_USER_FLAG.ADS_UF_LOCKOUT);
				return locked;
			}
			set
			{
				if (!value)
				{
					SetAttributeValue("lockoutTime", 0);
				}
			}
		}

		public bool PasswordNeverExpires
		{
			get { return _GetUserAccountControlFlag(ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD); }
			set { _SetUserAccountControlFlag(ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD, value); }
		}

		/// <summary>
		/// True only when pwdLastSet is exactly 0. The cast requires the stored value to be an
		/// IADsLargeInteger.
		/// </summary>
		public bool UserMustChangePassword
		{
			get
			{
				object attValue = GetAttributeValue("pwdLastSet");
				long iValue = LargeIntegerUtility.GetInt64FromIADsLargeInteger((IADsLargeInteger)attValue);
				bool pwdMustChange = iValue == 0;
				return pwdMustChange;
			}
			set
			{
				// With true the value written is 0; with false it is -1.
				const int mustChangeValue = 0;
				const int normalValue = -1;
				int pwdLastSetValue = value ? mustChangeValue : normalValue;

				// NOTE: Setting pwdLastSet to 0 results in "User must change password at next logon" state,
				// while setting it to -1 results in normal state.
				IADsLargeInteger liPwdLastSet = LargeIntegerUtility.GetIADsLargeIntegerFromInt64(pwdLastSetValue);
				SetAttributeValue("pwdLastSet", liPwdLastSet);
			}
		}
		#endregion

		#region TS-specific attributes
		public string TsProfilePath
		{
			get { return (string)GetAttributeValue(TsProfilePathAttribute); }
			set { SetAttributeValue(TsProfilePathAttribute, value); }
		}

		public string TsHomeDirectory
		{
			get { return (string)GetAttributeValue(TsHomeDirectoryAttribute); }
			set { SetAttributeValue(TsHomeDirectoryAttribute, value); }
		}

		public string TsHomeDrive
		{
			get { return (string)GetAttributeValue(TsHomeDriveAttribute); }
			set { SetAttributeValue(TsHomeDriveAttribute, value); }
		}

		/// <summary>
		/// On ARS connections the attribute holds the opposite flag (logon disallowed), so the value
		/// is negated on read and write. On non-ARS connections the value is stored as 1 or 0, and
		/// anything other than 1 reads as false.
		/// </summary>
		public bool TsAllowLogon
		{
			get
			{
				object propertyValue = GetAttributeValue(TsAllowLogonAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return !(bool)propertyValue;
				else
					return (int)propertyValue == 1;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = !value;
				else
					propertyValue = value ? 1 : 0;
				SetAttributeValue(TsAllowLogonAttribute, propertyValue);
			}
		}

		/// <summary>
		/// The stored integer is passed through unchanged on both connection types, unlike the time
		/// and flag properties below.
		/// </summary>
		public int TsRemoteControl
		{
			get { return (int)GetAttributeValue(TsEnableRemoteControlAttribute); }
			set { SetAttributeValue(TsEnableRemoteControlAttribute, value); }
		}

		/// <summary>
		/// Stored as milliseconds on ARS connections and as minutes otherwise. The setter
		/// truncates: 90 seconds on a non-ARS connection gives 1.5 total minutes, which is stored
		/// as 1.
		/// </summary>
		public TimeSpan TsMaxDisconnectionTime
		{
			get
			{
				int iValue = (int)GetAttributeValue(TsMaxDisconnectionTimeAttribute);
				return Connection.Type == ArsConnectionType.ARS ? TimeSpan.FromMilliseconds(iValue) : TimeSpan.FromMinutes(iValue);
			}
			set
			{
				int iValue;
				if (Connection.Type == ArsConnectionType.ARS)
					iValue = (int)value.TotalMilliseconds;
				else
					iValue = (int)value.TotalMinutes;
				SetAttributeValue(TsMaxDisconnectionTimeAttribute, iValue);
			}
		}

		/// <summary>
		/// Uses the same ARS-milliseconds versus other-minutes conversion and truncation as
		/// TsMaxDisconnectionTime.
		/// </summary>
		public TimeSpan TsMaxConnectionTime
		{
			get
			{
				int iValue = (int)GetAttributeValue(TsMaxConnectionTimeAttribute);
				return Connection.Type == ArsConnectionType.ARS ? TimeSpan.FromMilliseconds(iValue) : TimeSpan.FromMinutes(iValue);
			}
			set
			{
				int iValue;
				if (Connection.Type == ArsConnectionType.ARS)
					iValue = (int)value.TotalMilliseconds;
				else
					iValue = (int)value.TotalMinutes;
				SetAttributeValue(TsMaxConnectionTimeAttribute, iValue);
			}
		}

		/// <summary>
		/// Uses the same ARS-milliseconds versus other-minutes conversion and truncation as
		/// TsMaxDisconnectionTime.
		/// </summary>
		public TimeSpan TsMaxIdleTime
		{
			get
			{
				int iValue = (int)GetAttributeValue(TsMaxIdleTimeAttribute);
				return Connection.Type == ArsConnectionType.ARS ? TimeSpan.FromMilliseconds(iValue) : TimeSpan.FromMinutes(iValue);
			}
			set
			{
				int iValue;
				if (Connection.Type == ArsConnectionType.ARS)
					iValue = (int)value.TotalMilliseconds;
				else
					iValue = (int)value.TotalMinutes;
				SetAttributeValue(TsMaxIdleTimeAttribute, iValue);
			}
		}

		/// <summary>
		/// On ARS connections the attribute is a boolean, read back as 0 or 1. The setter maps only
		/// 1 to true, so any other integer, such as 2, is written as false. Other connections pass
		/// the integer through.
		/// </summary>
		public int TsReconnectionAction
		{
			get
			{
				object propertyValue = GetAttributeValue(TsReconnectionActionAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return (bool)propertyValue == false ? 0 : 1;
				return (int)propertyValue;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = value == 1 ? true : false;
				else
					propertyValue = value;
				SetAttributeValue(TsReconnectionActionAttribute, propertyValue);
			}
		}

		/// <summary>
		/// Uses the same boolean-to-0/1 mapping as TsReconnectionAction; on ARS connections only 1
		/// becomes true.
		/// </summary>
		public int TsBrokenConnectionAction
		{
			get	
			{
				object propertyValue = GetAttributeValue(TsBrokenConnectionActionAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return (bool)propertyValue == false ? 0 : 1;
				return (int)propertyValue;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = value == 1 ? true : false;
				else
					propertyValue = value;
				SetAttributeValue(TsBrokenConnectionActionAttribute, propertyValue);
			}
		}

		/// <summary>
		/// ARS connections store a boolean directly. Other connections store 1 or 0, and any value
		/// other than 1 reads as false.
		/// </summary>
		public bool TsConnectClientDrives
		{
			get
			{
				object propertyValue = GetAttributeValue(TsConnectClientDrivesAtLogonAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return (bool)propertyValue;
				return (int)propertyValue == 1;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = value;
				else
					propertyValue = value ? 1 : 0;
				SetAttributeValue(TsConnectClientDrivesAtLogonAttribute, propertyValue);
			}
		}

		/// <summary>
		/// Uses the same ARS-boolean versus other-1/0 storage as TsConnectClientDrives, on the
		/// printers attribute.
		/// </summary>
		public bool TsConnectPrinterDrives
		{
			get
			{
				object propertyValue = GetAttributeValue(TsConnectClientPrintersAtLogonAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return (bool)propertyValue;
				return (int)propertyValue == 1;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = value;
				else
					propertyValue = value ? 1 : 0;
				SetAttributeValue(TsConnectClientPrintersAtLogonAttribute, propertyValue);
			}
		}

		/// <summary>
		/// Uses the same ARS-boolean versus other-1/0 storage as TsConnectClientDrives.
		/// </summary>
		public bool TsDefaultToMainPrinter
		{
			get
			{
				object propertyValue = GetAttributeValue(TsDefaultToMainPrinterAttribute);
				if (Connection.Type == ArsConnectionType.ARS)
					return (bool)propertyValue;
				return (int)propertyValue == 1;
			}
			set
			{
				object propertyValue;
				if (Connection.Type == ArsConnectionType.ARS)
					propertyValue = value;
				else
					propertyValue = value ? 1 : 0;
				SetAttributeValue(TsDefaultToMainPrinterAttribute, propertyValue);
			}
		}

		public string TsWorkDirectory
		{
			get { return (string)GetAttributeValue(TsWorkDirectoryAttribute); }
			set { SetAttributeValue(TsWorkDirectoryAttribute, value); }
		}

		public string TsInitialProgram
		{
			get { return (string) GetAttributeValue(TsInitialProgramAttribute); }
			set { SetAttributeValue(TsInitialProgramAttribute, value); }
		}
		#endregion

		#region ARS deprovision support
		/// <summary>
		/// NotDeprovisioned is returned on non-ARS connections and when the attribute is null. A
		/// stored 1 means scheduled, and any other non-null value means completed.
		/// </summary>
		public ArsDeprovisonStatus ArsDeprovisionStatus
		{
			get
			{
				ArsDeprovisonStatus status = ArsDeprovisonStatus.NotDeprovisioned;
				if (Connection.Type == ArsConnectionType.ARS)
				{
					// Refreshes just this attribute before reading, so the status comes from the
					// server instead of values cached earlier.
					DirectoryEntry.RefreshCache(new string[] { "edsvaDeprovisionStatus" });
					object attValue = GetAttributeValue("edsvaDeprovisionStatus");
					if (attValue != null)
						status = (ArsDeprovisonStatus)((int)attValue == 1 ? ArsDeprovisonStatus.DeprovisionScheduled : ArsDeprovisonStatus.DeprovisionCompleted);
				}
				return status;
			}
		}

		/// <summary>
		/// Null on non-ARS connections. The attribute is refreshed first for the same reason as the
		/// status.
		/// </summary>
		public string ArsDeprovisionReportXml
		{
			get
			{
				string xml = null;
				if (Connection.Type == ArsConnectionType.ARS)
				{
					DirectoryEntry.RefreshCache(new string[] { "edsvaDeprovisionReportXML" });
					xml = (string)GetAttributeValue("edsvaDeprovisionReportXML");
				}
				return xml;
			}
		}

		/// <summary>
		/// Produces HTML only when the connection is ARS, report XML exists and the connection
		/// supplies a transform; otherwise it returns null. The connection is cast to
		/// ArsServerConnection on the ARS branch.
		/// </summary>
		public string ArsDeprovisionReportHtml
		{
			get
			{
				string html = null;
				if (Connection.Type == ArsConnectionType.ARS)
				{
					string xml = ArsDeprovisionReportXml;
					if (xml != null)
					{
						XslCompiledTransform transform = ((ArsServerConnection)Connection).DeprovisionReportTransform;
						if (transform != null)
						{
							StringReader sr = new StringReader(xml);
							StringWriter sw = new StringWriter();
							XsltArgumentList arguments = new XsltArgumentList();
							// Passes SaveMode as 1 and a header built from the object's Name to
							// the stylesheet as parameters with an empty namespace.
							arguments.AddParam("SaveMode", "", 1);
							arguments.AddParam("Header", "", string.Format("Deprovisioning results for {0}", Name));
							transform.Transform(XmlReader.Create(sr), arguments, sw);
							html = sw.ToString();
						}
					}
				}
				return html;
			}
		}

		/// <summary>
		/// Throws on non-ARS connections. The deprovision type is set through InvokeSet and must be
		/// committed before the control value is read from the native object.
		/// </summary>
		public LegacyUserObject Deprovision()
		{
			if (Connection.Type != ArsConnectionType.ARS)
				throw new Exception("Deprovision supported in proxy mode only");

			DirectoryEntry.InvokeSet("edsvaDeprovisionType", new object[] { 1 });
			CommitChanges();

			global::Interop.ArsAdsi.IEDM replica = (global::Interop.ArsAdsi.IEDM)DirectoryEntry.NativeObject;
			// If the control value is non-empty, it is treated as a DN and looked up, and that
			// object is returned; otherwise the method returns this.
			string preferredDc = (string)replica.get_Control("11", true);
			LegacyUserObject result = this;
			if (!string.IsNullOrEmpty(preferredDc))
				result = (LegacyUserObject)Connection.LookupObject(IdentityParameter.FromDN(preferredDc));
			return result;
		}

		#endregion

		/// <summary>
		/// The connection performs the password change, given this object and the new password.
		/// </summary>
		public void SetPassword(string password)
		{
			Connection.SetUserPassword(this, password);
		}

		/// <summary>
		/// Default output properties for User objects
		/// </summary>
		public static string[] DefaultOutputAttributes
		{
			// Taken from the snap-in settings instead of a list defined in this class.
			get { return SnapinSettings.DefaultOutputPropertiesForUserObject; }
		}
	}
}
