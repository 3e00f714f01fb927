<%@ Page Language="C#" Inherits="Welririx.Billing.DisputeResolve" %>
<wx:EditBox id="ebResolution" Bind="Dispute.Resolution.Code" OnChange="OnChangeResolution" OnPopup="OnClickResolutionPopup" Search="Welririx.Billing.DisputeResolutionReasonCollection:Code,Description" />
<wx:EditBox id="ebResolutionDesc" Enabled="false" />
<wx:EditBox id="ebResolvedDate" Bind="Dispute.ResolutionDateTime" />
<wx:EditBox id="ebResolvedBy" Bind="Dispute.ResolvedBy.EmployeeID" OnChange="OnChangeResolveBy" OnPopup="OnClickResolvedByPopup" Search="Welririx.Resources.EmployeeCollection:EmployeeID,LastName,FirstName,MiddleName" />
<wx:EditBox id="ebResolvedByFullName" Enabled="false" />
<wx:HTMLComments id="htcResolutionComments" Bind="Dispute.ResolutionComments" />
<wx:Button id="btnSave" Text="Save" OnClick="OnClickSave" />
<wx:Button id="btnClose" Text="Close" OnClick="Close" />
