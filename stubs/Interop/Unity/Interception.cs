// Stand-in for Unity's interception extension (package Unity.Interception, which no registry serves): interface calls run through the call handlers of the matching policies, by System.Reflection.DispatchProxy.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }

    public interface IMethodInvocation
    {
        IParameterCollection Arguments { get; }

        MethodBase MethodBase { get; }
    }

    public interface IMethodReturn
    {
        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }

    public interface IParameterCollection
    {
        int Count { get; }

        object this[string parameterName] { get; set; }

        object this[int index] { get; set; }

        string ParameterName(int index);

        ParameterInfo GetParameterInfo(int index);
    }

    public interface IMatchingRule
    {
        bool Matches(MethodBase member);
    }

    /// <summary>An interceptor that wraps an object in a proxy of one of its interfaces.</summary>
    public interface IInstanceInterceptor
    {
        bool CanIntercept(Type t);

        /// <summary>
        /// Unity's CreateProxy takes the type, the target and additional interfaces, and returns an
        /// IInterceptingProxy that behaviours are added to afterwards. This one takes the handler
        /// lookup directly instead.
        /// </summary>
        object CreateProxy(Type t, object target, Func<MethodInfo, ICallHandler[]> handlersOf);
    }

    public class InterfaceInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type t)
        {
            return t != null && t.IsInterface;
        }

        public object CreateProxy(Type t, object target, Func<MethodInfo, ICallHandler[]> handlersOf)
        {
            object proxy = DispatchProxy.Create(t, typeof(InterceptingProxy));
            ((InterceptingProxy)proxy).Attach(target, handlersOf);
            return proxy;
        }
    }

    /// <summary>Matches the members of the types of one assembly (the interface's or the implementing class's).</summary>
    public class AssemblyMatchingRule : IMatchingRule
    {
        private readonly string _assemblyName;

        public AssemblyMatchingRule(Assembly assembly)
        {
            _assemblyName = assembly.GetName().Name;
        }

        public bool Matches(MethodBase member)
        {
            return member != null && member.DeclaringType != null &&
                   string.Equals(member.DeclaringType.Assembly.GetName().Name, _assemblyName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>A named policy: the call handlers that run for the members every matching rule matches.</summary>
    public class PolicyDefinition
    {
        internal readonly List<IMatchingRule> Rules = new List<IMatchingRule>();
        internal readonly List<ICallHandler> Handlers = new List<ICallHandler>();

        public PolicyDefinition AddMatchingRule(IMatchingRule rule)
        {
            Rules.Add(rule);
            return this;
        }

        public PolicyDefinition AddCallHandler(ICallHandler handler)
        {
            Handlers.Add(handler);
            return this;
        }

        internal bool Matches(MethodInfo interfaceMethod, MethodInfo implementation)
        {
            return Rules.All(rule => rule.Matches(interfaceMethod) || (implementation != null && rule.Matches(implementation)));
        }
    }

    /// <summary>
    /// The container extension: types given an interceptor are handed out wrapped, so that each call through them runs the
    /// call handlers of the policies that match the called member.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        private readonly ConcurrentDictionary<Type, IInstanceInterceptor> _interceptors = new ConcurrentDictionary<Type, IInstanceInterceptor>();
        private readonly List<PolicyDefinition> _policies = new List<PolicyDefinition>();

        protected override void Initialize()
        {
            // At the Setup stage the strategy's PostBuildUp runs last, after the lifetime manager kept the plain object.
            Context.Strategies.Add(new InterceptionStrategy(this), Microsoft.Practices.Unity.ObjectBuilder.UnityBuildStage.Setup);
        }

        public Interception SetDefaultInterceptorFor<TTypeToIntercept>(IInstanceInterceptor interceptor)
        {
            Type typeToIntercept = typeof(TTypeToIntercept);
            if (interceptor == null)
                throw new ArgumentNullException(nameof(interceptor));
            if (!interceptor.CanIntercept(typeToIntercept))
                throw new ArgumentException(string.Format("The interceptor cannot intercept type {0}.", typeToIntercept.FullName), nameof(interceptor));
            _interceptors[typeToIntercept] = interceptor;
            return this;
        }

        /// <summary>
        /// The policy name is not kept here. Unity's extension registers the policy in the
        /// container under that name.
        /// </summary>
        public PolicyDefinition AddPolicy(string policyName)
        {
            var policy = new PolicyDefinition();
            lock (_policies)
                _policies.Add(policy);
            return policy;
        }

        /// <summary>The handlers of every policy that matches the member, those with an Order first in that order, then the rest.</summary>
        private ICallHandler[] HandlersOf(MethodInfo interfaceMethod, MethodInfo implementation)
        {
            PolicyDefinition[] policies;
            lock (_policies)
                policies = _policies.ToArray();
            return policies.Where(p => p.Matches(interfaceMethod, implementation)).SelectMany(p => p.Handlers)
                .OrderBy(h => h.Order == 0 ? int.MaxValue : h.Order).ToArray();
        }

        private sealed class InterceptionStrategy : BuilderStrategy
        {
            private readonly Interception _owner;

            public InterceptionStrategy(Interception owner)
            {
                _owner = owner;
            }

            public override void PostBuildUp(IBuilderContext context)
            {
                IInstanceInterceptor interceptor;
                Type type = context.OriginalBuildKey.Type;
                if (context.Existing == null || context.Existing is InterceptingProxy || !_owner._interceptors.TryGetValue(type, out interceptor))
                    return;
                Type targetType = context.Existing.GetType();
                var handlers = new ConcurrentDictionary<MethodInfo, ICallHandler[]>();
                context.Existing = interceptor.CreateProxy(type, context.Existing, method => handlers.GetOrAdd(method, m => _owner.HandlersOf(m, Implementation(targetType, m))));
            }

            private static MethodInfo Implementation(Type targetType, MethodInfo interfaceMethod)
            {
                if (targetType.IsInterface || interfaceMethod.DeclaringType == null || !interfaceMethod.DeclaringType.IsInterface)
                    return null;
                MethodInfo declared = interfaceMethod.IsGenericMethod ? interfaceMethod.GetGenericMethodDefinition() : interfaceMethod;
                InterfaceMapping map = targetType.GetInterfaceMap(interfaceMethod.DeclaringType);
                int index = Array.IndexOf(map.InterfaceMethods, declared);
                return index < 0 ? null : map.TargetMethods[index];
            }
        }
    }

    /// <summary>The proxy DispatchProxy makes for an intercepted interface: each call becomes an invocation passed down the handler chain.</summary>
    public class InterceptingProxy : DispatchProxy
    {
        private object _target;
        private Func<MethodInfo, ICallHandler[]> _handlersOf;

        internal void Attach(object target, Func<MethodInfo, ICallHandler[]> handlersOf)
        {
            _target = target;
            _handlersOf = handlersOf;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            ICallHandler[] handlers = _handlersOf(targetMethod);
            var invocation = new MethodInvocation(targetMethod, args ?? new object[0]);
            int next = 0;
            GetNextHandlerDelegate getNext = null;
            getNext = () => next < handlers.Length ? handlers[next++].Invoke : (input, _) => CallTarget((MethodInvocation)input);
            IMethodReturn result = getNext()(invocation, getNext);
            if (result.Exception != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(result.Exception).Throw();
            return result.ReturnValue;
        }

        private IMethodReturn CallTarget(MethodInvocation input)
        {
            try
            {
                return new MethodReturn { ReturnValue = input.Method.Invoke(_target, input.Values) };
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                return new MethodReturn { Exception = e.InnerException };
            }
        }

        private sealed class MethodReturn : IMethodReturn
        {
            public object ReturnValue { get; set; }

            public Exception Exception { get; set; }
        }

        private sealed class MethodInvocation : IMethodInvocation, IParameterCollection
        {
            public readonly MethodInfo Method;
            public readonly object[] Values;
            private readonly ParameterInfo[] _parameters;

            public MethodInvocation(MethodInfo method, object[] values)
            {
                Method = method;
                Values = values;
                _parameters = method.GetParameters();
            }

            public IParameterCollection Arguments
            {
                get { return this; }
            }

            public MethodBase MethodBase
            {
                get { return Method; }
            }

            public int Count
            {
                get { return Values.Length; }
            }

            public object this[int index]
            {
                get { return Values[index]; }
                set { Values[index] = value; }
            }

            public object this[string parameterName]
            {
                get { return Values[IndexOf(parameterName)]; }
                set { Values[IndexOf(parameterName)] = value; }
            }

            private int IndexOf(string parameterName)
            {
                int index = Array.FindIndex(_parameters, p => p.Name == parameterName);
                if (index < 0)
                    throw new ArgumentException(string.Format("No parameter named '{0}'.", parameterName), nameof(parameterName));
                return index;
            }

            public string ParameterName(int index)
            {
                return _parameters[index].Name;
            }

            public ParameterInfo GetParameterInfo(int index)
            {
                return _parameters[index];
            }
        }
    }
}
