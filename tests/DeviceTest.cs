/*
 * Base class for the xUnit tests. xUnit makes a new instance for each test and calls Dispose after
 * it, so each test gets its own device, captured output and register. The constructor sets the
 * culture first. It then starts a RegisterDevice on port 0 and reads Device.Port back. The
 * register is built from Settings with that port, so it always targets the port the device
 * actually took.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using braratro;
using KkmDevice;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;

/// <summary>
/// A register made by the factory as the plugin makes it, pointed at a new device stand-in on a free port,
/// with the front's Russian culture.
/// </summary>
public abstract class DeviceTest : IDisposable
{
    protected readonly StringWriter DeviceOutput = new StringWriter();
    protected readonly RegisterDevice Device;
    protected readonly ICashRegister Register;
    protected readonly IUser Cashier = new TestCashier();

    protected DeviceTest()
    {
        // Tests that expect comma decimals in the device output, such as "90,00", depend on this
        // culture.
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        Device = new RegisterDevice(0, DeviceOutput);
        Register = new EvoKKMFactory().Create(Guid.NewGuid(), Settings(Device.Port));
    }

    /// <summary>
    /// Also used with ports that have no device behind them; the Port setting only accepts 1 to
    /// 65535.
    /// </summary>
    protected static CashRegisterSettings Settings(int port)
    {
        return new CashRegisterSettings
        {
            Settings = new List<DeviceSetting>
            {
                new DeviceStringSetting("IP", "IP") { Value = "127.0.0.1" },
                new DeviceNumberSetting(1, 65535, port, DeviceNumberSettingKind.Integer, "Port", "Port")
            }
        };
    }

    public void Dispose()
    {
        // Only the device is disposed here.
        Device.Dispose();
    }

    /// <summary>
    /// Fixed employee data; only Id differs between instances.
    /// </summary>
    private sealed class TestCashier : IUser
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; } = "Иванова";
        public string Code { get; } = "7";
        public string Card { get; } = "";
        public string CellPhone { get; } = "";
        public string TaxpayerId { get; } = "7701234567";
        public string InsuranceNumber { get; } = "";
        public bool IsSessionOpen { get; } = true;
        public UserType Type { get; } = UserType.Employee;
    }

    /// <summary>
    /// Number is settable so a test can pass its own cafe shift number to DoZReport.
    /// </summary>
    protected sealed class CafeSession : ICafeSession
    {
        public Guid Id { get; } = Guid.NewGuid();
        public int Number { get; set; }
    }
}
