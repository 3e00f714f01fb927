<%@ Page Language="C#" Inherits="Welririx.Billing.BillInfoViewerPage" %>
<wx:EditBox id="ebBillKey" Bind="Bill.BillKey" Enabled="false" />
<wx:EditBox id="ebAccount" Bind="Bill.Account" Enabled="false" />
<wx:EditBox id="ebBillDate" Bind="Bill.BillDate" Enabled="false" />
<wx:EditBox id="ebAmount" Bind="Bill.Amount" Enabled="false" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
