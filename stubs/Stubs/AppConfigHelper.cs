// Stand-in for the maker's Com.Common library: AppConfigHelper reads app.config's appSettings, and
// AutofacHelper resolves services through an Autofac container whose service-to-component pairs
// come from the "autofac" section of app.config (service type name as key, component type name as
// value).
using Autofac;
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Com.Common
{
    public static class AppConfigHelper
    {
        public static string GetValueByKey(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }

    public static class AutofacHelper
    {
        private static readonly Lazy<IContainer> container = new Lazy<IContainer>(Build);

        public static T Create<T>()
        {
            return container.Value.Resolve<T>();
        }

        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            var pairs = (NameValueCollection)ConfigurationManager.GetSection("autofac");
            foreach (string service in pairs)
            {
                builder.RegisterType(Type.GetType(pairs[service], true)).As(Type.GetType(service, true));
            }
            return builder.Build();
        }
    }
}
