using System;
using System.IO;
using System.Web;

namespace SybeTixServer.Workflow
{
	// Represents an HTTP worker request to be processed by the Administration Portal.
	public class ArsHttpWorkerRequest : HttpWorkerRequest
	{
		private Uri _uri;
		private Stream _output;

		// Initializes a new instance of the ArsHttpWorkerRequest class for the given URI and output stream.
		public ArsHttpWorkerRequest(Uri uri, Stream output)
		{
			if (!uri.IsAbsoluteUri)
			{
				uri = new Uri(new Uri("http://localhost", UriKind.Absolute), uri);
			}
			_uri = uri;
			_output = output;
		}

		/// <summary>
		/// Only flushes. The stream belongs to the caller and stays open until Close is called.
		/// </summary>
		public override void EndOfRequest()
		{
			_output.Flush();
		}

		public override void FlushResponse(bool finalFlush)
		{
			_output.Flush();
		}

		public override string GetHttpVerbName()
		{
			return "GET";
		}

		public override string GetHttpVersion()
		{
			return "HTTP/1.0";
		}

		public override string GetLocalAddress()
		{
			return _uri.Host;
		}

		public override int GetLocalPort()
		{
			int port = _uri.Port;
			// Uri.Port is -1 for a scheme with no default port, and 80 is used in that case.
			if (port < 0)
			{
				port = 80;
			}
			return port;
		}

		public override string GetQueryString()
		{
			return _uri.Query.StartsWith("?", StringComparison.Ordinal) ? _uri.Query.Substring(1) : _uri.Query;
		}

		public override string GetRawUrl()
		{
			return _uri.ToString();
		}

		/// <summary>
		/// The request is handled in-process, so the peer is a fixed loopback address with port 0.
		/// </summary>
		public override string GetRemoteAddress()
		{
			return "127.0.0.1";
		}

		public override int GetRemotePort()
		{
			return 0;
		}

		public override string GetUriPath()
		{
			return _uri.LocalPath;
		}

		/// <summary>
		/// Headers are dropped. Only body bytes sent from memory reach the output stream.
		/// </summary>
		public override void SendKnownResponseHeader(int index, string value)
		{
		}

		public override void SendResponseFromFile(IntPtr handle, long offset, long length)
		{
		}

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			_output.Write(data, 0, length);
		}


		/// <summary>
		/// The status is kept so the caller can check the result after the page has run.
		/// </summary>
		public override void SendStatus(int statusCode, string statusDescription)
		{
			_statusCode = statusCode;
			_statusDescription = statusDescription;
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
		}

		/// <summary>
		/// Gets the output stream that was specified when this object was created.
		/// </summary>
		public Stream OutputStream
		{
			get { return _output; }
		}

		private int _statusCode;

		/// <summary>
		/// Gets a value indicating what HTTP status code was sent to the client.
		/// </summary>
		public int StatusCode
		{
			get { return _statusCode; }
		}

		private string _statusDescription;

		/// <summary>
		/// Gets a value indicating a description of the status of the HTTP response.
		/// </summary>
		public string StatusDescription
		{
			get { return _statusDescription; }
		}

		/// <summary>
		/// Closes the output stream opened when this object was created.
		/// </summary>
		public void Close()
		{
			_output.Close();
		}
	}
}
