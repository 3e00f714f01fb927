<%@ Page Language="C#" Inherits="Welririx.Billing.DisputeInfoViewerPage" %>
<wx:Label id="lblType" Text="Disputed item:" />
<wx:Label id="lblDisputeTypeName" OnClick="OnClickDisputeTypeName" />
<wx:EditBox id="ebReason" Bind="Dispute.DisputeCode.Code" OnChange="OnChangeReason" OnPopup="OnReasonPopup" Enabled="false" Search="Welririx.Billing.DisputeReasonCollection:Code,Description,AssignedTo.EmployeeID" />
<wx:EditBox id="ebReasonDescription" Enabled="false" />
<wx:EditBox id="ebAssignedTo" Bind="Dispute.AssignedTo.EmployeeID" OnChange="OnChangeAssignedTo" OnPopup="OnAssignedToPopup" Enabled="false" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebAssignedToName" Enabled="false" />
<wx:EditBox id="ebAssignedOn" Bind="Dispute.AssignedDateTime" Enabled="false" />
<wx:EditBox id="ebDisputedBy" Bind="Dispute.DisputedBy.EmployeeID" OnChange="OnChangeDisputedBy" OnPopup="OnDisputedByPopup" Enabled="false" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebDisputedByName" Enabled="false" />
<wx:EditBox id="ebDisputedOn" Bind="Dispute.DisputeDateTime" Enabled="false" />
<wx:EditBox id="ebResolution" Bind="Dispute.Resolution.Code" Enabled="false" />
<wx:EditBox id="ebResolvedBy" Bind="Dispute.ResolvedBy.EmployeeID" Enabled="false" />
<wx:EditBox id="ebResolvedByName" Bind="Dispute.ResolvedBy.Name" Enabled="false" />
<wx:EditBox id="ebResolvedOn" Bind="Dispute.ResolutionDateTime" Enabled="false" />
<wx:Label id="lblResolve" Text="Resolve" OnClick="OnClickResolve" />
<wx:HTMLComments id="htcDisputeComments" Bind="Dispute.Comments" Enabled="false" />
<wx:Button id="btnEdit" Text="Edit" OnClick="InfoEditButtonClicked" />
<wx:Button id="btnSave" Text="Save" OnClick="OnClickSave" Enabled="false" />
<wx:Button id="btnCancel" Text="Cancel" OnClick="OnClickCancel" Enabled="false" />
<wx:Button id="btnClose" Text="Close" OnClick="OnClickClose" />
