/*
 * Covers the fiscal documents on the fixture's register: a sale and a refund with their VAT
 * totalizers and daily Z-report totals, the open-shift rule for cheques, bill numbering, a
 * correction's effect on cash, and marking-code checks.
 */
using System;
using System.Linq;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Xunit;

public class ReceiptTests : DeviceTest
{
    /// <summary>
    /// The two sales make 110 + 2 × 120 = 350, equal to ResultSum, and the payments add up to the
    /// same 150.50 + 199.50 = 350.
    /// </summary>
    private static ChequeTask Cheque(bool isRefund)
    {
        var cheque = new ChequeTask { Id = Guid.NewGuid(), OrderId = Guid.NewGuid(), IsRefund = isRefund, OperationTime = DateTime.Now, ResultSum = 350 };
        cheque.Sales.Add(new ChequeSale { Name = "Суп", TaxId = "D", Vat = 10, Amount = 1, Price = 110, Sum = 110 });
        cheque.Sales.Add(new ChequeSale { Name = "Вино", TaxId = "B", Vat = 20, Amount = 2, Price = 120, Sum = 240 });
        cheque.CashPayments.Add(new ChequePayment { Name = "Наличные", Sum = 150.50m, PaymentRegisterId = "CASH" });
        cheque.CardPayments.Add(new ChequePayment { Name = "Карта", Sum = 199.50m, PaymentRegisterId = "ELECTRON" });
        return cheque;
    }

    /// <summary>
    /// All four fields are compared as one array, so a failure shows every mismatch at once.
    /// </summary>
    private static void AssertVat(CashRegisterVatData vat, string taxId, decimal percent, decimal taxableSum, decimal taxAmount)
    {
        Assert.Equal(new object[] { taxId, percent, taxableSum, taxAmount }, new object[] { vat.TaxId, vat.TaxPercent, vat.TaxableSum, vat.TaxAmount });
    }

    [Fact]
    public void SaleAndRefund()
    {
        Register.DoOpenSession(Cashier, null);
        var sale = Register.DoCheque(Cheque(false), null);
        // CashSum reflects only the cash payment, 150.50, while TotalIncomeSum is the whole 350.
        Assert.Equal(new decimal?[] { 150.50m, 350 }, new[] { sale.CashSum, sale.TotalIncomeSum });
        Assert.Equal(1, sale.SaleNumber);
        AssertVat(sale.ChequeVatTotalizers[0], "D", 10, 110, 10);
        AssertVat(sale.ChequeVatTotalizers[1], "B", 20, 240, 40);

        // The Z-report closes the shift, so the refund below needs a new DoOpenSession first.
        var z = Register.DoZReport(null, Cashier, false, null);
        Assert.Equal(new[] { "D", "B" }, z.DailyVatTotalizers.Select(v => v.TaxId));
        AssertVat(z.DailyVatTotalizers[1], "B", 20, 240, 40);

        Register.DoOpenSession(Cashier, null);
        var refund = Register.DoCheque(Cheque(true), null);
        // A refund reports zero cash and zero income, but its VAT totalizers still carry the
        // positive amounts.
        Assert.Equal(new decimal?[] { 0, 0 }, new[] { refund.CashSum, refund.TotalIncomeSum });
        AssertVat(refund.ChequeVatTotalizers[0], "D", 10, 110, 10);
        // The first day was closed, so this day holds only the refund, and its D taxable sum is
        // the negative 110.
        Assert.Equal(-110, Register.DoZReport(null, Cashier, false, null).DailyVatTotalizers[0].TaxableSum);
    }

    [Fact]
    public void ChequeNeedsOpenSession()
    {
        // No shift was opened in this fixture, so the device rejects the cheque and the error
        // arrives as "code: text".
        Assert.Equal("11: Смена не открыта", Assert.Throws<Exception>(() => Register.DoCheque(Cheque(false), null)).Message);
    }

    [Fact]
    public void Bill()
    {
        var bill = new BillTask { Id = Guid.NewGuid(), OrderId = Guid.NewGuid(), TableNumber = 4 };
        bill.Sales.Add(new ChequeSale { Name = "Чай", TaxId = "B", Vat = 20, Amount = 1, Price = 90, Sum = 90 });
        // Bills are printed without an open shift; on a new device the numbers start at 1 and go
        // up by one for each call.
        Assert.Equal(1, Register.DoBillCheque(bill, null).BillNumber);
        Assert.Equal(2, Register.DoBillCheque(bill, null).BillNumber);
    }

    [Fact]
    public void Correction()
    {
        Register.DoOpenSession(Cashier, null);
        var correction = new CorrectionTask { Id = Guid.NewGuid(), CashSum = 55.25m, NonCashSum = 10, DocumentDateTime = DateTime.Now, DocumentNumber = "17" };
        correction.VatSum.Add(new CashRegisterVatData("B", true, false, 20, "НДС 20%") { HaveTaxableSum = true, TaxableSum = 65.25m });
        Register.DoCorrection(correction, null);
        // Only the 55.25 cash part reaches the drawer total; the non-cash 10 does not, starting
        // from zero on a new device.
        Assert.Equal(55.25m, Register.GetCashRegisterData().CashSum);
    }

    [Fact]
    public void MarkingCheck()
    {
        // The check runs without an open shift; a sale with a marking code gives local result 1
        // and no online error.
        var sale = new ChequeSale { Name = "Сок", TaxId = "B", Vat = 20, Amount = 1, Price = 80, Sum = 80, Ffd12 = new ChequeSaleFfd12 { MarkingCode = "010460043993125621JgXJ5.T" } };
        var result = Register.CheckFfd12Marking(new CheckFfd12MarkingTask { Id = Guid.NewGuid(), ChequeSale = sale });
        Assert.False(result.IsOnlineValidationError);
        Assert.Equal(1, result.LocalValidateResult);

        // Without Ffd12 data there is no marking code, and the device answers with error 13.
        sale.Ffd12 = null;
        var e = Assert.Throws<Exception>(() => Register.CheckFfd12Marking(new CheckFfd12MarkingTask { Id = Guid.NewGuid(), ChequeSale = sale }));
        Assert.Equal("13: Нет кода маркировки", e.Message);
    }
}
