<%@ Page Language="C#" Inherits="Welririx.Billing.DisputeAssignPage" %>
<wx:EditBox id="ebAssignTo" Bind="Dispute.AssignedTo.EmployeeID" OnPopup="OnClickAssignToPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebAssignedToFullName" Enabled="false" />
<wx:EditBox id="ebAssignedOn" Bind="Dispute.AssignedDateTime" />
<wx:Button id="btnSave" Text="Save" OnClick="OnClickSave" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
