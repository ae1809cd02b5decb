/*
 * Base class for cmdlets that work against the directory: it collects connection parameters,
 * decides which connection a command uses, and builds the Unity container around that connection's
 * directory. Connection parameters are gathered lazily into a nested ConnectionProperties object.
 * If any were given, a new connection is made; otherwise an explicit Connection argument is
 * reused, then the session-wide connection stored in the MELLEZOConnection variable, and failing
 * both a default connection is made. A newly made connection becomes the session-wide one only
 * when none is stored yet.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;
using System.Security;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using IEnvironment = SybeTix.ArsPowerShellSnapIn.BusinessLogic.IEnvironment;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public abstract class ConnectionAwareCmdlet : ParameterizedCmdlet
    {
        #region Connection parameters

        /// <summary>
        /// The object is created on first access, so setting any connection parameter brings it
        /// into being; ConnectionParametersSet relies on that.
        /// </summary>
        protected ConnectionProperties ConnectionParameters
        {
            get { return _connectionProperties ?? (_connectionProperties = new ConnectionProperties()); }
        }

        protected bool ConnectionParametersSet
        {
            // Any access through ConnectionParameters, including the Credential getter, makes this
            // true.
            get { return _connectionProperties != null; }
        }

        protected class ConnectionProperties
        {
            public string Service { get; set; }
            public string User { get; set; }
            public SecureString Password { get; set; }
            public bool UseProxy { get; set; }
            public bool UseGC { get; set; }
            public PSCredential Credential { get; set; }

            public void Validate()
            {
                // Both switches pick a connector type, so they are rejected together instead of
                // letting one of them silently win.
                if (UseProxy && UseGC)
                    throw new Exception("Invalid connection parameters: Proxy and UseGlobalCatalog can't be used together.");
            }

            public ConnectionParameters GetLegacyConnectionParameters()
            {
                // Only the explicit account is used here, with the password from GetPassword (empty
                // if none). With no account an empty NetworkCredential stands for the current user.
                PSCredential cred = (User != null) ? new PSCredential(User, GetPassword() ?? new SecureString()) : null;
                System.Net.NetworkCredential netCred = (cred != null) ? cred.GetNetworkCredential() : new System.Net.NetworkCredential();
                return new ConnectionParameters(Service, UseProxy, netCred, UseGC);
            }

            public string GetUser()
            {
                // The explicit account wins over the Credential object; null means no account was
                // given at all.
                if (User != null)
                {
                    return User;
                }
                if (Credential != null)
                {
                    return Credential.UserName;
                }
                return null;
            }

            public SecureString GetPassword()
            {
                // This follows the same precedence as GetUser: an explicit ConnectionPassword
                // beats the password inside Credential.
                if (Password != null)
                {
                    return Password;
                }
                if (Credential != null)
                {
                    return Credential.Password;
                }
                return null;
            }

        }

        [Parameter, Alias("px")]
        public SwitchParameter Proxy
        {
            set { ConnectionParameters.UseProxy = value; }
        }

        [Parameter, Alias("GC")]
        public SwitchParameter UseGlobalCatalog
        {
            set { ConnectionParameters.UseGC = value; }
        }

        [Parameter, ValidateNotNullOrEmpty, Alias("dc", "svc")]
        public string Service
        {
            set { ConnectionParameters.Service = value; }
        }

        [Parameter, ValidateNotNullOrEmpty, Alias("User", "ca")]
        public string ConnectionAccount
        {
            set { ConnectionParameters.User = value; }
        }

        [Parameter, ValidateNotNullOrEmpty, Alias("Pwd", "cp")]
        public SecureString ConnectionPassword
        {
            set { ConnectionParameters.Password = value; }
        }

        [Parameter, Credential, ValidateNotNullOrEmpty, Alias("Cred")]
        public PSCredential Credential
        {
            get { return ConnectionParameters.Credential; }
            set { ConnectionParameters.Credential = value; }
        }

        [Parameter, ValidateNotNullOrEmpty]
        public ArsConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }
        #endregion

        protected ArsConnection ActiveConnection
        {
            get
            {
                if (SessionState != null)
                {
                    var cookie = SessionState.PSVariable.GetValue("MELLEZOConnection", null);
                    // The variable may hold the connection wrapped in a PSObject, so the base
                    // object is unwrapped; a value of any other type gives null.
                    if (cookie is PSObject)
                    {
                        return (cookie as PSObject).BaseObject as ArsConnection;
                    }
                    return cookie as ArsConnection;
                }
                return null;
            }
            set
            {
                // The previous connection's RootDSE is disposed before the variable is
                // overwritten, so replacing the session connection releases it.
                var oldConn = ActiveConnection;
                if (oldConn != null)
                {
                    var rootDse = oldConn.RootDSE;
                    if (rootDse != null)
                    {
                        rootDse.Dispose();
                    }
                }
                SessionState.PSVariable.Set("MELLEZOConnection", value);
            }
        }

        protected ArsConnection GetConnection()
        {
            ConnectionProperties connectionParams;
            // Any connection parameter forces a fresh connection, even when Connection was also
            // passed; EstablishConnection then warns that Connection is ignored.
            if (_connectionProperties != null)
            {
                connectionParams = _connectionProperties;
            }
            else
            {
                if (_connection != null)
                {
                    return _connection;
                }
                if (ActiveConnection != null)
                {
                    return ActiveConnection;
                }
                // When nothing was given and nothing is stored, the code connects with default,
                // empty properties.
                connectionParams = new ConnectionProperties();
            }
            return EstablishConnection(connectionParams);
        }

        protected ArsConnection EstablishConnection(ConnectionProperties connectionProperties)
        {
            if (_connection != null)
            {
                WriteWarning(StringTable.WarningConnectionIgnored);
            }
            // When both an account and a Credential are given, GetUser prefers the explicit
            // account, so the caller is warned.
            if (connectionProperties.Credential != null && connectionProperties.User != null)
            {
                WriteWarning(StringTable.WarningCredentialIgnored);
            }
            connectionProperties.Validate();
            var connectorType = ConnectorType.Default;
            if (connectionProperties.UseProxy)
            {
                connectorType = ConnectorType.Proxy;
            }
            if (connectionProperties.UseGC)
            {
                // UseGC is checked last, but Validate has already rejected the case where both
                // switches are set.
                connectorType = ConnectorType.GlobalCatalog;
            }
            var connector = ConnectorFactory.Create(
                    connectionProperties.Service,
                    connectionProperties.GetUser(),
                    connectionProperties.GetPassword(),
                    connectorType);
            // The environment is stored here, so a later GetEnvironment call returns this same
            // environment instead of building one over the directory.
            _environment = new PowershellEnvironment(connector, new HostServicesImpl(CommandRuntime));
            var connection = ArsConnection.Create(_environment, connectionProperties.GetLegacyConnectionParameters());
            // Only the first connection made in a session becomes the shared one; later
            // connections are only returned to the caller.
            if (ActiveConnection == null)
            {
                ActiveConnection = connection;
            }
            connector.SetCookie(connection);
            return connection;
        }

        protected IEnvironment GetEnvironment()
        {
            // GetDirectory runs first because it may call EstablishConnection, which fills
            // _environment; only when a reused connection is returned is a new environment wrapped
            // around its directory.
            var dir = GetDirectory();
            return _environment ?? (_environment = new PowershellEnvironment(dir, new HostServicesImpl(CommandRuntime)));
        }

        protected IDirectory GetDirectory()
        {
            return GetConnection().Directory;
        }

        IUnityContainer container;

        protected IUnityContainer GetContainer()
        {
            var directory = GetDirectory();
            // The directory and this cmdlet are passed to the configuration, so resolved services
            // work against the chosen connection.
            return container ?? (container = RootConfiguration.GetDirectoryConfig(directory, CommandRuntime, this, SessionState, MyInvocation));
        }

        private ConnectionProperties _connectionProperties;
        private ArsConnection _connection;
        private IEnvironment _environment;
    }
}
