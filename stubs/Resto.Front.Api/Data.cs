// Stand-in of braratroFront's plugin API: the data the front hands to a device and gets back from it.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Device.Settings;

namespace Resto.Front.Api.Data.Device
{
    public enum State
    {
        Stopped,
        Running
    }

    public sealed class DeviceInfo
    {
        public State State { get; set; }
        public string Comment { get; set; }
        public DeviceSettings Settings { get; set; }
    }

    public enum TaxationSystem
    {
        Common,
        Simplified
    }

    public interface ICafeSession
    {
        Guid Id { get; }
        int Number { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public enum UserType
    {
        Employee,
        Administrator
    }

    public interface IUser
    {
        Guid Id { get; }
        string Name { get; }
        string Code { get; }
        string Card { get; }
        string CellPhone { get; }
        string TaxpayerId { get; }
        string InsuranceNumber { get; }
        bool IsSessionOpen { get; }
        UserType Type { get; }
    }
}

namespace Resto.Front.Api.Data.Device.Settings
{
    public class DeviceSetting
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public sealed class DeviceStringSetting : DeviceSetting
    {
        public DeviceStringSetting(string name, string label)
        {
            Name = name;
            Label = label;
        }

        public int MaxLength { get; set; }
        public string Value { get; set; }
    }

    public enum DeviceNumberSettingKind
    {
        Integer
    }

    public sealed class DeviceNumberSetting : DeviceSetting
    {
        public DeviceNumberSetting()
        {
        }

        public DeviceNumberSetting(decimal minValue, decimal maxValue, decimal defaultValue, DeviceNumberSettingKind settingKind, string name, string label)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Value = defaultValue;
            SettingKind = settingKind;
            Name = name;
            Label = label;
        }

        public decimal? Value { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public DeviceNumberSettingKind SettingKind { get; set; }
    }

    public sealed class DeviceCustomEnumSettingValue
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool IsDefault { get; set; }
    }

    public sealed class DeviceCustomEnumSetting : DeviceSetting
    {
        public List<DeviceCustomEnumSettingValue> Values { get; set; }
    }

    public sealed class FiscalRegisterPaymentType
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class FiscalRegisterTaxItem
    {
        public FiscalRegisterTaxItem(string id, bool isTaxable, bool isCalculated, decimal percent, string name)
        {
            Id = id;
            IsTaxable = isTaxable;
            IsCalculated = isCalculated;
            Percent = percent;
            Name = name;
        }

        public string Id { get; }
        public bool IsTaxable { get; }
        public bool IsCalculated { get; }
        public decimal Percent { get; }
        public string Name { get; }
    }

    public class DeviceSettings
    {
        public string Code { get; set; }
        public List<DeviceSetting> Settings { get; set; }
    }

    public sealed class CashRegisterSettings : DeviceSettings
    {
        public DeviceNumberSetting Font0Width { get; set; }
        public DeviceCustomEnumSetting OfdProtocolVersion { get; set; }
        public List<FiscalRegisterPaymentType> FiscalRegisterPaymentTypes { get; set; }
        public List<FiscalRegisterTaxItem> FiscalRegisterTaxItems { get; set; }
    }
}
