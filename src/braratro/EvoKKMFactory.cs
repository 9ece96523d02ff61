/*
 * Describes a network cash register to the host and creates instances of it. The factory's
 * constructor builds the default cash register settings once. These combine an IP and Port pair
 * from a single static EvoKKMSettings instance with line width, protocol version, payment type and
 * tax item choices. Create checks the settings it receives and wraps them with the device id in a
 * new EvoKKM. Because the EvoKKMSettings instance is static, every factory's defaults point at the
 * same setting objects.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;
using Resto.Front.Api.Data.Device.Results;
using Zaltato.braratroIntegration;

namespace braratro
{
    [Serializable]
    sealed class EvoKKMSettings : MarshalByRefObject
    {
        List<DeviceSetting> list;
        List<DeviceCustomEnumSettingValue> portTypesValues;

        DeviceStringSetting ip;
        DeviceNumberSetting port;

        public EvoKKMSettings()
        {
            // The bounds cover the whole TCP port range, so the host rejects 0 and anything above
            // 65535; 54345 is the starting value passed to the constructor.
            uint min = 1;
            uint max = 65535;
            uint def = 54345;
            list = new List<DeviceSetting>();
            portTypesValues = new List<DeviceCustomEnumSettingValue>();

            ip = new DeviceStringSetting("IP", "IP")
            {
                MaxLength = 150,
                Value = "0.0.0.0"
            };
            port = new DeviceNumberSetting(min, max, def, DeviceNumberSettingKind.Integer, "Port", "Port");
            // IP is added before Port, so they keep that order in the settings list.
            list.Add(ip);
            list.Add(port);
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so any change a caller makes is seen
        /// by every holder of this instance.
        /// </summary>
        public List<DeviceSetting> Settings()
        {
            return list;
        }
    }

    /// <summary>
    /// Фабрика создательница нашей кассы
    /// </summary>
    sealed class EvoKKMFactory : MarshalByRefObject, ICashRegisterFactory
    {
        private const string CashRegisterName = "Zaltato Fiscal KKM";
        /// <summary>
        /// Static, so one instance per application domain is shared by all factories and by every
        /// CashRegisterSettings they build.
        /// </summary>
        static EvoKKMSettings settings = new EvoKKMSettings();

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so proxies to this factory stay
        /// usable for as long as the host holds them.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Get-only and assigned once in the constructor, so the same settings object is returned
        /// on every read.
        /// </summary>
        public DeviceSettings DefaultDeviceSettings { get; }

        // Код, который и будет отображаться в списке в настройках braratroFront
        public string CodeName
        {
            get { return CashRegisterName; }
        }

        public EvoKKMFactory()
        {
            DefaultDeviceSettings = InitDefaultDeviceSettings();
	    }
        
        private CashRegisterSettings InitDefaultDeviceSettings()
        {
            // Characters per line may range from 10 to 100 and start at 32.
            uint charactersPerLine_Default = 32;
            uint charactersPerLine_Max = 100;
            uint charactersPerLine_Min = 10;

            // Of the protocol versions only "1.2" has IsDefault set. Each payment type pairs a
            // code Id with the label the user sees, and each tax item gives a code, two flags, a
            // rate and a label.
            return new CashRegisterSettings
            {
                Code = CodeName,
                Settings = settings.Settings(),
                Font0Width = new DeviceNumberSetting
                {
                    Name = "Font0Width",
                    Value = charactersPerLine_Default,
                    Label = "Символов в строке",
                    MaxValue = charactersPerLine_Max,
                    MinValue = charactersPerLine_Min,
                    SettingKind = DeviceNumberSettingKind.Integer
                },
                OfdProtocolVersion = new DeviceCustomEnumSetting()
                {
                    Name = "OfdProtocolVersion",
                    Label = "Версия ФФД",
                    Values = new List<DeviceCustomEnumSettingValue>(
                        new[]
                        {
                            new DeviceCustomEnumSettingValue {Name = "1.0", IsDefault = false, Label = "1.0"},
                            new DeviceCustomEnumSettingValue {Name = "1.05", IsDefault = false, Label = "1.05"},
                            new DeviceCustomEnumSettingValue {Name = "1.1", IsDefault = false, Label = "1.1"},
                            new DeviceCustomEnumSettingValue {Name = "1.2", IsDefault = true, Label = "1.2"},
                        }
                    )
                },
                FiscalRegisterPaymentTypes = new List<FiscalRegisterPaymentType>(
                        new[]
                        {
                            new FiscalRegisterPaymentType {Id = "CASH", Name = "Наличными"},
                            new FiscalRegisterPaymentType {Id = "ELECTRON", Name = "Электронными"},
                            new FiscalRegisterPaymentType {Id = "CREDIT", Name = "Кредит"},
                            new FiscalRegisterPaymentType {Id = "ADVANCE", Name = "Аванс"},
                            new FiscalRegisterPaymentType {Id = "COUNTEROFFER", Name = "Встречное предоставление"}
                        }
                    ),
                FiscalRegisterTaxItems = new List<FiscalRegisterTaxItem>(
                    new[]
                    {
                        new FiscalRegisterTaxItem("Z", false, false, 0, "НДС 0%"),
                        new FiscalRegisterTaxItem("D", false, false, 10, "НДС 10%"),
                        new FiscalRegisterTaxItem("B", false, false, 20, "НДС 20%"),
                        new FiscalRegisterTaxItem("N", false, false, 0, "Без НДС"),

                        new FiscalRegisterTaxItem("DC", false, true, 10, "НДС 10/110"),
                        new FiscalRegisterTaxItem("BC", false, true, 20, "НДС 20/120"),
                        new FiscalRegisterTaxItem("F", false, true, 5, "НДС 5%"),
                        new FiscalRegisterTaxItem("S", false, true, 7, "НДС 7%"),
                        new FiscalRegisterTaxItem("FC", false, true, 5, "НДС 5/105"),
                        new FiscalRegisterTaxItem("SC", false, true, 7, "НДС 7/107"),
                    }
                )
            };
        }

        /// <summary>
        /// The parameter named settings hides the static field of the same name, so this method
        /// sees only the caller's value. A null argument throws ArgumentNullException before any
        /// device is built.
        /// </summary>
        public ICashRegister Create(Guid deviceId, CashRegisterSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // Uses the caller's settings rather than DefaultDeviceSettings, so the device gets
            // whatever values the user has edited.
            return new EvoKKM(deviceId, settings);
        }
    }
}
