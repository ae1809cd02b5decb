/*
 * Lets XPath expressions call delegates and read values registered by name, without namespace
 * prefixes. SimpleXPathContext keeps two dictionaries: AddFunction wraps a delegate in
 * XPathContextFunction, and AddVariable wraps a value in XPathContextVariable. The XPath engine
 * asks the context to resolve each unprefixed name it meets, and registering the same name again
 * replaces the earlier entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;


namespace SybeTixServer
{
    public class SimpleXPathContext : XsltContext
    {
        public override int CompareDocument(string baseUri, string nextbaseUri)
        {
            // Ordinal and case-insensitive, so two URIs that differ only in letter case compare as
            // equal.
            return string.Compare(baseUri, nextbaseUri, StringComparison.OrdinalIgnoreCase);
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            return true;
        }

		readonly Dictionary<string, IXsltContextFunction> _functions =
			new Dictionary<string, IXsltContextFunction>();

		readonly Dictionary<string, IXsltContextVariable> _variables =
			new Dictionary<string, IXsltContextVariable>();

        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes)
        {
            // No namespace support. 
            if (!String.IsNullOrEmpty(prefix)) return null;
			IXsltContextFunction fun;
			// Prefixed names return null above, and a name never added also yields null because
			// TryGetValue leaves fun unset on a miss.
			_functions.TryGetValue(name, out fun);
			return fun;
        }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            // No namespace support. 
            if (!String.IsNullOrEmpty(prefix)) return null;
			IXsltContextVariable val;
			_variables.TryGetValue(name, out val);
			return val;
        }

		public override bool Whitespace
		{
			get { return true; }
		}

		public void AddFunction(string name, Delegate target)
		{
			_functions[name] = new XPathContextFunction(target);
		}

		public void AddVariable(string name, object value)
		{
			_variables[name] = new XPathContextVariable(value);
		}

		/// <summary>
		/// Returns the live dictionary, so changes made through it take effect in resolution at
		/// once.
		/// </summary>
		public Dictionary<string, IXsltContextFunction> Functions
		{
			get { return _functions; }
		}

		public Dictionary<string, IXsltContextVariable> Variables
		{
			get { return _variables; }
		}
	};

    public class  XPathContextFunction : IXsltContextFunction
    {
        public XPathContextFunction(Delegate target)
        {
            _target = target;
            // The arity is the parameter count of the delegate's method, and Minargs and Maxargs
            // both report it, so every call must pass exactly that many arguments.
            _numParams = target.Method.GetParameters().Length;
        }

        public XPathResultType[] ArgTypes
        {
            get
            {
                // A new array is built on every read, with one Any entry per parameter.
                XPathResultType[] ret = new XPathResultType[_numParams];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = XPathResultType.Any;
                }
                return ret;
            }
        }

        public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
        {
            // Arguments arrive as the XPath engine produced them, such as strings, doubles,
            // booleans or node iterators, and DynamicInvoke throws if they don't fit the
            // delegate's parameter types.
            return _target.DynamicInvoke(args);
        }

        public int Maxargs
        {
            get { return _numParams; }
        }

        public int Minargs
        {
            get { return _numParams; }
        }

        public XPathResultType ReturnType
        {
            get { return XPathResultType.Any; }
        }

        private Delegate _target;
        private int _numParams;
    }

    public class XPathContextVariable : IXsltContextVariable
    {
        public XPathContextVariable(object value)
        {
            _value = value;
        }

        public object Evaluate(XsltContext xsltContext)
        {
            // Returns the stored object on each evaluation, so a change made through Value is seen
            // by later evaluations.
            return _value;
        }

        public bool IsLocal
        {
            get { return true; }
        }

        public bool IsParam
        {
            get { return false; }
        }

        public XPathResultType VariableType
        {
            get { return XPathResultType.Any; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        private object _value;
    }
}
