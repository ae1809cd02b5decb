/*
 * Hooks the application's Error event once Init runs; on each error it looks only at the first
 * recorded error and, when that is a page compile error, rewrites the file name of each compiler
 * error in it.
 */
using System;
using System.Web;
using System.CodeDom.Compiler;

namespace SybeTixServer.Workflow
{
	public class AspxLineInfoFix: IHttpModule
	{

		public AspxLineInfoFix()
		{}

		public void Init(HttpApplication app)
		{
			app.Error += new EventHandler(OnError);
		}
      
		public void Dispose()
		{}
      
		public void OnError(object o, EventArgs ea)
		{
			HttpApplication app = (HttpApplication) o;
			Exception[] errors = app.Context.AllErrors;

			if (errors == null || errors.Length == 0)
				return;

			HttpCompileException hce = errors[0] as HttpCompileException;
            
			if (hce == null)
				return;

			foreach (CompilerError ce in hce.Results.Errors)
			{
				if (ce.FileName != null)
				{
                    // Every doubled "server//" in the path is collapsed to one; other names pass
                    // through unchanged.
                    ce.FileName = ce.FileName.Replace("server//", "server/");
				}
			}
		}
	}

}
