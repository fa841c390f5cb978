/*
 * Turns a controller name and method name into a cached RemotingObject. On the first call it scans
 * every assembly ASP.NET reports as referenced for IController types whose names end in
 * Controller, registers one entry per public instance method each declares, then marks the static
 * cache initialized; later calls only look the key up and answer 404 when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;

namespace Miletor.Sticker.Core
{
    public sealed class DefaultControllerFactory
    {
        private static object _controllerTypeCacheLock = new object();
        /// <summary>
        /// Request key format is type name, dot, method name, e.g. "UserController.GetName".
        /// </summary>
        private readonly string key = "{0}.{1}";

        #region 控制器类型缓存

        /// <summary>
        /// Static, so every factory instance, including one passed to ControllerBuilder, shares the
        /// same scan results.
        /// </summary>
        private static ControllerTypeCache _controllerTypeCache = new ControllerTypeCache();
       
        public RemotingObject CreateController(string controllerName, string methodName)
        {
            if (string.IsNullOrEmpty(controllerName) || string.IsNullOrEmpty(methodName))
            {
                throw new Exception("controllerName or methodName is null");
            }
            if (!_controllerTypeCache.Initialized)
            {
                lock (_controllerTypeCacheLock)
                {

                    // Rechecked under the lock so a thread that waited while another thread
                    // scanned does not scan again.
                    if (!_controllerTypeCache.Initialized)
                    {
                        ICollection refAssemblies = BuildManager.GetReferencedAssemblies();
                        foreach (Assembly assm in refAssemblies)
                        {
                            foreach (Type t in assm.GetTypes())
                            {
                                if (typeof(IController).IsAssignableFrom(t) && t.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase) && t != typeof(IController))
                                {
                                    MethodInfo[] mis = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod);

                                    foreach (MethodInfo method in mis)
                                    {
                                        // The first registration of a key wins, so a second
                                        // overload or a same-named type in another assembly adds
                                        // nothing.
                                        if (!_controllerTypeCache.ContainsController(string.Format(key, t.Name, method.Name)))
                                        {
                                            _controllerTypeCache.AddControllerType(CreateRemotingObject(t, method.Name));
                                        }
                                    }
                                }
                            }

                        }
                        // Set only after every assembly is scanned, so other threads keep entering
                        // the lock until the cache is complete.
                        _controllerTypeCache.Initialize();
                    }
                }
            }

            // The suffix is appended when absent, e.g. "User" and "GetName" become
            // "UserController.GetName", which matches the cached key regardless of case.
            controllerName = controllerName.EndsWith("Controller") ? controllerName : controllerName + "Controller";
            string request = string.Format(key, controllerName, methodName);
            if (!_controllerTypeCache.ContainsController(request))
            {
                throw new HttpException(404, string.Format("不存在：{0}", request));
            }
            return _controllerTypeCache.GetControllerType(request);

        }
        #endregion

        public RemotingObject CreateRemotingObject(Type type, string methodName)
        {
            if (type == null)
            {
                throw new Exception("类型null不存在!");
            }


            // Takes the first public method, inherited or static ones included, whose name matches
            // ignoring case; with overloads, whichever GetMethods lists first is used.
            MethodInfo mi = type.GetMethods().ToList().Find(p => p.Name.ToLowerInvariant() ==methodName.ToLowerInvariant());

            if (mi == null)
            {
                throw new Exception(string.Format("类：{0}不存在方法名：{1}", type.FullName, methodName));
            }

            // One controller instance is built here through its parameterless constructor, and
            // every later request for this key invokes the method on that same instance.
            RemotingObject remotingObj = new RemotingObject()
            {

                Request = string.Format(key, type.Name, methodName),

                ControlObject = (IController)Activator.CreateInstance(type),

                Method = mi
            };

            return remotingObj;
        }
    }
}
