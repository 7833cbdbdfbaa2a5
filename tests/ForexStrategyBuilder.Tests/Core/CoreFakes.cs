/*
 * Test doubles for the core tests. Fake<T> turns an interface into a transparent proxy whose every
 * call lands in Invoke. There it is answered by member name from a dictionary, or else with an
 * empty value that fits the return type. ListLogger keeps the text of each logged error so a test
 * can count and read them, and it raises Logged on every log call of any level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// An interface for the services a test does not exercise: members named in the answers
    /// return them (an answer that is a function is given the call's arguments), others return
    /// empty strings, empty collections or default values.
    /// </summary>
    internal class Fake<T> : RealProxy
    {
        /// <summary>
        /// Keyed by method or property name. A value is returned as it is, unless it is a
        /// Func&lt;object[], object&gt;, which is called with the call's arguments.
        /// </summary>
        private readonly Dictionary<string, object> answers;

        private Fake(Dictionary<string, object> answers) : base(typeof(T))
        {
            this.answers = answers;
        }

        public static T Create(Dictionary<string, object> answers = null)
        {
            // A null dictionary becomes an empty one, so every member falls back to Empty. The
            // cast holds because the base constructor was given typeof(T).
            return (T) new Fake<T>(answers ?? new Dictionary<string, object>()).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage) msg;
            var method = (MethodInfo) call.MethodBase;
            // A property such as PathIndicators arrives as the method get_PathIndicators.
            // Stripping the four-character prefix lets answers use the property name. Parameters
            // are not part of the key, so overloads share one answer.
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            object result;
            if (!answers.TryGetValue(name, out result))
                result = Empty(method.ReturnType);
            else if (result is Func<object[], object>)
                result = ((Func<object[], object>) result)(call.Args);
            // Null and 0 mean there are no out arguments. The result becomes the proxied call's
            // return value.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }

        private static object Empty(Type type)
        {
            if (type == typeof(void))
                return null;
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    internal class ListLogger : ILogger
    {
        public readonly List<string> Errors = new List<string>();
        /// <summary>
        /// Starting with an empty handler lets Logged() be raised without a null check.
        /// </summary>
        public event Action Logged = delegate { };
        /// <summary>
        /// For example, ("{0} failed", "Broken.cs") is stored as "Broken.cs failed". Info and
        /// warning calls only raise Logged.
        /// </summary>
        public void LogError(string messageFormat = "", params object[] args) { Errors.Add(string.Format(messageFormat, args)); Logged(); }
        public void LogInfo(string messageFormat = "", params object[] args) { Logged(); }
        public void LogWarning(string messageFormat = "", params object[] args) { Logged(); }
        public List<LoggerRecord> GetLog(LoggerTags tag) { return null; }
        public event EventHandler<LoggerEventArgs> RecordLogged { add { } remove { } }
    }
}
