/*
 * Lets XPath expressions call caller-supplied delegates and read caller-supplied values by name.
 * SimpleXPathContext serves as the XsltContext of a query and resolves unprefixed function and
 * variable names from two dictionaries, filled through AddFunction and AddVariable or directly
 * through the exposed properties. Each function wraps a delegate whose parameter count fixes how
 * many arguments an XPath call must pass, and each variable returns its stored value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace SybeTixServer
{
    public class SimpleXPathContext : XsltContext
    {
        private readonly Dictionary<String, IXsltContextFunction> _functions = new Dictionary<string, IXsltContextFunction>();
        private readonly Dictionary<String, IXsltContextVariable> _variables = new Dictionary<string, IXsltContextVariable>();
        #region XsltContext

        public override int CompareDocument(String baseUri, String nextbaseUri)
        {
            // Document order between URIs comes from a case-insensitive ordinal comparison of the
            // strings.
            return String.Compare(baseUri, nextbaseUri, StringComparison.OrdinalIgnoreCase);
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            return true;
        }

        public override IXsltContextFunction ResolveFunction(
            String prefix, String name, XPathResultType[] ArgTypes)
        {
            // Any prefixed name resolves to null, so only unprefixed calls find a registered
            // entry; lookups are case-sensitive, and an unknown name also gives null.
            if (!String.IsNullOrEmpty(prefix))
                return null;
            IXsltContextFunction function;
            _functions.TryGetValue(name, out function);
            return function;
        }

        public override IXsltContextVariable ResolveVariable(String prefix, String name)
        {
            if (!String.IsNullOrEmpty(prefix))
                return null;
            IXsltContextVariable variable;
            _variables.TryGetValue(name, out variable);
            return variable;
        }

        public override bool Whitespace { get { return true; } }

        #endregion XsltContext


        /// <summary>
        /// Registering a name again replaces the earlier entry; AddVariable behaves the same way.
        /// </summary>
        public void AddFunction(String name, Delegate target)
        {
            _functions[name] = new XPathContextFunction(target);
        }

        public void AddVariable(String name, Object value)
        {
            _variables[name] = new XPathContextVariable(value);
        }

        public Dictionary<String, IXsltContextFunction> Functions
        {
            get { return _functions; }
        }

        public Dictionary<String, IXsltContextVariable> Variables
        {
            get { return _variables; }
        }
    }

    public class XPathContextFunction : IXsltContextFunction
    {
        private Delegate _target;
        private Int32 _numParams;

        public XPathContextFunction(Delegate target)
        {
            _target = target;
            // Counts the parameters of the delegate's method once; a two-parameter delegate fixes
            // both Minargs and Maxargs at 2, so a call must pass exactly two arguments.
            _numParams = target.Method.GetParameters().Length;
        }

        public XPathResultType[] ArgTypes
        {
            get
            {
                // A new array on every read, with Any for each parameter, so arguments are not
                // converted to a particular XPath type before the call.
                XPathResultType[] res = new XPathResultType[_numParams];
                for (int i = 0; i < res.Length; i++)
                {
                    res[i] = XPathResultType.Any;
                }
                return res;
            }
        }

        public Object Invoke(XsltContext xsltContext, Object[] args, XPathNavigator docContext)
        {
            // Passes the XPath arguments straight to the delegate and ignores both contexts; the
            // delegate's parameter types must accept the runtime values it receives, or
            // DynamicInvoke throws.
            return _target.DynamicInvoke(args);
        }

        public Int32 Maxargs
        {
            get { return _numParams; }
        }

        public Int32 Minargs
        {
            get { return _numParams; }
        }

        public XPathResultType ReturnType
        {
            get { return XPathResultType.Any; }
        }
    }

    public class XPathContextVariable : IXsltContextVariable
    {
        private Object _value;

        public XPathContextVariable(Object value)
        {
            _value = value;
        }

        /// <summary>
        /// Returns the same stored value on every evaluation, whatever the context.
        /// </summary>
        public object Evaluate(XsltContext xsltContext)
        {
            return _value;
        }

        public Boolean IsLocal
        {
            get { return true; }
        }

        public Boolean IsParam
        {
            get { return false; }
        }

        public XPathResultType VariableType
        {
            get { return XPathResultType.Any; }
        }

        /// <summary>
        /// Changing Value after registration changes what later evaluations return.
        /// </summary>
        public Object Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
