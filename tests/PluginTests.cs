using System;
using System.IO;
using System.Linq;
using braratro;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Settings;
using Xunit;
using Zaltato.braratroIntegration;

// The plugin logs to the console, which some tests read.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    [Fact]
    public void StartMeetsRefusedLicenceThenShutsDown()
    {
        // Building the plugin runs its start, so disposing at once is enough to capture the whole
        // start and shutdown in the log.
        var log = Log(() => new braratroPlugin().Dispose());
        var warning = log.IndexOf("WARN: No licence for module 21043518");
        Assert.True(warning >= 0, log);
        // Searching from the warning's position proves the shutdown is logged after the warning,
        // not just somewhere in the log.
        Assert.True(log.IndexOf("Plugin is shut down", warning) > warning, log);
    }

    /// <summary>
    /// What the front's log (the console) gets while the action runs.
    /// </summary>
    internal static string Log(Action action)
    {
        var output = new StringWriter();
        // Console.Out is process-wide, which is why parallel tests are disabled for this assembly.
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so a throwing action never leaves later tests writing into this
            // writer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void DefaultSettingsAndCreate()
    {
        var factory = new EvoKKMFactory();
        var settings = (CashRegisterSettings)factory.DefaultDeviceSettings;
        Assert.Equal("Zaltato Fiscal KKM", settings.Code);
        Assert.Equal("0.0.0.0", ((DeviceStringSetting)settings.Settings.Single(s => s.Name == "IP")).Value);
        Assert.Equal(54345m, ((DeviceNumberSetting)settings.Settings.Single(s => s.Name == "Port")).Value);
        // The default width, 32, must lie inside its own range of 10 to 100.
        Assert.Equal(new decimal?[] { 32, 10, 100 }, new[] { settings.Font0Width.Value, settings.Font0Width.MinValue, settings.Font0Width.MaxValue });
        Assert.Equal("1.2", settings.OfdProtocolVersion.Values.Single(v => v.IsDefault).Name);
        Assert.Equal(5, settings.FiscalRegisterPaymentTypes.Count);
        Assert.Equal(10, settings.FiscalRegisterTaxItems.Count);

        var id = Guid.NewGuid();
        Assert.Equal(id, factory.Create(id, settings).DeviceId);
        Assert.Throws<ArgumentNullException>(() => factory.Create(id, null));
    }

    [Fact]
    public void DeviceInfoAndQueryInfoWithoutDevice()
    {
        var factory = new EvoKKMFactory();
        var settings = (CashRegisterSettings)factory.DefaultDeviceSettings;
        var register = factory.Create(Guid.NewGuid(), settings);

        var info = register.GetDeviceInfo();
        Assert.Equal(State.Running, info.State);
        Assert.Same(settings, info.Settings);
        var query = register.GetQueryInfo();
        // Assert.Equal compares sequences in order, so the order of ids is checked as well.
        Assert.Equal(new[] { "CASH", "ELECTRON", "CREDIT", "ADVANCE", "COUNTEROFFER" }, query.PaymentTypesInfo.Select(p => p.Id));
        Assert.Equal(new[] { "Z", "D", "B", "N", "DC", "BC" }, query.TaxesInfo.Select(t => t.Id));
        Assert.Throws<ArgumentNullException>(() => register.Setup(null));
    }

    [Fact]
    public void AttrSkipsValueOfTypeWithoutConverter()
    {
        // A long value has no converter, so the attribute is dropped and the tag closes empty.
        Assert.Equal("<T/>", new XmlBuilder().Tag("T").Attr(1L, "Long").End().ToString());
    }
}
