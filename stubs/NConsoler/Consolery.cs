/*
 * Stand-in for the NConsoler library, which is not served here: it holds only the members that
 * SiteManager's Program calls. The first argument names an [Action] method (any case), required
 * values follow in the order of its parameters, and an optional one is given as /name or
 * /name:value (a bool given as /name alone is true). A wrong call prints one line saying what is
 * wrong and runs no action.
 */
using System;
using System.Linq;
using System.Reflection;

namespace NConsoler
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class OptionalAttribute : Attribute
    {
        public object Default { get; private set; }

        public OptionalAttribute(object defaultValue)
        {
            Default = defaultValue;
        }
    }

    public static class Consolery
    {
        /// <summary>
        /// When set, a wrong call also lists the actions that can be run.
        /// </summary>
        public static bool ShowUsage = true;

        public static void Run(Type targetType, string[] args)
        {
            MethodInfo[] actions = targetType.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.IsDefined(typeof(ActionAttribute), false)).ToArray();
            string error;
            object[] values = null;
            MethodInfo action = args.Length == 0 ? null
                : actions.FirstOrDefault(m => string.Equals(m.Name, args[0], StringComparison.OrdinalIgnoreCase));
            if (action == null)
            {
                error = args.Length == 0 ? "No action given." : "Unknown action: " + args[0] + ".";
            }
            else
            {
                error = Bind(action, args.Skip(1).ToArray(), out values);
            }
            if (error != null)
            {
                Console.WriteLine(error);
                if (ShowUsage)
                {
                    Console.WriteLine("Actions: " + string.Join(", ", actions.Select(m => m.Name)));
                }
                return;
            }
            action.Invoke(null, values);
        }

        private static string Bind(MethodInfo action, string[] args, out object[] values)
        {
            ParameterInfo[] parameters = action.GetParameters();
            values = new object[parameters.Length];
            int next = 0;
            foreach (string arg in args.Where(a => a.StartsWith("/")))
            {
                string[] pair = arg.Substring(1).Split(new[] { ':' }, 2);
                ParameterInfo parameter = parameters.FirstOrDefault(p => p.IsDefined(typeof(OptionalAttribute), false)
                    && string.Equals(p.Name, pair[0], StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                {
                    return "Unknown option: " + arg + ".";
                }
                values[parameter.Position] = pair.Length > 1 ? pair[1] : "true";
            }
            string[] positional = args.Where(a => !a.StartsWith("/")).ToArray();
            foreach (ParameterInfo parameter in parameters)
            {
                OptionalAttribute optional = parameter.GetCustomAttribute<OptionalAttribute>();
                if (optional == null)
                {
                    if (next == positional.Length)
                    {
                        return "Missing required value: " + parameter.Name + ".";
                    }
                    values[parameter.Position] = positional[next++];
                }
                else if (values[parameter.Position] == null)
                {
                    values[parameter.Position] = optional.Default;
                }
                try
                {
                    values[parameter.Position] = Convert.ChangeType(values[parameter.Position], parameter.ParameterType);
                }
                catch (Exception)
                {
                    return "Wrong value for " + parameter.Name + ": " + values[parameter.Position] + ".";
                }
            }
            return next < positional.Length ? "Too many values: " + positional[next] + "." : null;
        }
    }
}
