// Stand-in of braratroFront's plugin API (no registry serves it): the plugin's entry points, its log and the
// front's licence check. The licence always refuses, so no factory is ever registered with the front.
using System;
using System.Linq;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api
{
    public interface IFrontPlugin
    {
    }

    public sealed class PluginLog
    {
        public void Info(string message)
        {
            Console.WriteLine("INFO: " + message);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        public void Warn(string message)
        {
            Console.WriteLine("WARN: " + message);
        }

        public void WarnFormat(string format, params object[] args)
        {
            Warn(string.Format(format, args));
        }
    }

    public sealed class PluginOperations
    {
        /// <summary>
        /// Checks the licence of the module named by the plugin's PluginLicenseModuleId; this stand-in has no
        /// licence for any module, so it always throws.
        /// </summary>
        public IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory)
        {
            var moduleId = factory.GetType().Assembly.GetTypes()
                .Select(t => (PluginLicenseModuleIdAttribute)Attribute.GetCustomAttribute(t, typeof(PluginLicenseModuleIdAttribute)))
                .First(a => a != null).ModuleId;
            throw new LicenseRestrictionException(string.Format("No licence for module {0}: the plugin may not register '{1}'.", moduleId, factory.CodeName));
        }
    }

    public static class PluginContext
    {
        public static PluginLog Log { get; } = new PluginLog();

        public static PluginOperations Operations { get; } = new PluginOperations();

        public static void Shutdown()
        {
            Log.Info("Plugin is shut down.");
        }
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class LicenseRestrictionException : Exception
    {
        public LicenseRestrictionException(string message) : base(message)
        {
        }
    }

    public class PaymentSystemRegistrationException : Exception
    {
        public PaymentSystemRegistrationException(string message) : base(message)
        {
        }
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
    }
}
