namespace Components.UI.WindowedControls {
    using System;
    using System.Windows;
    using System.Security.Policy;

    public static class AppDomainService {
        /// <summary>
        /// Serializable so the wrapper can be carried into the target domain by DoCallBack.
        /// </summary>
        [Serializable]
        private class ActionDelegateWrapper {
            public Func<object, object> func;
            public object[] args;

            public ActionDelegateWrapper(Func<object, object> f, object[] o) {
                func = f;
                args = o;
            }

            public void Invoke() {
                if(func != null) {
                    // The result is stored in the target domain's "result" slot. To be read back
                    // across domains it must be serializable or MarshalByRefObject.
                    AppDomain.CurrentDomain.SetData("result", func.Invoke(args));
                }
            }
        }

        internal static object RunInAppDomain(Func<object, object> func, AppDomain targetDomain, params object[] args) {
            // Execute the method in the target domain.
            // Use DoCallBack to call a method that executes a System.CrossAppDomainDelegate.
            ActionDelegateWrapper wrapper = new ActionDelegateWrapper(func, args);

            targetDomain.DoCallBack(new CrossAppDomainDelegate(wrapper.Invoke));

            // Read the result stored by the callback.
            return targetDomain.GetData("result"); ;
        }

        // Creates an individual AppDomain each time the method is called.
        public static object RunInAppDomain(Func<object, object> func, params object[] args) {
            // Create a new evidence object with evidence from the
            // current domain.

            Evidence ev = new Evidence(AppDomain.CurrentDomain.Evidence);

            // func must not be null, because its hash code names the domain. Each call gets a new
            // domain with the current evidence and setup.
            AppDomain ad = AppDomain.CreateDomain("Domain_" + func.GetHashCode().ToString(), ev, AppDomain.CurrentDomain.SetupInformation);

            object result = null;
            // The result is read before the finally block unloads the domain, which happens even
            // when the callback throws.
            try {
                result = RunInAppDomain(func, ad, args);
            }
            finally {
                // Unload the AppDomain.
                AppDomain.Unload(ad);
            }

            return result;
        }
    }
}
