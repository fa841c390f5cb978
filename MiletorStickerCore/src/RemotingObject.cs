/*
 * Binds one cached controller instance to one method and invokes it with arguments taken from
 * request values.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace Miletor.Sticker.Core
{
    public class RemotingObject
    {
        public string Request { get; set; }

        public IController ControlObject { get; set; }

        public MethodInfo Method { get; set; }

        public object Execute(NameValueCollection collection)
        {
            object[] _params = new object[Method.GetParameters().Length];
            int i = 0;
            foreach (ParameterInfo parameter in Method.GetParameters())
            {
                // Parameters are matched to keys by name ignoring case; a parameter with no
                // matching key is left null.
                string key = collection.AllKeys.ToList().Find(p => string.Equals(parameter.Name, p, StringComparison.OrdinalIgnoreCase));
                if (key != null)
                {
                    // Convert.ChangeType parses the string value, e.g. "42" into int 42, and
                    // throws when it cannot.
                    _params[i] = Convert.ChangeType(collection[key], parameter.ParameterType);
                }
                i++;
            }
            return Method.Invoke(ControlObject, _params);
        }
    }
}
