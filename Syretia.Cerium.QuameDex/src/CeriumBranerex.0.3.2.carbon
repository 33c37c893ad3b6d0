<?xml version="1.0" encoding="utf-8"?>
<!-- The Cerium tenants' workflow package: WindscreenClaim and InsureNewItem, the workflows the tenants start by name. QuameDex reads it as its local package (embedded in Syretia.Cerium.QuameDex); the stand-in servers upload this same file as the package's version 0.3.2 for the tenants that download it. -->
<carbonModel Id="c0000000-0000-4000-8000-000000000002" name="CeriumBranerex" packageId="dbf8fb3f-655f-008c-4ce4-70a6cb863e7e" packageVersionMajor="0" packageVersionMinor="3" packageVersionBuild="2">
  <dataGroups>
    <carbonModelHasDataGroups><dataGroup Id="c0000000-0000-4000-8000-000000000021" name="Windscreen"><dataItems><dataGroupHasDataItems>
      <freeStringDataItem Id="c0000000-0000-4000-8000-000000000005" name="IncidentLocation">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000022"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000006" name="IncidentDate">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000023"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem><choiceDataItem Id="c0000000-0000-4000-8000-000000000007" name="DamageType"><choices><choiceDataItemHasChoices><choice Id="c0000000-0000-4000-8000-000000000024" key="c0000000-0000-4000-8000-000000000025" value="Chip" /><choice Id="c0000000-0000-4000-8000-000000000026" key="c0000000-0000-4000-8000-000000000027" value="Crack" /><choice Id="c0000000-0000-4000-8000-000000000028" key="c0000000-0000-4000-8000-000000000029" value="Shattered" /></choiceDataItemHasChoices></choices></choiceDataItem><booleanDataItem Id="c0000000-0000-4000-8000-000000000008" name="SafeToDrive" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000009" name="ContactNumber">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000030"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem>
    </dataGroupHasDataItems></dataItems></dataGroup></carbonModelHasDataGroups>
    <carbonModelHasDataGroups><dataGroup Id="c0000000-0000-4000-8000-000000000031" name="NewItem"><dataItems><dataGroupHasDataItems>
      <freeStringDataItem Id="c0000000-0000-4000-8000-000000000010" name="ItemDescription">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000032"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000011" name="ItemValue">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000033"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000012" name="SerialNumber" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000013" name="ContactNumber2">
              <genericValidations><dataItemHasGenericValidations>
                <genericValidationReferenceGlobalGenericValidation Id="c0000000-0000-4000-8000-000000000034"><globalGenericValidation><genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation>
                  <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" />
                </genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation></globalGenericValidation></genericValidationReferenceGlobalGenericValidation>
              </dataItemHasGenericValidations></genericValidations>
            </freeStringDataItem>
    </dataGroupHasDataItems></dataItems></dataGroup></carbonModelHasDataGroups>
  </dataGroups>
  <workflowLogic>
    <carbonModelHasWorkflowLogic>
      <workflowLogic Id="c0000000-0000-4000-8000-000000000900">
        <steps>
          <workflowLogicHasSteps>
            <dataCaptureStep Id="c0000000-0000-4000-8000-000000000014" name="Incident"><dataItems><dataCaptureStepReferencesDataItems><freeStringDataItem Id="c0000000-0000-4000-8000-000000000005" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000006" /><choiceDataItem Id="c0000000-0000-4000-8000-000000000007" /><booleanDataItem Id="c0000000-0000-4000-8000-000000000008" /></dataCaptureStepReferencesDataItems></dataItems>
              <nextStep><dataCaptureStepReferencesNextStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000015" /></dataCaptureStepReferencesNextStep></nextStep>
            </dataCaptureStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000015" name="Contact"><dataItems><dataCaptureStepReferencesDataItems><freeStringDataItem Id="c0000000-0000-4000-8000-000000000009" /></dataCaptureStepReferencesDataItems></dataItems>
              <nextStep><dataCaptureStepReferencesNextStep><endStep Id="c0000000-0000-4000-8000-000000000017" /></dataCaptureStepReferencesNextStep></nextStep>
            </dataCaptureStep><endStep Id="c0000000-0000-4000-8000-000000000017" name="ClaimLogged" /><dataCaptureStep Id="c0000000-0000-4000-8000-000000000016" name="Item"><dataItems><dataCaptureStepReferencesDataItems><freeStringDataItem Id="c0000000-0000-4000-8000-000000000010" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000011" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000012" /><freeStringDataItem Id="c0000000-0000-4000-8000-000000000013" /></dataCaptureStepReferencesDataItems></dataItems>
              <nextStep><dataCaptureStepReferencesNextStep><endStep Id="c0000000-0000-4000-8000-000000000018" /></dataCaptureStepReferencesNextStep></nextStep>
            </dataCaptureStep><endStep Id="c0000000-0000-4000-8000-000000000018" name="ItemSubmitted" />
          </workflowLogicHasSteps>
        </steps>
        <workflows>
          <workflowLogicHasWorkflows>
            <workflow Id="c0000000-0000-4000-8000-000000000019" name="WindscreenClaim" company="Syretia" documentType="Claim">
              <firstStep><workflowReferencesFirstStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000014" /></workflowReferencesFirstStep></firstStep>
            </workflow><workflow Id="c0000000-0000-4000-8000-000000000020" name="InsureNewItem" company="Syretia" documentType="Application">
              <firstStep><workflowReferencesFirstStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000016" /></workflowReferencesFirstStep></firstStep>
            </workflow>
          </workflowLogicHasWorkflows>
        </workflows>
      </workflowLogic>
    </carbonModelHasWorkflowLogic>
  </workflowLogic>
  <globalValidationLogic>
    <carbonModelHasGlobalValidationLogic>
      <globalValidationLogic Id="c0000000-0000-4000-8000-000000000003">
        <globalValidations><globalValidationLogicHasGlobalValidations>
          <globalRequiredValidation Id="c0000000-0000-4000-8000-000000000001" name="Required" validationFailedMessage="A value is required." />
        </globalValidationLogicHasGlobalValidations></globalValidations>
      </globalValidationLogic>
    </carbonModelHasGlobalValidationLogic>
  </globalValidationLogic>
  <presentations><carbonModelHasPresentations>
    <presentation Id="c0000000-0000-4000-8000-000000000004" targets="AndroidPhone">
      <stepPresentations><presentationHasStepPresentations>
      <stepPresentation Id="c0000000-0000-4000-8000-000000000035" caption="Windscreen damage">
        <dataCaptureStep><stepPresentationReferencesDataCaptureStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000014" /></stepPresentationReferencesDataCaptureStep></dataCaptureStep>
        <presentationItems><stepPresentationHasPresentationItems><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000036" caption="Where did it happen?" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000005" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000037" caption="When did it happen? (yyyy-mm-dd)" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000006" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation><choiceDataItemPresentation Id="c0000000-0000-4000-8000-000000000038" caption="Damage" displayArea="Page" presentationType="DropDown">
          <choiceDataItem><choiceDataItemPresentationReferencesChoiceDataItem><choiceDataItem Id="c0000000-0000-4000-8000-000000000007" /></choiceDataItemPresentationReferencesChoiceDataItem></choiceDataItem></choiceDataItemPresentation><booleanDataItemPresentation Id="c0000000-0000-4000-8000-000000000039" caption="Is the car safe to drive?" displayArea="Page" presentationType="Buttons" trueButtonText="Yes" falseButtonText="No">
          <booleanDataItem><booleanDataItemPresentationReferencesBooleanDataItem><booleanDataItem Id="c0000000-0000-4000-8000-000000000008" /></booleanDataItemPresentationReferencesBooleanDataItem></booleanDataItem></booleanDataItemPresentation>
        </stepPresentationHasPresentationItems></presentationItems>
      </stepPresentation><stepPresentation Id="c0000000-0000-4000-8000-000000000040" caption="How can we reach you?">
        <dataCaptureStep><stepPresentationReferencesDataCaptureStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000015" /></stepPresentationReferencesDataCaptureStep></dataCaptureStep>
        <presentationItems><stepPresentationHasPresentationItems><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000041" caption="Cellphone number" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000009" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation>
        </stepPresentationHasPresentationItems></presentationItems>
      </stepPresentation><stepPresentation Id="c0000000-0000-4000-8000-000000000042" caption="The item to insure">
        <dataCaptureStep><stepPresentationReferencesDataCaptureStep><dataCaptureStep Id="c0000000-0000-4000-8000-000000000016" /></stepPresentationReferencesDataCaptureStep></dataCaptureStep>
        <presentationItems><stepPresentationHasPresentationItems><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000043" caption="What is it?" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000010" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000044" caption="Its value (R)" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000011" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000045" caption="Serial number, if it has one" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000012" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation><freeStringDataItemPresentation Id="c0000000-0000-4000-8000-000000000046" caption="Cellphone number" displayArea="Page">
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id="c0000000-0000-4000-8000-000000000013" /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation>
        </stepPresentationHasPresentationItems></presentationItems>
      </stepPresentation>
      </presentationHasStepPresentations></stepPresentations>
      
      <workflowPresentations><presentationHasWorkflowPresentations>
      <workflowPresentation Id="c0000000-0000-4000-8000-000000000047" displayName="Windscreen claim" groupDisplayName="Claims" groupOrder="1" order="1">
        <workflow><workflowPresentationReferencesWorkflow><workflow Id="c0000000-0000-4000-8000-000000000019" /></workflowPresentationReferencesWorkflow></workflow>
      </workflowPresentation><workflowPresentation Id="c0000000-0000-4000-8000-000000000048" displayName="Insure a new item" groupDisplayName="Cover" groupOrder="2" order="1">
        <workflow><workflowPresentationReferencesWorkflow><workflow Id="c0000000-0000-4000-8000-000000000020" /></workflowPresentationReferencesWorkflow></workflow>
      </workflowPresentation>
      </presentationHasWorkflowPresentations></workflowPresentations>
    </presentation>
  </carbonModelHasPresentations></presentations>
</carbonModel>
