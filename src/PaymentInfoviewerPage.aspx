<%@ Page Language="C#" Inherits="Welririx.Billing.PaymentInfoviewerPage" %>
<wx:EditBox id="ebPaymentKey" Bind="Payment.PaymentKey" Enabled="false" />
<wx:EditBox id="ebBillKey" Bind="Payment.BillKey" Enabled="false" />
<wx:EditBox id="ebPaymentDate" Bind="Payment.PaymentDate" Enabled="false" />
<wx:EditBox id="ebAmount" Bind="Payment.Amount" Enabled="false" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
