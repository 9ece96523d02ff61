// Stand-in of the register device (the "terminal") that the plugin sends its fiscal operations to: it listens
// on 127.0.0.1, takes one request per connection in the framing of the plugin's Transport, keeps a register's
// plain state and writes what it prints or shows to its output. It is no fiscal register.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace KkmDevice
{
    public sealed class RegisterDevice : IDisposable
    {
        private const int Sender = 514;
        private const int Version = 14;

        private readonly TcpListener listener;
        private readonly TextWriter output;

        private bool sessionOpen;
        private int session;
        private decimal cashSum;
        private decimal totalIncomeSum;
        private int documentNumber;
        private int saleNumber;
        private int billNumber;
        private bool drawerOpen;
        /// <summary>
        /// The session's VAT totals: per TaxId, its percent and the taxable sum.
        /// </summary>
        private readonly Dictionary<string, (decimal Percent, decimal Sum)> sessionVat = new Dictionary<string, (decimal Percent, decimal Sum)>();

        /// <summary>
        /// Starts listening on 127.0.0.1 at the port (0: a free one, see Port).
        /// </summary>
        public RegisterDevice(int port, TextWriter output)
        {
            this.output = output;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Answer(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private void Answer(Stream stream)
        {
            byte[] preamble = Read(stream, 8);
            string text = Encoding.Unicode.GetString(Read(stream, BinaryPrimitives.ReadInt32BigEndian(Read(stream, 4))));
            var reply = new MemoryStream();
            try
            {
                string result = Handle(BinaryPrimitives.ReadUInt16BigEndian(preamble), BinaryPrimitives.ReadUInt16BigEndian(preamble.AsSpan(2)),
                    BinaryPrimitives.ReadUInt16BigEndian(preamble.AsSpan(4)), text);
                WriteWord(reply, 1);
                WriteWord(reply, 1);
                WriteText(reply, result);
            }
            catch (Exception e)
            {
                int code = e is DeviceException ? ((DeviceException)e).Code : 4;
                WriteWord(reply, 0);
                WriteDWord(reply, 4);
                WriteDWord(reply, code);
                WriteText(reply, e.Message);
            }
            stream.Write(reply.ToArray());
        }

        private string Handle(int sender, int version, int method, string text)
        {
            if (sender != Sender)
                throw new DeviceException(1, "Неверный отправитель " + sender);
            if (version != Version)
                throw new DeviceException(2, "Неверная версия протокола " + version);
            switch (method)
            {
                case 1:
                case 2:
                    XElement shown = XElement.Parse(text);
                    output.WriteLine("display " + shown.Name + ": " + string.Join(", ", shown.Attributes().Select(a => a.Name + "=" + a.Value)));
                    return "";
                case 18:
                    output.WriteLine("print: " + text);
                    return "";
                case 3:
                    XElement command = XElement.Parse(text);
                    // Answers with the command's name and each parameter as a Name=Value line,
                    // without carrying out any command; a real register runs the command it is
                    // sent.
                    return new XElement("DirectIoResult", new XAttribute("Message", (string)command.Attribute("Name")),
                        command.Descendants("Parameter").Select(p => new XElement("Line", new XAttribute("Value", p.Attribute("Name")?.Value + "=" + p.Attribute("Value")?.Value))))
                        .ToString(SaveOptions.DisableFormatting);
                case 7:
                    if (sessionOpen)
                        throw new DeviceException(10, "Смена уже открыта");
                    sessionOpen = true;
                    session++;
                    documentNumber++;
                    return "";
                case 10:
                case 12:
                    return Result(null);
                case 11:
                    RequireSession();
                    sessionOpen = false;
                    documentNumber++;
                    string report = Result(Totalizers("DailyVatTotalizers", sessionVat));
                    sessionVat.Clear();
                    return report;
                case 4:
                    billNumber++;
                    return Result(null);
                case 5:
                    return Cheque(XElement.Parse(text));
                case 6:
                    RequireSession();
                    cashSum += Number(XElement.Parse(text), "CashSum");
                    documentNumber++;
                    return "";
                case 19:
                    string code = (string)XElement.Parse(text).Element("ChequeSale")?.Element("Ffd12")?.Attribute("MarkingCode");
                    if (string.IsNullOrEmpty(code))
                        throw new DeviceException(13, "Нет кода маркировки");
                    // Any non-empty marking code gets this same fixed answer, whereas a real
                    // register checks the code it is given.
                    return "<CheckFfd12MarkingResult IsOnlineValidationError=\"false\" MarkingCodeType=\"1\" MarkingParseResult=\"0\" LocalValidateResult=\"1\""
                        + " OnlineValidateResult=\"1\" ItemStatusCode=\"1\" ItemProcessCode=\"0\"/>";
                case 8:
                case 9:
                    decimal sum = Number(XElement.Parse(text), "Sum");
                    if (method == 9 && sum > cashSum)
                        throw new DeviceException(12, "Недостаточно наличных в кассе");
                    cashSum += method == 8 ? sum : -sum;
                    documentNumber++;
                    return Result(null);
                case 13:
                    return "<CashRegisterDriverParameters Font0Width=\"48\" Font1Width=\"24\" Font2Width=\"32\" CanPrintText=\"true\""
                        + " IsBillTaskSupported=\"true\" IsRegisterStatusSupported=\"true\"/>";
                case 14:
                    return new XElement("CashRegisterStatus", new XAttribute("SessionStatus", sessionOpen ? 1 : 0),
                        new XAttribute("HaveRegisterDateTime", "true"), new XAttribute("RegisterDateTime", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)),
                        new XAttribute("OfdBufferedDocuments", documentNumber)).ToString();
                case 16:
                    return drawerOpen ? "true" : "false";
                case 17:
                    drawerOpen = true;
                    output.WriteLine("drawer opened");
                    return "";
                default:
                    throw new DeviceException(3, "Неизвестный метод " + method);
            }
        }

        /// <summary>
        /// A sale or, with IsRefund, a refund: the cash payments move the cash sum, all payments the total
        /// income, and the sales' sums go to the session's VAT totals.
        /// </summary>
        private string Cheque(XElement cheque)
        {
            RequireSession();
            decimal sign = (string)cheque.Attribute("IsRefund") == "true" ? -1 : 1;
            decimal cash = cheque.Element("CashPayments").Elements().Sum(p => Number(p, "Sum"));
            cashSum += sign * cash;
            totalIncomeSum += sign * (cash + cheque.Element("CardPayments").Elements().Sum(p => Number(p, "Sum")));
            saleNumber++;
            documentNumber++;
            var vat = cheque.Element("Sales").Elements().GroupBy(sale => (string)sale.Attribute("TaxId"))
                .ToDictionary(g => g.Key, g => (Number(g.First(), "Vat"), g.Sum(sale => Number(sale, "Sum"))));
            foreach (var tax in vat)
            {
                sessionVat.TryGetValue(tax.Key, out var total);
                sessionVat[tax.Key] = (tax.Value.Item1, total.Sum + sign * tax.Value.Item2);
            }
            return Result(Totalizers("ChequeVatTotalizers", vat));
        }

        private static XElement Totalizers(string name, Dictionary<string, (decimal Percent, decimal Sum)> vat)
        {
            return new XElement(name, vat.Select(tax => new XElement("CashRegisterVatData", new XAttribute("TaxId", tax.Key),
                new XAttribute("TaxPercent", Money(tax.Value.Percent)), new XAttribute("HaveTaxableSum", "true"), new XAttribute("TaxableSum", Money(tax.Value.Sum)),
                new XAttribute("HaveTaxAmount", "true"),
                new XAttribute("TaxAmount", Money(Math.Round(tax.Value.Sum * tax.Value.Percent / (100 + tax.Value.Percent), 2, MidpointRounding.AwayFromZero))))));
        }

        private void RequireSession()
        {
            if (!sessionOpen)
                throw new DeviceException(11, "Смена не открыта");
        }

        private string Result(XElement totalizers)
        {
            // The serial number is the same in every reply, whereas a real register reports its
            // own.
            return new XElement("CashRegisterResult", new XAttribute("Success", "true"), new XAttribute("CashSum", Money(cashSum)),
                new XAttribute("TotalIncomeSum", Money(totalIncomeSum)), new XAttribute("Session", session), new XAttribute("SerialNumber", "KKM-STAND-IN"),
                new XAttribute("DocumentNumber", documentNumber), new XAttribute("SaleNumber", saleNumber), new XAttribute("BillNumber", billNumber),
                new XAttribute("RtcDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)), totalizers)
                .ToString(SaveOptions.DisableFormatting);
        }

        private static decimal Number(XElement element, string name)
        {
            return decimal.Parse(((string)element.Attribute(name) ?? "0").Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        private static string Money(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static byte[] Read(Stream stream, int count)
        {
            var bytes = new byte[count];
            stream.ReadExactly(bytes);
            return bytes;
        }

        private static void WriteWord(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        private static void WriteDWord(Stream stream, int value)
        {
            var bytes = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(bytes, value);
            stream.Write(bytes);
        }

        private static void WriteText(Stream stream, string text)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            WriteDWord(stream, bytes.Length);
            stream.Write(bytes);
        }

        private sealed class DeviceException : Exception
        {
            public DeviceException(int code, string message) : base(message)
            {
                Code = code;
            }

            public int Code { get; }
        }
    }
}
