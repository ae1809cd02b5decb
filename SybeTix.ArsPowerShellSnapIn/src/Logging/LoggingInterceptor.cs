/*
 * Unity call handler that writes one trace line when an intercepted method is entered, listing its
 * arguments. It writes a second line on return with the return value, "void" for null, or the
 * exception message. Nested calls are indented by a depth counter held in the handler, so at depth
 * 2 a line starts with two "|   " blocks.
 */
using System;
using System.Text;
using Microsoft.Practices.Unity.InterceptionExtension;
using NLog;

namespace SybeTix.ArsPowerShellSnapIn.Logging
{
	internal class LoggingInterceptor: ICallHandler
	{
		private readonly Logger logger;
		private int indent;

		public LoggingInterceptor(Logger logger)
		{
			this.logger = logger;
		}

		private static void Indent(StringBuilder sb, int count)
		{
			for (int i = 0; i < count; i++)
			{
				sb.Append("|   ");
			}
		}


		public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
		{
			var typeName = input.MethodBase.ReflectedType.Name;
			var methodName = input.MethodBase.Name;
			var sb = new StringBuilder();

			Indent(sb, indent);
			sb.AppendFormat("{0}.{1}(", typeName, methodName);
			for (var i = 0; i < input.Arguments.Count; i++)
			{
				var parameterName = input.Arguments.ParameterName(i);
				var p = input.Arguments.GetParameterInfo(i);
				sb.AppendFormat("{0} = {1}", p.Name, input.Arguments[parameterName]);
				if (i < input.Arguments.Count - 1)
				{
					sb.Append(",");
				}
			}
			sb.Append(")");
			logger.Trace(sb);
			indent++;
			
			// Exceptions from the target are not thrown here; they come back in result.Exception
			// and are handed on to the caller unchanged.
			var result = getNext.Invoke().Invoke(input, getNext);
			indent--;

			sb = new StringBuilder();
			Indent(sb, indent);
			var ret = result.Exception != null
				? string.Format("ERROR: {0}", result.Exception.Message)
				: ((result.ReturnValue != null)
				   ? result.ReturnValue
				   : "void");
			sb.AppendFormat("{0}.{1} => {2}", typeName, methodName, ret);
			logger.Trace(sb);
			return result;
		}

		public int Order { get; set; }
	}


} //namespace SybeTix.ArsPowerShellSnapIn.Logging
