/*
 * Converts cash-register tasks and cashier data from the front API into XML strings with
 * XmlBuilder, and parses XML replies back into result, status and driver-parameter objects. The
 * build methods open a root tag, let the private fillFrom overloads append attributes and nested
 * child tags, then close the root and return the text. The parse methods load the reply into an
 * XmlDocument and read attributes of its root element through the read helpers, which turn a
 * missing or malformed attribute into null, false or a default instead of an exception. A value
 * becomes an attribute only if XmlBuilder has a converter registered for its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;

namespace Zaltato.braratroIntegration
{
    internal class Models
    {
        /// <summary>
        /// A ',' is read as '.', culture-free. A missing attribute makes readString return null, and
        /// the Replace on that null throws. The throw is caught, so the result is null.
        /// </summary>
        public static double? readDouble(XmlNode xml, string name)
        {
            try
            {
                return double.Parse(readString(xml, name).Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Parses with the current culture's integer rules. A missing attribute (int.Parse then
        /// gets null), text such as "12.5", or a value beyond the Int32 range all fall into the
        /// catch and return def; parseCashRegisterDriverParameters passes -1 this way.
        /// </summary>
        public static int readInt(XmlNode xml, string name, int def)
        {
            try
            {
                return int.Parse(readString(xml, name));
            }
            catch (Exception )
            {
                return def;
            }
        }

        /// <summary>
        /// A ',' is turned into '.' before parsing culture-free, so "12,50" is parsed as "12.50".
        /// A missing attribute gives null.
        /// </summary>
        public static decimal? readDecimal(XmlNode xml, string name)
        {
            try
            {
                return decimal.Parse(readString(xml, name).Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch (Exception )
            {
                // Text that is not a number, such as "abc", or a value outside the decimal range
                // also ends up here as null.
                return null;
            }
        }

        /// <summary>
        /// Parses the same way as the overload that takes a default, but failure gives null, so a
        /// caller can tell an absent value from a real 0.
        /// </summary>
        public static int? readInt(XmlNode xml, string name)
        {
            try
            {
                return int.Parse(readString(xml, name));
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the current culture's date formats, so the same text can parse differently under
        /// other regional settings; missing or unparseable text gives null.
        /// </summary>
        public static DateTime? readDateTime(XmlNode xml, string name)
        {
            try
            {
                return DateTime.Parse(readString(xml, name));
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Looks only at attributes, never at child elements or text. A node with no attribute
        /// collection, such as a text node, has null Attributes, so the access throws and is
        /// caught, giving null just like a missing attribute.
        /// </summary>
        public static string readString(XmlNode xml, string name)
        {
            try
            {
                XmlNode attrItem = xml.Attributes.GetNamedItem(name);
                if(attrItem != null)
                    return attrItem.Value;
                return null;
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts only the three exact spellings true, True and TRUE; anything else, including
        /// "1", "yes" or a missing attribute, gives false. readString catches its own errors, so as
        /// written this never returns null.
        /// </summary>
        public static bool? readBool(XmlNode xml, string name)
        {
            try
            {
                string s = readString(xml, name);
                return "true".Equals(s) || "True".Equals(s) || "TRUE".Equals(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// How the TimeSpan appears in the Seconds attribute depends entirely on the converter
        /// registered for TimeSpan; with none, the element is written without that attribute.
        /// </summary>
        public static string build(TimeSpan customerDisplayIdle)
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("CustomerDisplayIdle").Attr(customerDisplayIdle, "Seconds").End();
            return builder.ToString();
        }

        public static string build(CustomerDisplayTextTask task)
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("CustomerDisplayTextTask").Attr(task.TopLeft, "TopLeft").Attr(task.TopRight, "TopRight").Attr(task.BottomLeft, "BottomLeft")
                .Attr(task.BottomRight, "BottomRight").Attr(task.MaxShowTimeMillis, "MaxShowTimeMillis").End();
            return builder.ToString();
        }

        /// <summary>
        /// Produces CommandExecute, then Parameters, then one Parameter per entry. With no
        /// parameters, Parameters still appears, as a self-closing tag.
        /// </summary>
        public static string build(CommandExecute execute)
        {
            XmlBuilder xml = new XmlBuilder();
            xml.Tag("CommandExecute").Attr(execute.Name, "Name").Tag("Parameters");
            execute.Parameters.ForEach(it => xml.Tag("Parameter").Attr(it.Name, "Name").Attr(it.Value, "Value").End());
            // Closes Parameters; the next End closes CommandExecute, because XmlBuilder always
            // ends the most recently opened tag.
            xml.End();
            xml.End();
            return xml.ToString();
        }

        /// <summary>
        /// Each child node of the root adds one line, in document order; a child with no Value
        /// attribute, or a node with no attributes at all, adds a null line. Malformed XML makes
        /// LoadXml throw, and nothing here catches it.
        /// </summary>
        public static DirectIoResult parseDirectIoResult(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.DocumentElement;
            DirectIoResult result = new DirectIoResult();
            result.Message = element.GetAttribute("Message");
            XmlNodeList nodeList = element.ChildNodes;
            for(int i=0;i<nodeList.Count;i++)
            {
                result.Document.Lines.Add(readString(nodeList[i], "Value"));
            }
            return result;
        }

        /// <summary>
        /// Only appends attributes, so callers must invoke it right after their own Tag and before
        /// any child Tag, while the start tag is still open.
        /// </summary>
        private static void fillFrom(XmlBuilder xml, CashRegisterTask cashRegisterTask)
        {
            xml.
                Attr(cashRegisterTask.Id, "Id").
                Attr(cashRegisterTask.CashierName, "CashierName").
                Attr(cashRegisterTask.CashierId, "CashierId").
                Attr(cashRegisterTask.CashierTaxpayerId, "CashierTaxpayerId");
        }

        /// <summary>
        /// Writes a whole Cashier child element, or nothing when cashier is null. Type is cast to
        /// int so the enum goes out as a number through the int converter.
        /// </summary>
        private static void fillFrom(XmlBuilder xml, IUser cashier)
        {
            if(cashier != null)
            {
                xml.Tag("Cashier");
                xml.Attr(cashier.Name, "Name").
                    Attr(cashier.TaxpayerId, "TaxId").
                    Attr(cashier.Card, "Card").
                    Attr(cashier.CellPhone, "CellPhone").
                    Attr(cashier.Code, "Code").
                    Attr(cashier.Id, "Id").
                    Attr(cashier.InsuranceNumber, "InsuranceNumber").
                    Attr(cashier.IsSessionOpen, "IsSessionOpen").
                    Attr((int)cashier.Type, "Type").
                    End();
            }
        }

        /// <summary>
        /// All bill attributes are written before Tag("Sales"), because opening that child closes
        /// the parent start tag and any later Attr would no longer land inside it.
        /// </summary>
        private static void fillFrom(XmlBuilder xml, BillTask billTask)
        {
            xml.Attr(billTask.PrintArticle, "PrintArticle")
			    .Attr(billTask.PrintVat, "PrintVat")
			    .Attr(billTask.TableNumber, "TableNumber")
			    .Attr(billTask.OrderNumber, "OrderNumber")
			    .Attr(billTask.TableNumberLocalized, "TableNumberLocalized")
			    .Attr(billTask.IncreaseSum, "IncreaseSum")
			    .Attr(billTask.DiscountSum, "DiscountSum")
			    .Attr(billTask.ResultSum, "ResultSum")
			    .Attr(billTask.IncreasePercent, "IncreasePercent")
			    .Attr(billTask.DiscountPercent, "DiscountPercent")
			    .Attr(billTask.CancellingSaleNumber, "CancellingSaleNumber")
			    .Attr(billTask.IsCancellation, "IsCancellation")
                .Attr(billTask.IsRefund, "IsRefund")
			    .Attr(billTask.TextAfterCheque, "TextAfterCheque")
			    .Attr(billTask.TextBeforeCheque, "TextBeforeCheque")
                .Attr(billTask.OrderId, "OrderId");
            xml.Tag("Sales");
            // Each sale becomes its own ChequeSale element; with no sales, Sales is written as a
            // self-closing tag.
            billTask.Sales.ForEach(cs => fillFrom(xml, cs));
            xml.End();
        }

        public static String build(CorrectionTask task)
        {
            XmlBuilder xml = new XmlBuilder();
            xml.Tag("CorrectionTask");
            fillFrom(xml, task);
            xml.Attr(task.DocumentType, "DocumentType").
                Attr(task.CorrectionReason, "CorrectionReason").
                Attr(task.CashSum, "CashSum").
                Attr(task.NonCashSum, "NonCashSum").
                Attr(task.PrepaymentSum, "PrepaymentSum").
                Attr(task.CreditSum, "CreditSum").
                Attr(task.ConsiderationSum, "ConsiderationSum").
                Attr(task.DocumentDateTime, "DocumentDateTime").
                Attr(task.DocumentNumber, "DocumentNumber").
                Attr(task.DocumentName, "DocumentName").
                Attr(task.TaxationSystem, "TaxationSystem");
            xml.Tag("VatSum");
            task.VatSum.ForEach(it => xml.Tag("CashRegisterVatData")
                .Attr(it.HaveTaxableSum, "HaveTaxableSum")
                .Attr(it.HaveTaxAmount, "HaveTaxAmount")
                .Attr(it.IsCalculated, "IsCalculated")
                .Attr(it.IsTaxable, "IsTaxable")
                .Attr(it.TaxableSum, "TaxableSum")
                .Attr(it.TaxAmount, "TaxAmount")
                .Attr(it.TaxId, "TaxId")
                .Attr(it.TaxName, "TaxName")
                .Attr(it.TaxPercent, "TaxPercent")
                .End());
            // The first End closes VatSum and the second closes CorrectionTask.
            xml.End();
            xml.End();
            return xml.ToString();
        }

        public static String build(CheckFfd12MarkingTask task)
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("CheckFfd12MarkingTask");
            builder.Attr(task.CashierId, "CashierId").
                Attr(task.CashierName, "CashierName").
                Attr(task.CashierTaxpayerId, "CashierTaxpayerid").
                Attr(task.Id, "Id");
            // Added after every root attribute, since nesting the ChequeSale child closes the
            // CheckFfd12MarkingTask start tag.
            fillFrom(builder, task.ChequeSale);
            builder.End();
            return builder.ToString();
        }

        /// <summary>
        /// Writes one complete ChequeSale element and closes it itself, so callers add no End of
        /// their own. TransferType is cast to int so the enum is written as a number.
        /// </summary>
        private static void fillFrom(XmlBuilder xml, ChequeSale chequeSale)
        {
            xml.Tag("ChequeSale").Attr(chequeSale.ItemCategory, "ItemCategory")
                .Attr((int)chequeSale.TransferType, "TransferType")
                .Attr(chequeSale.Increase, "Increase")
                .Attr(chequeSale.Discount, "Discount")
                .Attr(chequeSale.CommodityCode, "CommodityCode")
                .Attr(chequeSale.CommodityMark, "CommodityMark")
                .Attr(chequeSale.TaricCode, "TaricCode")
                .Attr(chequeSale.TaxId, "TaxId")
                .Attr(chequeSale.Comment, "Comment")
                .Attr(chequeSale.IsTaxable, "IsTaxable")
                .Attr(chequeSale.GtinCode, "GtinCode")
                .Attr(chequeSale.Sum, "Sum")
                .Attr(chequeSale.DiscountSum, "DiscountSum")
                .Attr(chequeSale.Vat, "Vat")
                .Attr(chequeSale.Section, "Section")
                .Attr(chequeSale.GuestName, "GuestName")
                .Attr(chequeSale.Amount, "Amount")
                .Attr(chequeSale.Price, "Price")
                .Attr(chequeSale.Code, "Code")
                .Attr(chequeSale.Name, "Name")
                .Attr(chequeSale.IncreaseSum, "IncreaseSum")
                .Attr(chequeSale.ProductId, "ProductId");
            // The Ffd12 child is nested only when that data exists; otherwise ChequeSale has no
            // children and is written self-closing.
            if(chequeSale.Ffd12 != null)
            {
                xml.Tag("Ffd12").Attr(chequeSale.Ffd12.AmountDenominator, "AmountDenominator")
                    .Attr(chequeSale.Ffd12.AmountNumerator, "AmountNumerator")
                    .Attr(chequeSale.Ffd12.IsFractionalAmount, "IsFractionalAmount")
                    .Attr(chequeSale.Ffd12.MarkingCode, "MarkingCode")
                    .Attr(chequeSale.Ffd12.Status, "Status")
                    .Attr(chequeSale.Ffd12.Unit, "Unit")
                    .End();
            }
            xml.End();
        }

        public static string build(ChequeTask chequeTask)
        {
            XmlBuilder xml = new XmlBuilder();
            xml.Tag("ChequeTask");
            // The cast selects the CashRegisterTask overload, so only the shared Id and cashier
            // attributes are written at this point.
            fillFrom(xml, (CashRegisterTask)chequeTask);
            xml.Attr(chequeTask.SettlementPlace, "SettlementPlace").
                Attr(chequeTask.SettlementAddress, "SettlementAddress").
                Attr(chequeTask.TaxationSystem, "TaxationSystem").
                Attr(chequeTask.OfdEmail, "OfdEmail").
                Attr(chequeTask.OfdPhoneNumber, "OfdPhoneNumber").
                Attr(chequeTask.IsOfdElectronicChequeOnly, "IsOfdElectronicChequeOnly").
                Attr(chequeTask.OperationTime, "OperationTime").
                Attr(chequeTask.BillNumber, "BillNumber").
                Attr(chequeTask.RoundSum, "RoundSum").
                Attr(chequeTask.PrepaymentSum, "PrepaymentSum").
                Attr(chequeTask.ConsiderationSum, "ConsiderationSum").
                Attr(chequeTask.CreditSum, "CreditSum").
                Attr(chequeTask.CashPayment, "CashPayment").
                Attr(chequeTask.CustomerName, "CustomerName").
                Attr(chequeTask.CustomerTin, "CustomerTin");
            // Comes after every ChequeTask attribute, because an overload that opens a child tag
            // closes the ChequeTask start tag, after which no attribute can be added to it.
            fillFrom(xml, chequeTask);
            // Card and cash payments go into separate containers with the same ChequePayment
            // layout; each End after a loop closes its container, and the last End closes
            // ChequeTask.
            xml.Tag("CardPayments");
            chequeTask.CardPayments.ForEach(it => xml.Tag("ChequePayment").Attr(it.Name, "Name").Attr(it.Sum, "Sum").Attr(it.PaymentRegisterId, "PaymentRegisterId")
                .Attr(it.IsDefaultNonCash, "IsDefaultNonCash").Attr(it.Comment, "Comment")                
                .End());
            xml.End();
            xml.Tag("CashPayments");
            chequeTask.CashPayments.ForEach(it => xml.Tag("ChequePayment").Attr(it.Name, "Name").Attr(it.Sum, "Sum").Attr(it.PaymentRegisterId, "PaymentRegisterId")
                .Attr(it.IsDefaultNonCash, "IsDefaultNonCash").Attr(it.Comment, "Comment")
                .End());
            xml.End();
            xml.End();
            return xml.ToString();
        }

        public static String build(BillTask billTask)
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("BillTask");
            // The shared attributes go first through the cast, and then the BillTask overload adds
            // the bill attributes and the Sales child. Swapping the two calls would put the shared
            // attributes after the start tag is already closed.
            fillFrom(builder, (CashRegisterTask)billTask);
            fillFrom(builder, billTask);
            builder.End();
            return builder.ToString();
        }

        public static CashRegisterResult parseCashRegisterResult(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.DocumentElement;
            decimal? cashSum = readDecimal(element, "CashSum");
            decimal? totalIncomeSum = readDecimal(element, "TotalIncomeSum");
            int? session = readInt(element, "Session");
            string serialNumber = readString(element, "SerialNumber");
            int? documentNumber = readInt(element, "DocumentNumber");
            int? saleNumber = readInt(element, "SaleNumber");
            int? billNumber = readInt(element, "BillNumber");
            // GetAttribute, unlike readString, gives an empty string rather than null when
            // RtcDateTime is missing.
            string rtcDateTime = element.GetAttribute("RtcDateTime");
            bool? success = readBool(element, "Success");
            string message = readString(element, "Message");
            CashRegisterResult result = new CashRegisterResult(cashSum, totalIncomeSum, session, serialNumber, documentNumber, saleNumber, billNumber, rtcDateTime);
            // readBool yields false rather than null for a missing Success, so this Value call
            // does not throw.
            result.Success = success.Value;
            result.Message = message;
            // Only children named DailyVatTotalizers or ChequeVatTotalizers are read, and others
            // are skipped. Each list is created on its first child, so a container that is absent
            // or empty leaves that property as the constructor set it.
            XmlNodeList nodeList = element.ChildNodes;
            for (int i=0;i<nodeList.Count;i++)
            {
                if("DailyVatTotalizers".Equals(nodeList.Item(i).Name))
                {
                    XmlNodeList childs = nodeList.Item(i).ChildNodes;
                    for (int j=0;j<childs.Count;j++)
                    {
                        if (result.DailyVatTotalizers == null)
                            result.DailyVatTotalizers = new List<CashRegisterVatData>();
                        result.DailyVatTotalizers.Add(readVatData(childs.Item(j)));
                    }
                }
                else if ("ChequeVatTotalizers".Equals(nodeList.Item(i).Name))
                {
                    XmlNodeList childs = nodeList.Item(i).ChildNodes;
                    for (int j = 0; j < childs.Count; j++)
                    {
                        if (result.ChequeVatTotalizers == null)
                            result.ChequeVatTotalizers = new List<CashRegisterVatData>();
                        result.ChequeVatTotalizers.Add(readVatData(childs.Item(j)));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The casts need TaxPercent, TaxAmount and TaxableSum to be present and parseable. A null
        /// decimal? cast to decimal throws InvalidOperationException, and that exception escapes
        /// parseCashRegisterResult. The bool casts cannot fail, because readBool gives false for
        /// absent flags.
        /// </summary>
        private static CashRegisterVatData readVatData(XmlNode node)
        {
            string taxId = readString(node, "TaxId");
            bool? isTaxable = readBool(node, "IsTaxable");
            bool? isCalculated = readBool(node, "IsCalculated");
            decimal? taxPercent = readDecimal(node, "TaxPercent");
            string taxName = readString(node, "TaxName");
            bool? haveTaxAmount = readBool(node, "HaveTaxAmount");
            decimal? taxAmount = readDecimal(node, "TaxAmount");
            bool? haveTaxableSum = readBool(node, "HaveTaxableSum");
            decimal? taxableSum = readDecimal(node, "TaxableSum");
            return new CashRegisterVatData(taxId, (bool) isTaxable, (bool) isCalculated, (decimal) taxPercent, taxName)
            {
                HaveTaxAmount = (bool) haveTaxAmount, TaxAmount = (decimal) taxAmount, HaveTaxableSum = (bool) haveTaxableSum,
                TaxableSum = (decimal) taxableSum
            };
        }

        /// <summary>
        /// Returns just the Cashier element, or an empty string when cashier is null, since
        /// fillFrom then writes nothing.
        /// </summary>
        public static string buildCashier(IUser cashier)
        {
            XmlBuilder builder = new XmlBuilder();
            fillFrom(builder, cashier);
            return builder.ToString();
        }

        /// <summary>
        /// PrintEklzReport is written first, while the ZReport start tag is open. The optional
        /// CafeSession child and then the Cashier child follow, in that order.
        /// </summary>
        public static string buildCashier(IUser cashier, ICafeSession cafeSession, bool printEklzReport)
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("ZReport").Attr(printEklzReport, "PrintEklzReport");
            if(cafeSession != null)
            {
                builder.Tag("CafeSession").
                    Attr(cafeSession.Id, "Id").
                    Attr(cafeSession.Number, "Number").
                    End();
            }
            fillFrom(builder, cashier);
            builder.End();
            return builder.ToString();
        }

        /// <summary>
        /// Writes the cashier inline as a User child instead of using fillFrom(IUser), naming the
        /// tax number TaxpayerId and the type CashierType. cashier is read without a null check, so
        /// it must not be null. The two End calls close User and then DoPay.
        /// </summary>
        public static string buildPayInOut(decimal sum, IUser cashier) 
        {
            XmlBuilder builder = new XmlBuilder();
            builder.Tag("DoPay").Attr(sum, "Sum").Tag("User")
                .Attr(cashier.Id, "Id").Attr(cashier.Name, "Name").Attr(cashier.IsSessionOpen, "IsSessionOpen").Attr(cashier.CellPhone, "CellPhone")
                .Attr(cashier.Card, "Card").Attr(cashier.Code, "Code").Attr(cashier.InsuranceNumber, "InsuranceNumber").Attr(cashier.TaxpayerId, "TaxpayerId")
                .Attr((int)cashier.Type, "CashierType").End().End();
            return builder.ToString();
        }

        /// <summary>
        /// Font widths fall back to -1 when they are missing or not integers. Each flag is true
        /// only if its attribute is spelled true, True or TRUE, and false otherwise, so the Value
        /// calls never meet null.
        /// </summary>
        public static CashRegisterDriverParameters parseCashRegisterDriverParameters(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.DocumentElement;
            return new CashRegisterDriverParameters()
            {
                Font0Width = readInt(element, "Font0Width", -1),
                Font1Width = readInt(element, "Font1Width", -1),
                Font2Width = readInt(element, "Font2Width", -1),
                CanPrintText = readBool(element, "CanPrintText").Value,
                ZeroCashOnClose = readBool(element, "ZeroCashOnClose").Value,
                SupportsPayInAfterSessionClose = readBool(element, "SupportsPayInAfterSessionClose").Value,
                CanPrintBarcode = readBool(element, "CanPrintBarcode").Value,
                CanPrintLogo = readBool(element, "CanPrintLogo").Value,
                CanPrintQRCode = readBool(element, "CanPrintQRCode").Value,
                CanUseFontSizes = readBool(element, "CanUseFontSizes").Value,
                IsCancellationSupported = readBool(element, "IsCancellationSupported").Value,
                IsBillTaskSupported = readBool(element, "IsBillTaskSupported").Value,
                IsRegisterStatusSupported = readBool(element, "IsRegisterStatusSupported").Value,
                NeedToCheckBillNumber = readBool(element, "NeedToCheckBillNumber").Value,
                PrintDatailedChequeWithPrepay = readBool(element, "PrintDatailedChequeWithPrepay").Value,
                PrintNonFiscalPrepayCheque = readBool(element, "PrintNonFiscalPrepayCheque").Value
            };
        }

        /// <summary>
        /// The numeric codes stay null when absent, which keeps a missing code distinct from 0;
        /// only IsOnlineValidationError is forced to a plain bool.
        /// </summary>
        public static CheckFfd12MarkingResult parseCheckFfd12MarkingResult(String xml)
        {
            CheckFfd12MarkingResult result = new CheckFfd12MarkingResult();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.DocumentElement;
            result.IsOnlineValidationError = readBool(element, "IsOnlineValidationError").Value;
            result.ItemProcessCode = readInt(element, "ItemProcessCode");
            result.ItemStatusCode = readInt(element, "ItemStatusCode");
            result.LocalValidateResult = readInt(element, "LocalValidateResult");
            result.MarkingCodeType = readInt(element, "MarkingCodeType");
            result.MarkingParseResult = readInt(element, "MarkingParseResult");
            result.OnlineValidateResult = readInt(element, "OnlineValidateResult");
            result.OnlineValidationErrorDescription = readString(element, "OnlineValidationErrorDescription");
            return result;
        }

        /// <summary>
        /// Absent integer and string attributes leave their fields null, but flags read through
        /// readBool become false, never null. OfdChequeSum accepts a comma as the decimal
        /// separator, while RegisterDateTime follows the current culture's date parsing.
        /// </summary>
        public static CashRegisterStatus parseCashRegisterStatus(String xml)
        {
            CashRegisterStatus status = new CashRegisterStatus();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.DocumentElement;
            status.ErrorCode = readInt(element, "ErrorCode");
            status.ExtendedStatus = readString(element, "ExtendedStatus");
            status.FiscalStorage = readBool(element, "FiscalStorage");
            status.FnResponseCode = readInt(element, "FnResponseCode");
            status.HaveRegisterDateTime = readBool(element, "HaveRegisterDateTime").Value;
            status.IsOfdConnected = readBool(element, "IsOfdConnected");
            status.OfdBufferedDocuments = readInt(element, "OfdBufferedDocuments");
            status.OfdChequeDateTime = readString(element, "OfdChequeDateTime");
            status.OfdChequeSum = readDouble(element, "OfdChequeSum");
            status.OfdDocumentNumber = readString(element, "OfdDocumentNumber");
            status.OfdKkmRegistrationNumber = readString(element, "OfdKkmRegistrationNumber");
            status.OfdOrgName = readString(element, "OfdOrgName");
            status.OfdResponseCode = readInt(element, "OfdResponseCode");
            status.OfdSalesAddress = readString(element, "OfdSalesAddress");
            status.OfdTaxpayerIdNumber = readString(element, "OfdTaxpayerIdNumber");
            status.OfdUrl = readString(element, "OfdUrl");
            status.OfflineMode = readBool(element, "OfflineMode");
            status.RegisterDateTime = readDateTime(element, "RegisterDateTime");
            status.RestaurantMode = readBool(element, "RestaurantMode");
            status.SessionStatus = readInt(element, "SessionStatus");
            status.StatusBarInfo = readString(element, "StatusBarInfo");
            return status;
        }
    }
}
