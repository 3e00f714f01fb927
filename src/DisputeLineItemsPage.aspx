<%@ Page Language="C#" Inherits="Welririx.Billing.DisputeLineItemsPage" %>
<wx:EditBox id="ebReason" Bind="Dispute.DisputeCode.Code" OnChange="OnChangeReason" OnPopup="OnClickReasonPopup" Search="Welririx.Billing.DisputeReasonCollection:Code,Description,AssignedTo.EmployeeID" />
<wx:EditBox id="ebReasonDesc" Bind="Dispute.DisputeCode.Description" Enabled="false" />
<wx:EditBox id="ebAssignedTo" Bind="Dispute.AssignedTo.EmployeeID" OnChange="OnChangeAssignedTo" OnPopup="OnClickAssignToPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebAssignedToDesc" Enabled="false" />
<wx:EditBox id="ebDisputedOn" Bind="Dispute.DisputeDateTime" />
<wx:EditBox id="ebDisputedBy" Bind="Dispute.DisputedBy.EmployeeID" OnChange="OnChangeDisputedBy" OnPopup="OnClickDisputedByPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebDisputedByFullName" Enabled="false" />
<wx:Grid id="gdLineItems" Bind="LineItemCollection" MultiSelect="true">
	<wx:GridColumn id="gcLineItemKey" Bind="LineItemKey" HideAlways="true" />
	<wx:GridColumn id="gcLineItem" Text="Line Item" Bind="LineItemSetup.Code" ZoomRule="OnClickLineItemCode" ZoomColumn="gcLineItemKey" />
	<wx:GridColumn id="gcDescription" Text="Description" Bind="Description" />
	<wx:GridColumn id="gcType" Text="Type" Bind="Type" />
	<wx:GridColumn id="gcService" Text="Service" Bind="Service" />
	<wx:GridColumn id="gcAmount" Text="Amount" Bind="Amount" />
	<wx:GridColumn id="gcPaid" Text="Paid" Bind="Paid" />
</wx:Grid>
<wx:HTMLComments id="Comments" Bind="Dispute.Comments" />
<wx:Button id="btnSave" Text="Save" OnClick="OnSaveClick" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
