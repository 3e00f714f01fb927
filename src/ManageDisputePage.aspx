<%@ Page Language="C#" Inherits="Welririx.Billing.ManageDisputePage" %>
<wx:EditBox id="ebReason" Bind="Dispute.DisputeCode.Code" OnChange="OnChangeReason" OnPopup="OnClickReasonPopup" Search="Welririx.Billing.DisputeReasonCollection:Code,Description,AssignedTo.EmployeeID" />
<wx:EditBox id="ebReasonDesc" Bind="Dispute.DisputeCode.Description" Enabled="false" />
<wx:EditBox id="ebAssignedTo" Bind="Dispute.AssignedTo.EmployeeID" OnChange="OnChangeAssignedTo" OnPopup="OnClickAssignToPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebAssignedToDesc" Enabled="false" />
<wx:EditBox id="ebDisputedOn" Bind="Dispute.DisputeDateTime" />
<wx:EditBox id="ebDisputedBy" Bind="Dispute.DisputedBy.EmployeeID" OnChange="OnChangeDisputedBy" OnPopup="OnClickDisputedByPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebDisputedByFullName" Enabled="false" />
<wx:HTMLComments id="Comments" Bind="Dispute.Comments" />
<wx:Button id="btnSave" Text="Save" OnClick="OnSaveClick" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
