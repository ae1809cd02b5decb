/*
 * Exception type for parameter merge conflicts, with the standard constructors plus the
 * serialization one.
 */
using System;
using System.Runtime.Serialization;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	public class ParametersMergeConflictException : Exception
	{
		public ParametersMergeConflictException()
			 : base()
		{
		}

		public ParametersMergeConflictException(string message)
			: base(message)
		{
		}

		public ParametersMergeConflictException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization constructor, used when the exception is rebuilt from serialized data.
		/// </summary>
		public ParametersMergeConflictException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
