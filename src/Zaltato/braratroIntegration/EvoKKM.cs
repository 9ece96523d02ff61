/*
 * Implements the front-end cash register device interface by turning each call into one request
 * over a Transport. Most methods pass their task to Models to build a request string, then send it
 * through Transport.Request with protocol version 14 and a fixed numeric method id. A result of 0
 * lets the answer string be parsed back by a Models parse method, and any other code is turned
 * into an exception by throwError. The IP and Port device settings are copied into the TCP
 * transport at construction and again in Setup. Request opens and closes its own connection on
 * every call, so Start and Stop hold no link to the terminal.
 */
using Zaltato.braratroIntegration;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaltato.braratroIntegration
{

    // контрол ККМ - оболочка для Transport
    sealed class EvoKKM : MarshalByRefObject, Resto.Front.Api.Devices.ICashRegister
    {
        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so the host's proxy is not
        /// disconnected when a lease runs out.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        /// <summary>
        /// Sent as the version word in every request preamble, after the sender code and before the
        /// method id.
        /// </summary>
        private const int VERSION = 14;
        private readonly Guid deviceId;
        /// <summary>
        /// One transport per device instance. Its host is unset and its port is -1 until
        /// setSettings copies values in, and with no valid port Open fails, so every request
        /// returns the connection error.
        /// </summary>
        private Transport transport = new TcpIpTransport();
        /// <summary>
        /// Kept so GetDeviceInfo can report the settings in force; setSettings replaces it.
        /// </summary>
        private CashRegisterSettings cashRegisterSettings;

        public EvoKKM(Guid deviceId, CashRegisterSettings cashRegisterSettings)
        {
            this.deviceId = deviceId;
            // Registers the string form XmlBuilder uses for each value type, before setSettings
            // runs. Decimals and doubles get two decimals, so 12.5 becomes "12.50", and booleans
            // become lowercase words. Enums such as TaxationSystem are written as their integer
            // value, DateTime as "yyyy-MM-dd HH:mm:ss", and TimeSpan as total seconds, so 1 min 30
            // s becomes "90.00". These registrations run again on every construction.
            XmlBuilder.AddConverter<decimal>(new XmlBuilder.Xml(d => ((decimal)d).ToString("F2")));
            XmlBuilder.AddConverter<string>(new XmlBuilder.Xml(s => (string)s));
            XmlBuilder.AddConverter<int>(new XmlBuilder.Xml(i => ((int)i).ToString()));
            XmlBuilder.AddConverter<double>(new XmlBuilder.Xml(d => ((double)d).ToString("F2")));
            XmlBuilder.AddConverter<bool>(new XmlBuilder.Xml(b => ((bool)b) ? "true" : "false"));
            XmlBuilder.AddConverter<Guid>(new XmlBuilder.Xml(g => ((Guid)g).ToString()));
            XmlBuilder.AddConverter<TaxationSystem>(new XmlBuilder.Xml(ts => ((int)ts).ToString()));
            XmlBuilder.AddConverter<DateTime>(new XmlBuilder.Xml(dt => ((DateTime)dt).ToString("yyyy-MM-dd' 'HH:mm:ss")));
			XmlBuilder.AddConverter<TimeSpan>(new XmlBuilder.Xml(ts => ((TimeSpan)ts).TotalSeconds.ToString("F2")));
            XmlBuilder.AddConverter<CorrectionDocumentType>(new XmlBuilder.Xml(cdt => ((int)cdt).ToString()));
            XmlBuilder.AddConverter<CorrectionReasonEnum>(new XmlBuilder.Xml(cre => ((int)cre).ToString()));
            setSettings(cashRegisterSettings);
        }

        /// <summary>
        /// Looks up the entries named exactly "IP" and "Port" and pushes them into the transport. A
        /// missing entry leaves the transport's previous value in place. The port's numeric value
        /// is cast to int, dropping any fraction, so 9100.0 becomes "9100", which
        /// TcpIpTransport.SetParam parses back to an int.
        /// </summary>
        private void setSettings(CashRegisterSettings cashRegisterSettings)
        {
            this.cashRegisterSettings = cashRegisterSettings;
            var ip = cashRegisterSettings.Settings.Find(it => "IP".Equals(it.Name));
            if (ip != null)
                transport.SetParam("IP", ((DeviceStringSetting)ip).Value);
            var port = cashRegisterSettings.Settings.Find(it => "Port".Equals(it.Name));
            if (port != null)
                transport.SetParam("Port", ((int)((DeviceNumberSetting)port).Value.Value).ToString());
        }

        public Guid DeviceId
        {
            get { return deviceId; }
        }

        /// <summary>
        /// Fixed text used only to label the lifecycle log lines in Start, Stop, Setup and
        /// RemoveDevice.
        /// </summary>
        public string DeviceName
        {
            get { return "Zaltato devicename"; }
        }

        /// <summary>
        /// Method id 1. Sends the idle time built by Models and reads no answer data, so only the
        /// result code matters; a nonzero code throws from throwError.
        /// </summary>
        public void CustomerDisplayIdle(TimeSpan timeToIdle)
        {
            PluginContext.Log.Info("start CustomerDisplayIdle");
            try
            {
                String line = Models.build(timeToIdle);

                String outParams;
                int result = transport.Request(VERSION, 1, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end CustomerDisplayIdle");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in CustomerDisplayIdle: " + e.Message);
                // Every public method ends with this pattern: it logs a warning with the message
                // and rethrows the same object. That object can be the terminal's own error text
                // thrown by Transport.ReadAnswer or the text built by throwError.
                throw e;
            }
        }

        /// <summary>
        /// Method id 2. Sends the display task and checks only the result code.
        /// </summary>
        public void CustomerDisplayText(CustomerDisplayTextTask task)
        {
            PluginContext.Log.Info("start CustomerDisplayText");
            try
            {
                String line = Models.build(task);

                String outParams;
                int result = transport.Request(VERSION, 2, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end CustomerDisplayText");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in CustomerDisplayText: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 3. On code 0 the answer string is parsed into a DirectIoResult; any other code
        /// reaches throwError, which throws for every nonzero value.
        /// </summary>
        public DirectIoResult DirectIo(CommandExecute execute)
        {
            PluginContext.Log.Info("start DirectIo");
            try
            {
                String line = Models.build(execute);

                string outParams;
                int result = transport.Request(VERSION, 3, line, out outParams);
                // Only code 0 carries an answer string; on the other paths outParams is left null
                // by Transport.Request, so it is parsed only here.
                if (result == 0)
                {
                    var res = Models.parseDirectIoResult(outParams);
                    PluginContext.Log.Info("end DirectIo");
                    return res;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DirectIo");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DirectIo: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 4. The bill task is serialised by Models and, on code 0, the answer becomes a
        /// CashRegisterResult through Models.parseCashRegisterResult, the parser shared by all
        /// cheque, cash and report methods.
        /// </summary>
        public CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoBillCheque");
            try
            {
                String line = Models.build(billTask);
                string outParams;
                int result = transport.Request(VERSION, 4, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoBillCheque");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoBillCheque");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoBillCheque: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 5. Same flow as DoBillCheque but for a fiscal cheque task.
        /// </summary>
        public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoCheque");
            try
            {
                String line = Models.build(chequeTask);
                string outParams;
                int result = transport.Request(VERSION, 5, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoCheque");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoCheque");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoCheque: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 6. The correction is sent and only the result code is checked; no
        /// CashRegisterResult is returned.
        /// </summary>
        public void DoCorrection(CorrectionTask task, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoCorrection");
            try
            {
                String line = Models.build(task);

                String outParams;
                int result = transport.Request(VERSION, 6, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end DoCorrection");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoCorrection: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 7. The request string is built from the cashier alone, and only the result
        /// code is checked.
        /// </summary>
        public void DoOpenSession(IUser cashier, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoOpenSession");
            try
            {
                String line = Models.buildCashier(cashier);

                String outParams;
                int result = transport.Request(VERSION, 7, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end DoOpenSession");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoOpenSession: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 8. The payload from buildPayInOut is the same as DoPayOut's, so the terminal
        /// tells deposit from withdrawal only by the method id.
        /// </summary>
        public CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoPayIn");
            try
            {
                String line = Models.buildPayInOut(sum, cashier);
                string outParams;
                int result = transport.Request(VERSION, 8, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoPayIn");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoPayIn");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoPayIn: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Maps a transport result code to an exception; 0 is the single success value and returns
        /// quietly.
        /// </summary>
        private void throwError(int result)
        {
            if (result == 0)
            {
                return;
            }
            switch(result) {
                // A failed Open gets a user-facing message asking to check that the terminal is
                // reachable.
                case (int)ERRORS.eConnectionError : throw new Exception("Ошибка подключения к терминалу. Проверьте доступность терминала и повторите попытку.");
                // Any other code gets a message with the number and the enum member name, so a
                // preamble failure of -4 reads "Ошибка -4: ePreambuleWrite". A value with no enum
                // member prints its number a second time.
                default: throw new Exception("Ошибка " + result + ": " + (ERRORS)result); 
            }
        }

        /// <summary>
        /// Method id 9. Same payload as DoPayIn, parsed the same way on success.
        /// </summary>
        public CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoPayOut");
            try
            {
                String line = Models.buildPayInOut(sum, cashier);
                string outParams;
                int result = transport.Request(VERSION, 9, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoPayOut");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoPayOut");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoPayOut: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 10. The request carries only the cashier, and the answer is parsed as a
        /// CashRegisterResult.
        /// </summary>
        public CashRegisterResult DoXReport(IUser cashier, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoXReport");
            try
            {
                String line = Models.buildCashier(cashier);
                string outParams;
                int result = transport.Request(VERSION, 10, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoXReport");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoXReport");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoXReport: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 11. Unlike the X report, the request string also carries the cafe session and
        /// the printEklzReport flag.
        /// </summary>
        public CashRegisterResult DoZReport(ICafeSession cafeSession, IUser cashier, bool printEklzReport, IViewManager viewManager)
        {
            PluginContext.Log.Info("start DoZReport");
            try
            {
                String line = Models.buildCashier(cashier, cafeSession, printEklzReport);
                string outParams;
                int result = transport.Request(VERSION, 11, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult cashRegisterResult = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end DoZReport");
                    return cashRegisterResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end DoZReport");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in DoZReport: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 12. It takes no input, so an empty string is sent, which goes out as a size
        /// prefix of 0 with no data bytes.
        /// </summary>
        public CashRegisterResult GetCashRegisterData()
        {
            PluginContext.Log.Info("start GetCashRegisterData");
            try
            {
                String line = "";
                string outParams;
                int result = transport.Request(VERSION, 12, line, out outParams);
                if (result == 0)
                {
                    CashRegisterResult res = Models.parseCashRegisterResult(outParams);
                    PluginContext.Log.Info("end GetCashRegisterData");
                    return res;
                }
                throwError(result);
                PluginContext.Log.Info("end GetCashRegisterData");
                return null;
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in GetCashRegisterData: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 13. Also sends an empty argument, and on code 0 the answer is parsed into
        /// driver parameters.
        /// </summary>
        public CashRegisterDriverParameters GetCashRegisterDriverParameters()
        {
            PluginContext.Log.Info("start GetCashRegisterDriverParameters");
            try
            {
                String line = "";
                string outParams;
                int result = transport.Request(VERSION, 13, line, out outParams);
                if (result == 0)
                {
                    CashRegisterDriverParameters res = Models.parseCashRegisterDriverParameters(outParams);
                    PluginContext.Log.Info("end GetCashRegisterDriverParameters");
                    return res;
                }
                throwError(result);
                PluginContext.Log.Info("end GetCashRegisterDriverParameters");
                return null;
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in GetCashRegisterDriverParameters: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 14. The requested fields are sent as their integer enum values joined by
        /// commas, and the terminal's answer is parsed into a CashRegisterStatus.
        /// </summary>
        public CashRegisterStatus GetCashRegisterStatus(IReadOnlyCollection<CashRegisterStatusField> statusFields)
        {
            PluginContext.Log.Info("start GetCashRegisterStatus");
            try
            {
                StringBuilder line = new StringBuilder();
                foreach (CashRegisterStatusField f in statusFields)
                {
                    line.Append((int)f).Append(",");
                }
                var lineStr = line.ToString();
                // Drops the trailing comma: fields with values 1 and 3 build "1,3," and send
                // "1,3". With an empty collection the length becomes -1, Substring throws, and the
                // catch below logs and rethrows.
                lineStr = lineStr.Substring(0, lineStr.Length - 1);
                string outParams;
                int result = transport.Request(VERSION, 14, lineStr, out outParams);
                if (result == 0)
                {
                    CashRegisterStatus res = Models.parseCashRegisterStatus(outParams);
                    PluginContext.Log.Info("end GetCashRegisterStatus");
                    return res;
                }
                throwError(result);
                PluginContext.Log.Info("end GetCashRegisterStatus");
                return null;
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in GetCashRegisterStatus: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Answers locally without any transport call. It reports an empty supported-command list
        /// and fixed payment-type and tax tables.
        /// </summary>
        public QueryInfoResult GetQueryInfo()
        {
            PluginContext.Log.Info("start GetQueryInfo");
            try
            {
                QueryInfoResult res = new QueryInfoResult(new List<SupportedCommand>(), false);
                // The Id strings are the payment keys this device exposes to the front end; the
                // names are the Russian captions shown to users.
                res.PaymentTypesInfo = new List<FiscalRegisterPaymentType>() {
                    new FiscalRegisterPaymentType() {
                        Id = "CASH",
                        Name = "Наличными"              
                    },
                    new FiscalRegisterPaymentType() {
                        Id = "ELECTRON",
                        Name = "Электронными"
                    },
                    new FiscalRegisterPaymentType() {
                        Id = "CREDIT",
                        Name = "Кредит"
                    },
                    new FiscalRegisterPaymentType() {
                        Id = "ADVANCE",
                        Name = "Аванс"
                    },
                    new FiscalRegisterPaymentType() {
                        Id = "COUNTEROFFER",
                        Name = "Встречное предоставление"
                    } };
                // Fixed tax table of six entries, each with a code, two flags, a percent and a
                // caption; "N" and "Z" both carry a 0 percent.
                res.TaxesInfo = new List<FiscalRegisterTaxItem>()
                { 
                    new FiscalRegisterTaxItem("Z", false, false, 0, "НДС 0%"),
                    new FiscalRegisterTaxItem("D",false, false, 10, "НДС 10%"),
                    new FiscalRegisterTaxItem("B",false, false, 20, "НДС 20%"),
                    new FiscalRegisterTaxItem("N",false, false, 0, "Без НДС"),
                    new FiscalRegisterTaxItem("DC",false, true, 10, "НДС 10/110"),
                    new FiscalRegisterTaxItem("BC",false, true, 20, "НДС 20/120") };
                PluginContext.Log.Info("end GetQueryInfo");
                return res;
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in GetQueryInfo: " + e.Message);
                throw e;
            }

        }

        /// <summary>
        /// Method id 16. After throwError passes, the answer decides the state.
        /// </summary>
        public bool IsDrawerOpened()
        {
            PluginContext.Log.Info("start IsDrawerOpened");
            try
            {
                String line = "";
                string outParams;
                int result = transport.Request(VERSION, 16, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end IsDrawerOpened");
                // An ordinal, case-sensitive match: only the exact answer "true" means open, and
                // any other text, such as "True", is read as closed.
                return "true".Equals(outParams);
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in IsDrawerOpened: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 17. Sends only the cashier and checks the result code.
        /// </summary>
        public void OpenDrawer(IUser cashier, IViewManager viewManager)
        {
            PluginContext.Log.Info("start IsDrawerOpened");
            try
            {
                String line = Models.buildCashier(cashier);
                string outParams;
                int result = transport.Request(VERSION, 17, line, out outParams);
                throwError(result);
                PluginContext.Log.Info("end IsDrawerOpened");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in IsDrawerOpened: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 18. The text is sent as it stands, without Models. A null text makes
        /// WriteString fail, so the request returns the data-write code and throwError throws.
        /// </summary>
        public void PrintText(string text)
        {
            PluginContext.Log.Info("start PrintText");
            try
            {
                string outParams;
                int result = transport.Request(VERSION, 18, text, out outParams);
                throwError(result);
                PluginContext.Log.Info("end PrintText");
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in PrintText: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Method id 19. On code 0 the answer is parsed into the marking check result by Models.
        /// </summary>
        public CheckFfd12MarkingResult CheckFfd12Marking(CheckFfd12MarkingTask task)
        {
            PluginContext.Log.Info("start CheckFfd12Marking");
            try
            {
                String line = Models.build(task);
                string outParams;
                int result = transport.Request(VERSION, 19, line, out outParams);
                if (result == 0)
                {
                    CheckFfd12MarkingResult markingResult = Models.parseCheckFfd12MarkingResult(outParams);
                    PluginContext.Log.Info("end CheckFfd12Marking");
                    return markingResult;
                }
                else
                {
                    throwError(result);
                    PluginContext.Log.Info("end CheckFfd12Marking");
                    return null;
                }
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in CheckFfd12Marking: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Builds the status locally, without contacting the terminal: the state is always Running
        /// with a fixed comment, along with the settings object last stored.
        /// </summary>
        public DeviceInfo GetDeviceInfo()
        {
            PluginContext.Log.Info("start PrintText");
            try
            {
                DeviceInfo info = new DeviceInfo();
                info.State = Resto.Front.Api.Data.Device.State.Running;
                info.Comment = "Работает";
                info.Settings = cashRegisterSettings;

                PluginContext.Log.Info("end PrintText");
                return info;
            }
            catch (Exception e)
            {
                PluginContext.Log.Warn("exception in PrintText: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Only logs. No connection is opened here, because each request connects on its own.
        /// </summary>
        public void Start()
        {
            PluginContext.Log.InfoFormat("Device: '{0} ({1})' was started", DeviceName, deviceId);
        }

        public void Stop()
        {
            PluginContext.Log.InfoFormat("Device: '{0} ({1})' was stopped", DeviceName, deviceId);
        }


        /// <summary>
        /// The settings must be a CashRegisterSettings; any other DeviceSettings type fails the
        /// cast with an InvalidCastException. The new IP and port then apply from the next request
        /// on.
        /// </summary>
        public void Setup(Resto.Front.Api.Data.Device.Settings.DeviceSettings newSettings)
        {
            if (newSettings == null)
                throw new ArgumentNullException("newSettings");

            cashRegisterSettings = (CashRegisterSettings)newSettings;

            setSettings(cashRegisterSettings);

            PluginContext.Log.InfoFormat("Device: '{0} ({1})' was setup", DeviceName, deviceId);
        }

        /// <summary>
        /// Only logs; the transport holds no open socket between requests, so there is nothing to
        /// release.
        /// </summary>
        public void RemoveDevice()
        {
            PluginContext.Log.InfoFormat("Device: '{0} ({1})' was removed", DeviceName, deviceId);
        }
    }
}
