/*
 * Tests the register's lifecycle, shift, cash, status, drawer, printing, customer display and
 * DirectIo calls on the fixture's device. It also tests which error messages reach the caller.
 * Some tests build their own register instead of using the fixture's. One points at a free port
 * with nothing listening, to get a connection failure. Another points at a raw TCP peer that sends
 * back a fixed byte reply, to get transport error names. FreePort and the peer both use port 0 to
 * get a port the system assigns.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using braratro;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Xunit;

public class RegisterJobTests : DeviceTest
{
    [Fact]
    public void SetupTakesNewAddressAndLifeIsLogged()
    {
        // The new register first points at a port with no listener. The CashSum query only
        // succeeds because Setup switched it to the fixture's device.
        var log = PluginTests.Log(() =>
        {
            var register = new EvoKKMFactory().Create(Guid.NewGuid(), Settings(FreePort()));
            register.Start();
            register.Setup(Settings(Device.Port));
            Assert.Equal(0m, register.GetCashRegisterData().CashSum);
            register.Stop();
            register.RemoveDevice();
        });
        // Each lifecycle call must leave a log line containing "' was" and its word.
        foreach (var word in new[] { "started", "setup", "stopped", "removed" })
            Assert.Contains("' was " + word, log);
    }

    [Fact]
    public void Shift()
    {
        Register.DoOpenSession(Cashier, null);
        // The first shift on a new device is number 1.
        Assert.Equal(1, Register.DoXReport(Cashier, null).Session);
        // The cafe shift number 3 is passed in, yet the report gives the device's own shift number
        // 1.
        var z = Register.DoZReport(new CafeSession { Number = 3 }, Cashier, true, null);
        Assert.True(z.Success);
        Assert.Equal(1, z.Session);
        Register.DoOpenSession(Cashier, null);
        // After reopening, the device counts shift 2; the X-report also works with a null cashier.
        Assert.Equal(2, Register.DoXReport(null, null).Session);
    }

    [Fact]
    public void Cash()
    {
        Register.DoPayIn(100.50m, Cashier, null);
        // 100.50 + 20 = 120.50, then 120.50 − 30 = 90.50.
        Assert.Equal(120.50m, Register.DoPayIn(20, Cashier, null).CashSum);
        Assert.Equal(90.50m, Register.DoPayOut(30, Cashier, null).CashSum);
        Assert.Equal(90.50m, Register.GetCashRegisterData().CashSum);
        // The sum still reads 90.50 under the invariant culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(90.50m, Register.GetCashRegisterData().CashSum);
    }

    [Fact]
    public void RegisterFacts()
    {
        var parameters = Register.GetCashRegisterDriverParameters();
        // The driver parameters are fixed values and need no open shift.
        Assert.Equal(48, parameters.Font0Width);
        Assert.True(parameters.CanPrintText);
        Assert.False(parameters.ZeroCashOnClose);

        Register.DoOpenSession(Cashier, null);
        var status = Register.GetCashRegisterStatus(new[] { CashRegisterStatusField.SessionStatus, CashRegisterStatusField.RegisterDateTime });
        // Status 1 follows the DoOpenSession above; the device clock must be within one minute of
        // local time.
        Assert.Equal(1, status.SessionStatus);
        Assert.True(status.HaveRegisterDateTime);
        Assert.InRange(status.RegisterDateTime.Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        // OfdBufferedDocuments is asserted although it was not among the requested fields.
        Assert.Equal(1, status.OfdBufferedDocuments);
    }

    [Fact]
    public void Drawer()
    {
        // A new device starts with the drawer closed, and OpenDrawer changes what IsDrawerOpened
        // reports.
        Assert.False(Register.IsDrawerOpened());
        Register.OpenDrawer(Cashier, null);
        Assert.True(Register.IsDrawerOpened());
    }

    [Fact]
    public void PrintingAndDisplay()
    {
        Register.PrintText("Итого: 100,50");
        Register.CustomerDisplayText(new CustomerDisplayTextTask { TopLeft = "<&\">", BottomRight = "100,50", MaxShowTimeMillis = 5000 });
        Register.CustomerDisplayIdle(TimeSpan.FromSeconds(90));
        var shown = DeviceOutput.ToString();
        Assert.Contains("print: Итого: 100,50", shown);
        // The characters <&"> reach the device output unchanged, and the display fields appear in
        // this order and format.
        Assert.Contains("TopLeft=<&\">, BottomRight=100,50, MaxShowTimeMillis=5000", shown);
        // The 90-second idle time appears as "90,00", with the ru-RU decimal comma.
        Assert.Contains("Seconds=90,00", shown);
    }

    [Fact]
    public void DirectIo()
    {
        var execute = new CommandExecute { Name = "SetHeader" };
        execute.Parameters.Add(new CommandParameter { Name = "Line1", Value = "ООО \"Ромашка\"" });
        execute.Parameters.Add(new CommandParameter { Name = "Line2", Value = "<ИНН>" });
        var result = Register.DirectIo(execute);
        // The command name comes back as Message, and the parameters come back as Name=Value lines
        // in order, with quotes and angle brackets kept.
        Assert.Equal("SetHeader", result.Message);
        Assert.Equal(new[] { "Line1=ООО \"Ромашка\"", "Line2=<ИНН>" }, result.Document.Lines);
    }

    [Fact]
    public void UnreachableDeviceGivesConnectionMessage()
    {
        var register = new EvoKKMFactory().Create(Guid.NewGuid(), Settings(FreePort()));
        // Nothing listens on the free port, so the caller gets the fixed connection message and
        // not a "code: text" error.
        var e = Assert.Throws<Exception>(() => register.DoOpenSession(Cashier, null));
        Assert.Equal("Ошибка подключения к терминалу. Проверьте доступность терминала и повторите попытку.", e.Message);
    }

    [Fact]
    public void DeviceErrorReplyGivesCodeAndText()
    {
        Register.DoOpenSession(Cashier, null);
        // A second open on the same shift gives error 10.
        Assert.Equal("10: Смена уже открыта", Assert.Throws<Exception>(() => Register.DoOpenSession(Cashier, null)).Message);
        // A pay-out of 1 from an empty drawer gives error 12.
        Assert.Equal("12: Недостаточно наличных в кассе", Assert.Throws<Exception>(() => Register.DoPayOut(1, Cashier, null)).Message);
    }

    [Theory]
    [InlineData(new byte[] { 0, 1, 0, 2 }, false, "Ошибка -6: eInvalidOutputParamsCount")]
    [InlineData(new byte[] { 0, 1, 0, 1, 0, 0, 0, 100 }, true, "Ошибка -2: eDataRead")]
    public async Task OtherTransportCodeGivesItsName(byte[] reply, bool reset, string message)
    {
        // A peer that answers with two arguments where the protocol has one, or resets the
        // connection in the middle of the payload.
        var peer = new TcpListener(IPAddress.Loopback, 0);
        peer.Start();
        // The peer reads the whole request first. It takes a 12-byte header whose last four bytes
        // give the payload length, big-endian, then reads that many bytes. Only then does it write
        // the reply.
        var answer = Task.Run(() =>
        {
            using (var client = peer.AcceptTcpClient())
            {
                var stream = client.GetStream();
                var head = new byte[12];
                stream.ReadExactly(head);
                stream.ReadExactly(new byte[BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(8))]);
                stream.Write(reply);
                // Close(0) drops the connection with a reset instead of a normal shutdown.
                if (reset)
                    client.Client.Close(0);
            }
        });
        // Port 0 above let the system pick the port, which is read back here.
        var register = new EvoKKMFactory().Create(Guid.NewGuid(), Settings(((IPEndPoint)peer.LocalEndpoint).Port));
        Assert.Equal(message, Assert.Throws<Exception>(() => register.GetCashRegisterData()).Message);
        // Awaiting the peer task makes any exception from the peer fail the test.
        await answer;
        peer.Stop();
    }

    private static int FreePort()
    {
        // The system assigns a port, and the listener stops right away, so nothing listens on it
        // when a test connects. Another process can still take the port in between.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
