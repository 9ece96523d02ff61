/*
 * Plugin entry point that registers a cash-register factory with the front application when
 * constructed and keeps the returned registration so Dispose can release it. If registration fails
 * with a license restriction or a payment-system registration error, it logs a warning and shuts
 * the plugin down instead of throwing.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;
using braratro;

namespace Zaltato.braratroIntegration
{
    [PluginLicenseModuleId(21043518)]
    public sealed class braratroPlugin: IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Holds registration handles; Dispose skips null entries and does nothing if the list was
        /// never created.
        /// </summary>
        private readonly List<IDisposable> subscriptions;

        public void Dispose()
        {
            if(subscriptions == null)
                return;

            foreach(IDisposable d in subscriptions)
            {
                if(d != null)
                    d.Dispose();
            }
        }

        public braratroPlugin()
        {
            subscriptions = new List<IDisposable>();
            EvoKKMFactory evoFactory = new EvoKKMFactory();

            try
            {
                subscriptions.Add(PluginContext.Operations.RegisterCashRegisterFactory(evoFactory));
            }
            catch(LicenseRestrictionException ex)
            {
                PluginContext.Log.Warn(ex.Message);
                PluginContext.Shutdown();
                return;
            }
            catch(PaymentSystemRegistrationException ex)
            {
                PluginContext.Log.WarnFormat("Sample cash register factory: '{0}' wasn't registered. Reason: {1}",evoFactory.CodeName,ex.Message);
                PluginContext.Shutdown();
                return;
            }

            // Reached only when registration succeeded, since both catch blocks return.
            PluginContext.Log.InfoFormat("Sample cash register factory: '{0}' was successfully registered on server.",evoFactory.CodeName);

        }
    }
}
