/*
 * Provides one process-wide holder for the DefaultControllerFactory, created lazily on first
 * access to Current, which request handlers read through GetControllerFactory and which
 * SetControllerFactory can replace.
 */
using System;

namespace Miletor.Sticker.Core
{
    public class ControllerBuilder
    {
        private static ControllerBuilder _instance = null;
        private static object syncObj=new object();
        public static ControllerBuilder Current 
        {
            get
            {
                // Double-checked: the outer test skips the lock once the instance exists, and the
                // inner test stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new ControllerBuilder();
                        }
                    }
                }
               return _instance;
            }
        }

        private Func<DefaultControllerFactory> func = null;
        private ControllerBuilder()
        {
            SetControllerFactory(new DefaultControllerFactory());
        }
        public void SetControllerFactory(DefaultControllerFactory controllerFactory)
        {
            if (controllerFactory == null)
            {
                throw new ArgumentNullException("controllerFactory");
            }
            this.func = () => controllerFactory;
        }
        public DefaultControllerFactory GetControllerFactory()
        {
            return func();
        }
    }
}
