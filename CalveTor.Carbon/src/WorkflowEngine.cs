/*
 * Runs workflow instances over a model of steps. The engine builds its model from a given
 * CarbonModel or from XML read off a stream. It starts instances, moves them forward and back,
 * validates the current step, and turns each change into a StateChanged event that carries the
 * instance serialized as JSON. Navigation chains visitors: NextStepFromCurrentStepVisitor picks
 * the raw successor, FindNextStepVisitor resolves decision steps through
 * ConditionGroupEvaluatorVisitor, and StepInstanceComposerVisitor builds the new instance and
 * prefills values the workflow already holds. Load takes that JSON back only after every embedded
 * type name passes a check, then replaces the engine's ModelXml and Model with the ones stored in
 * the state.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Potassium.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace CalveTor.Carbon
{
    /// <summary>
    /// The default implementation of the <see cref="IWorkflowEngine"/> that allows interaction with a model
    /// </summary>
    public sealed class WorkflowEngine : IWorkflowEngine
    {
        #region implementation of IWorkflowEngine

        /// <summary>
        /// Gets all the workflows defined for the current <see cref="Model"/>
        /// </summary>
        [JsonIgnore]
        public IEnumerable<Workflow> AvailableWorkflows
        {
            // ToArray builds a new array on every read, so callers get a snapshot and cannot
            // change the model's own collection through this property.
            get { return Model.WorkflowLogic.Workflows.ToArray(); }
        }

        /// <summary>
        /// The raw xml string that is used to compose the <see cref="Model"/> property (is null if the <see cref="CanPersist"/> is false)
        /// </summary>
        public string ModelXml { get; private set; }

        /// <summary>
        /// The model used to access the definition of workflows and their parts
        /// </summary>
        [JsonIgnore]
        public CarbonModel Model { get; private set; }

        /// <summary>
        /// Gets whether this engine supports working with persisted workflows (false if the engine is instantiated with an <see cref="CarbonModel"/> directly)
        /// </summary>
        public bool CanPersist { get; }

        /// <summary>
        /// Instantiates the engine with the model that it works with. 
        /// Functions of the engine that imply persistence of a <see cref="WorkflowInstance"/> will not be available.
        /// </summary>
        /// <param name="model">the model to use with this engine</param>
        public WorkflowEngine(CarbonModel model)
        {
            // Only this constructor leaves ModelXml null. StartWorkflow passes that null into each
            // new instance, and Load refuses to run because CanPersist stays false.
            Beryllium.ArgumentValidation.Validate.Argument(model, "model").IsNotNull();

            Model = model;
            // CanPersist is get-only, so the constructor's choice holds for the engine's whole
            // lifetime.
            CanPersist = false;
        }

        /// <summary>
        /// Instantiates the engine with a particular model loaded from the provided stream.
        /// </summary>
        /// <param name="modelXmlStream">the stream containing the model to work with</param>
        public WorkflowEngine(Stream modelXmlStream)
        {
            Beryllium.ArgumentValidation.Validate.Argument(modelXmlStream, "modelXmlStream").IsNotNull();

            // CanPersist is set only after the model has loaded, so a stream that fails to read or
            // deserialize throws out of the constructor instead.
            LoadModelFromStream(modelXmlStream);
            CanPersist = true;
        }

        private void LoadModelFromStream(Stream modelXmlStream)
        {
            // The using block disposes the caller's stream once both reads finish. The engine
            // therefore takes ownership of it, and the caller must not reuse it afterwards.
            using (modelXmlStream)
            {
                var reader = new StreamReader(modelXmlStream);
                // The raw text is kept so that each new WorkflowInstance can carry it, and so a
                // later Load can rebuild the same model from the saved state.
                ModelXml = reader.ReadToEnd();

                // Rewinds after ReadToEnd so the deserializer sees the whole document again. A
                // stream that cannot seek throws at this assignment.
                modelXmlStream.Position = 0;
                var deserializer = new CarbonDeserializer();
                Model = deserializer.DeserializeFromXml(modelXmlStream);
            }
        }

        /// <summary>
        /// This event is fired whenever the state of the engine has changed and forwards the type of the state change, 
        /// together with the STATE of the workflow that has changed
        /// </summary>
        public event EventHandler<WorkflowStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Initiates the given workflow.
        /// </summary>
        /// <param name="workflow">the workflow to initiate</param>
        /// <param name="inputParameters">the input parameters that will be assigned to the data items of the selected the 
        /// <see cref="WorkflowInstance.InitiationWorkflow"/></param>
        /// <returns>the newly created instance that represents the freshly created workflow </returns>
        public WorkflowInstance StartWorkflow(Workflow workflow, Dictionary<string, object> inputParameters)
        {
            Beryllium.ArgumentValidation.Validate.Argument(workflow, "workflow").IsNotNull();

            // The instance captures the engine's current ModelXml (null for an engine built from a
            // CarbonModel) together with the workflow and its inputs. The inputs are null when the
            // one-argument overload is used.
            var result = new WorkflowInstance(ModelXml, workflow, inputParameters);

            // Runs before any step is added or any event is raised, so a missing required input
            // throws and leaves nothing for subscribers to see.
            EvaluateInputParameters(result);

            var findNextStepVisitor = new FindNextStepVisitor(result);
            // FirstStep may be a decision. The visitor follows true or false branches, evaluated
            // against the new instance's input parameters because no step instances exist yet,
            // until it reaches a data-capture or web-service step.
            var firstStep = workflow.FirstStep.Accept(findNextStepVisitor);
            // With no step instances yet, the composer can prefill data items only from input
            // parameters linked through the initiation workflow.
            result.AddStep(firstStep.Accept(new StepInstanceComposerVisitor(result)));

            // Subscribers receive the instance serialized to JSON, not the object itself, so they
            // can store that string and pass it to Load later.
            var stateChangedEventArgs = BuildStateChangeEventArgs(result, WorkflowStateChangeType.Initiated);
            OnStateChanged(stateChangedEventArgs);

            return result;
        }

        private void EvaluateInputParameters(WorkflowInstance workflowInstance)
        {
            // Only the presence of the key counts, so a required parameter supplied with a null
            // value passes. Parameters not marked as required are not checked at all.
            foreach (var requiredParameter in workflowInstance.InitiationWorkflow.WorkflowInitiationParameters.Where(p => p.IsRequired))
            {
                if (!workflowInstance.InputParameters.ContainsKey(requiredParameter.ParameterName))
                {
                    throw new ArgumentException("The required input parameter '" + requiredParameter.ParameterName + "' for workflow initiation '" + workflowInstance.InitiationWorkflow.Name + "' was not supplied.");
                }
            }
        }

        /// <summary>
        /// Passes null for the inputs, so it starts the workflow with no initiation parameters
        /// supplied.
        /// </summary>
        public WorkflowInstance StartWorkflow(Workflow workflow)
        {
            return StartWorkflow(workflow, null);
        }

        /// <summary>
        /// Loads a persisted workflow from an earlier session of the user
        /// </summary>
        /// <param name="state">the STATE of the workflow as it was saved in an earlier session</param>
        /// <returns>the resurrected <see cref="WorkflowInstance"/></returns>
        public WorkflowInstance Load(string state)
        {
            // Load needs the model XML kept by the stream constructor. An engine built directly
            // from a CarbonModel throws InvalidOperationException before the JSON is even parsed.
            EnsurePersistenceEnabled();

            // Type names embedded in the JSON are checked before any object is created. An unknown
            // or unresolvable name throws JsonSerializationException.
            var workflowInstance = DeserializeFromJson<WorkflowInstance>(state);
            // Rebinds the deserialized instance to definitions from the model stored in its own
            // state, not to the model the engine was built with.
            InitializeInstance(workflowInstance);

            // Resumed carries the state re-serialized after rebinding, not the input string as
            // given.
            var stateChangedEventArgs = BuildStateChangeEventArgs(workflowInstance, WorkflowStateChangeType.Resumed);
            OnStateChanged(stateChangedEventArgs);

            return workflowInstance;
        }
        #endregion

        private void EnsurePersistenceEnabled()
        {
            if (!CanPersist)
            {
                throw new InvalidOperationException("Persisting of workflows requires the engine to be instantiated with the xml stream: WorkflowEngine(Stream modelXmlStream).");
            }
        }

        private void InitializeInstance(WorkflowInstance workflowInstance)
        {
            // The engine adopts the saved instance's model XML. After a Load, every later call on
            // this engine works against that model, even if the engine was built from a different
            // stream.
            ModelXml = workflowInstance.ModelXml;
            // Must run before the rebinding below, because every step instance looks up its
            // definitions in the Model rebuilt here.
            LoadModelFromXml();

            // Resolves the initiation workflow in the new model, so IsActiveWorkflowCondition and
            // the input-parameter lookups in the visitors have a definition to compare against
            // after a load.
            workflowInstance.LoadInitiationWorkflowDefinition(Model);

            // Abandoned step instances are rebound as well, because AdvanceToNextStep may pick one
            // up again by step name when the user moves forward after going back.
            var allStepInstances = new List<StepInstance>();
            allStepInstances.AddRange(workflowInstance.StepInstances);
            allStepInstances.AddRange(workflowInstance.AbandonedStepInstances);

            foreach (var stepInstance in allStepInstances)
            {
                // Data-capture and web-service instances each get the same three calls in the same
                // order: step definition first, then data item definitions, then value conversion
                // against the model. Other step instance types are left exactly as deserialized.
                var dataCaptureStepInstance = stepInstance as DataCaptureStepInstance;
                if (dataCaptureStepInstance != null)
                {
                    dataCaptureStepInstance.LoadStepDefinitionFromModel(Model);
                    dataCaptureStepInstance.LoadDataItemDefinitions(Model);
                    dataCaptureStepInstance.ConvertDataItemValues(Model);
                }

                var webServiceCallInstance = stepInstance as WebServiceCallStepInstance;
                if (webServiceCallInstance != null)
                {
                    webServiceCallInstance.LoadStepDefinitionFromModel(Model);
                    webServiceCallInstance.LoadDataItemDefinitions(Model);
                    webServiceCallInstance.ConvertDataItemValues(Model);
                }
            }
        }

        private void LoadModelFromXml()
        {
            // Mirrors LoadModelFromStream for XML already held in memory: the text is written into
            // a MemoryStream, flushed, and rewound before deserializing.
            using (var stream = new MemoryStream())
            {
                var writer = new StreamWriter(stream);
                writer.Write(ModelXml);
                // Without Flush the StreamWriter's buffer may still hold the text, and the
                // deserializer would read a short or empty stream.
                writer.Flush();

                // Writing leaves the position at the end, so it must be reset to zero before
                // reading.
                stream.Position = 0;
                var deserializer = new CarbonDeserializer();
                Model = deserializer.DeserializeFromXml(stream);
            }
        }

        #region navigation
        /// <summary>
        /// Advances the current state of the workflow to the next step.
        /// If the workflow has no current step, this method does nothing.
        /// </summary>
        /// <param name="workflow">the workflow to advance</param>
        public void AdvanceToNextStep(WorkflowInstance workflow)
        {
            Beryllium.ArgumentValidation.Validate.Argument(workflow, "workflow").IsNotNull();

            var currentStep = workflow.CurrentStep;

            // With no current step there is nothing to validate or advance, and no event is
            // raised.
            if (workflow.CurrentStep == null)
            {
                return;
            }

            // The current step must produce zero report lines. Otherwise the move throws
            // InvalidOperationException and the instance is left unchanged.
            var report = CheckValidation(workflow, currentStep.StepDefinition);
            if (!report.IsDataValid)
            {
                throw new InvalidOperationException("The current state of the workflow is not valid to go to a next step");
            }

            var findNextStepVisitor = new FindNextStepVisitor(workflow);
            // Two stages. NextStepFromCurrentStepVisitor gives the raw successor; for a
            // web-service step this is its failed branch after a technical failure.
            // FindNextStepVisitor then walks through any decision steps until it reaches a
            // concrete step or an end step.
            var nextStepDefinition = currentStep.StepDefinition.Accept(new NextStepFromCurrentStepVisitor(workflow)).Accept(findNextStepVisitor);

            // The end flag is checked before the returned step, because reaching an EndStep makes
            // the visitor return null.
            if (findNextStepVisitor.HasReachedEndStep)
            {
                // Completion marks the instance, fills its output parameters and raises Completed.
                // No new step instance is added.
                workflow.IsCompleted = true;
                workflow.PopulateOutputParameters();

                var workflowCompletedStateChangedEventArgs = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.Completed);
                OnStateChanged(workflowCompletedStateChangedEventArgs);

                return;
            }

            if (nextStepDefinition != null)
            {
                //see if there is an unfinished instance of the next step (for instance if the user navigated back)
                var nextStepInstance = workflow.GetPreviouslyAbandonedStepInstance(nextStepDefinition.Name) ?? nextStepDefinition.Accept(new StepInstanceComposerVisitor(workflow));
                workflow.AddStep(nextStepInstance);

                // Raised after AddStep, so the serialized state already contains the new step
                // instance.
                var currentStepChangeEvent = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.CurrentStepChanged);
                OnStateChanged(currentStepChangeEvent);

                return;
            }
            // Reached when the resolved step is null although no end step was hit, so the path
            // from the current step leads to something the visitors do not turn into a step.
            throw new InvalidOperationException("Flow not supported");
        }

        /// <summary>
        /// Determines whether is possible to go back to a previous step for the subject workflow.
        /// </summary>
        /// <param name="workflow">the workflow to determine back navigation for</param>
        /// <returns>true if it is possible to go back to a previous step, false otherwise</returns>
        public bool IsBackStepPossible(WorkflowInstance workflow)
        {
            Beryllium.ArgumentValidation.Validate.Argument(workflow, "workflow").IsNotNull();

            // Needs at least two step instances, so the first step can never go back. With no
            // current step only the count matters; otherwise the current step definition must
            // allow back navigation. Example: three instances whose current step disallows back
            // navigation give false.
            return workflow.StepInstances.Count() > 1 && (workflow.CurrentStep == null || workflow.CurrentStep.StepDefinition.AllowBackNavigation);
        }

        /// <summary>
        /// Moves the workflow state to the previous step
        /// </summary>
        /// <param name="workflow">the workflow to move to the previous step</param>
        public void BackToPreviousStep(WorkflowInstance workflow)
        {
            Beryllium.ArgumentValidation.Validate.Argument(workflow, "workflow").IsNotNull();

            if (workflow.CurrentStep == null)
            {
                return;
            }

            // The rule in IsBackStepPossible is not re-checked here, so callers ask it first.
            // Nothing is validated before stepping back, so invalid data on the current step does
            // not block the move.
            workflow.AbandonStep();

            var currentStepChangeEvent = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.CurrentStepChanged);
            OnStateChanged(currentStepChangeEvent);
        }
        #endregion
        #region validation
        /// <summary>
        /// Checks the validity of the current state of the workflow
        /// </summary>
        /// <param name="workflow">the workflow to check</param>
        /// <returns>a <see cref="ValidationReport"/> that holds the results of the validation</returns>
        public ValidationReport Validate(WorkflowInstance workflow)
        {
            Beryllium.ArgumentValidation.Validate.Argument(workflow, "workflow").IsNotNull();

            // Expects a current step, since its definition is what gets checked. AdvanceToNextStep
            // goes through the same CheckValidation before it moves on.
            return CheckValidation(workflow, workflow.CurrentStep.StepDefinition);
        }

        private static ValidationReport CheckValidation(WorkflowInstance workflow, Step step)
        {
            var validationVisitor = new ValidationReportLinesGeneratorVisitor(workflow);

            // ToArray drives the lazily yielded lines to completion, and that is also what runs
            // the push and pop pairs on the visitor's stacks.
            var reportLines = step.Accept(validationVisitor).ToArray();

            // Valid means exactly zero lines. Any single line, whatever its message, makes the
            // report invalid.
            return new ValidationReport(reportLines.Length == 0, reportLines);
        }
        #endregion
        private void OnStateChanged(WorkflowStateChangedEventArgs e)
        {
            // With no subscribers nothing happens, but the JSON state has already been built by
            // the caller.
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        private WorkflowStateChangedEventArgs BuildStateChangeEventArgs(WorkflowInstance workflowInstance,
                                                                        WorkflowStateChangeType changeType)
        {
            // The whole instance is serialized with type names, so the event's string is in the
            // same format that Load accepts.
            string jsonWorkflowInstance = this.SerializeToJson(workflowInstance);
            return new WorkflowStateChangedEventArgs(changeType, jsonWorkflowInstance);
        }

        /// <summary>
        /// Public, so the same settings can be used outside the engine. Reference loops are
        /// skipped, non-public default constructors may be used, and type names in the JSON decide
        /// which concrete types are created.
        /// </summary>
        public static TData DeserializeFromJson<TData>(string data)
        {
            var settings = new JsonSerializerSettings();
            settings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
            settings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
            // With TypeNameHandling.All each $type property chooses the type Json.NET
            // instantiates, which is why EnsureKnownTypeNames runs first.
            settings.TypeNameHandling = TypeNameHandling.All;

            // Parses the text once only to inspect its $type properties. Malformed JSON throws
            // here from JToken.Parse before deserialization is attempted.
            EnsureKnownTypeNames(JToken.Parse(data));

            return JsonConvert.DeserializeObject<TData>(data, settings);
        }

        private static void EnsureKnownTypeNames(JToken token)
        {
            // A bare value such as a string or a number has no properties, so there is nothing to
            // check.
            var container = token as JContainer;
            if (container == null)
            {
                return;
            }

            // Descendants walks the whole tree at every depth, so a $type nested anywhere is
            // checked, not only one on the root object.
            foreach (var property in container.Descendants().OfType<JProperty>().Where(p => p.Name == "$type"))
            {
                // A $type whose value is not a string yields a null name and fails just like an
                // unknown type. The message then shows an empty name between the quotes.
                var typeName = property.Value.Type == JTokenType.String ? (string)property.Value : null;
                // With throwOnError set to false, GetType returns null instead of throwing for a
                // name it cannot resolve, and that null is rejected below.
                var type = typeName == null ? null : Type.GetType(typeName, false);
                if (type == null || !IsKnownType(type))
                {
                    throw new JsonSerializationException("Type '" + typeName + "' is not supported in workflow state.");
                }
            }
        }

        private static bool IsKnownType(Type type)
        {
            // An array is accepted when its element type is. int[][] reduces through int[] to int.
            if (type.IsArray)
            {
                return IsKnownType(type.GetElementType());
            }
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                // A constructed generic type is accepted only if its definition and every argument
                // are. Example: Dictionary<string, List<Guid>> checks Dictionary<,> by namespace,
                // string, then List<> and Guid.
                return IsKnownType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsKnownType);
            }
            // Any type from this assembly, or from a namespace starting with "CalveTor.", is
            // accepted whatever it is.
            if (type.Assembly == typeof(WorkflowEngine).Assembly ||
                (type.Namespace != null && type.Namespace.StartsWith("CalveTor.", StringComparison.Ordinal)))
            {
                return true;
            }
            // Remaining types must be primitives, enums, one of the listed value types, object or
            // string, the open Nullable<> reached through the generic branch, or anything in the
            // two collection namespaces. Example: Nullable<DateTime> passes because Nullable<> and
            // DateTime both match.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(object) ||
                   type == typeof(decimal) || type == typeof(Guid) || type == typeof(DateTime) ||
                   type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Nullable<>) ||
                   type.Namespace == "System.Collections.Generic" || type.Namespace == "System.Collections.ObjectModel";
        }

        public string SerializeToJson<TData>(TData data)
        {
            var settings = new JsonSerializerSettings();
            settings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
            // TypeNameHandling.All writes a $type for each object, so DeserializeFromJson can
            // rebuild the right derived types, such as the different StepInstance subclasses.
            // ConstructorHandling is left out here because it only affects reading.
            settings.TypeNameHandling = TypeNameHandling.All;

            return JsonConvert.SerializeObject(data, settings);
        }

        /// <summary>
        /// Evaluates decision steps, validation prerequisites, condition groups and single
        /// conditions to one bool against a workflow instance. Values are read from its step
        /// instances first and from its input parameters second.
        /// </summary>
        private sealed class ConditionGroupEvaluatorVisitor : CarbonVisitor<bool>
        {
            /// <summary>
            /// The right operand is a function, so And and Or evaluate it only when the left value
            /// does not already settle the result.
            /// </summary>
            private delegate bool EvaluationFunction(bool leftValue, Func<bool> rightFunction);

            /// <summary>
            /// Short-circuit operators: with a false left value And never calls the right function,
            /// and with a true left value Or never calls it.
            /// </summary>
            private static readonly EvaluationFunction AndFunction = (leftValue, rightFunction) => leftValue && rightFunction.Invoke();
            private static readonly EvaluationFunction OrFunction = (leftValue, rightFunction) => leftValue || rightFunction.Invoke();

            /// <summary>
            /// The instance whose step values and input parameters the conditions read.
            /// </summary>
            private readonly WorkflowInstance _workflowInstance;

            internal ConditionGroupEvaluatorVisitor(WorkflowInstance workflowInstance)
            {
                Beryllium.ArgumentValidation.Validate.Argument(workflowInstance, "workflowInstance").IsNotNull();

                _workflowInstance = workflowInstance;
            }

            public override bool Visit(DecisionStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var operation = GetEvaluationFunction(carbonObject.GroupsOperation);
                Func<bool> evaluationFunction = null;
                // Walks the groups in reverse to build a right-nested chain. For groups [A, B, C]
                // with Or, the final delegate computes A || (B || C), so A is evaluated first and
                // evaluation stops at the first true. With no groups the delegate stays null, and
                // calling it throws.
                foreach (var conditionGroup in carbonObject.ConditionGroups.Reverse())
                {
                    // Each lambda captures its own local copy of the group, so a closure does not
                    // end up evaluating another iteration's group.
                    var groupClosure = conditionGroup;
                    if (evaluationFunction == null)
                    {
                        evaluationFunction = () => groupClosure.Accept(this);
                    }
                    else
                    {
                        var lastResultFunctionClosure = evaluationFunction;
                        evaluationFunction = () =>
                        {
                            var currentValue = groupClosure.Accept(this);
                            return operation(currentValue, lastResultFunctionClosure);
                        };
                    }
                }

                // Negation applies to the combined result, after all groups have been folded.
                if (carbonObject.NegateAnswer)
                {
                    return !evaluationFunction();
                }
                return evaluationFunction();
            }

            public override bool Visit(ValidationPrerequisite carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var operation = GetEvaluationFunction(carbonObject.GroupsOperation);
                Func<bool> evaluationFunction = null;
                // Same right-nested folding as for a decision step, so a prerequisite is true or
                // false exactly as a decision with the same groups, operation and negation would
                // be.
                foreach (var conditionGroup in carbonObject.ConditionGroups.Reverse())
                {
                    var groupClosure = conditionGroup;
                    if (evaluationFunction == null)
                    {
                        evaluationFunction = () => groupClosure.Accept(this);
                    }
                    else
                    {
                        var lastResultFunctionClosure = evaluationFunction;
                        evaluationFunction = () =>
                        {
                            var currentValue = groupClosure.Accept(this);
                            return operation(currentValue, lastResultFunctionClosure);
                        };
                    }
                }

                if (carbonObject.NegateAnswer)
                {
                    return !evaluationFunction();
                }
                return evaluationFunction();
            }

            public override bool Visit(ConditionGroup carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var operation = GetEvaluationFunction(carbonObject.Operation);
                Func<bool> evaluationFunction = null;
                // Inside a group the conditions are folded the same way with the group's own
                // operation. Each condition applies its own negation, and the group's negation is
                // applied last.
                foreach (var condition in carbonObject.Conditions.Reverse())
                {
                    var conditionClosure = condition;
                    if (evaluationFunction == null)
                    {
                        evaluationFunction = () => conditionClosure.Accept(this);
                    }
                    else
                    {
                        var lastResultFunctionClosure = evaluationFunction;
                        evaluationFunction = () =>
                        {
                            var currentValue = conditionClosure.Accept(this);
                            return operation(currentValue, lastResultFunctionClosure);
                        };
                    }
                }

                if (carbonObject.NegateAnswer)
                {
                    return !evaluationFunction();
                }
                return evaluationFunction();
            }

            public override bool Visit(IsActiveWorkflowCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // Compares with ==, so the condition's workflow and the instance's initiation
                // workflow must be the same object from the loaded model unless Workflow overloads
                // the operator.
                var result = carbonObject.Workflow == _workflowInstance.InitiationWorkflow;
                return carbonObject.NegateAnswer ? !result : result;
            }

            public override bool Visit(HasValueCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // The first data instance whose item name matches decides, scanning step instances
                // in order, and later duplicates are ignored. A null value or an empty string
                // counts as no value, while whitespace-only text counts as a value.
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    foreach (var dataInstance in stepInstance.DataInstances)
                    {
                        if (dataInstance.Data.Name == carbonObject.DataItem.Name)
                        {
                            var hasValue = dataInstance.Value != null && (!(dataInstance.Value is string) || !string.IsNullOrEmpty((string)dataInstance.Value));
                            return carbonObject.NegateAnswer ? !hasValue : hasValue;
                        }
                    }
                }

                // Reached only when no step holds the item. A matching initiation parameter that
                // was supplied is tested by the same rule.
                foreach (var initiationParameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (initiationParameter.DataItem != null && initiationParameter.DataItem.Name == carbonObject.DataItem.Name &&
                        _workflowInstance.InputParameters.ContainsKey(initiationParameter.ParameterName))
                    {
                        var parameterValue = _workflowInstance.InputParameters[initiationParameter.ParameterName];
                        var hasValue = parameterValue != null && (!(parameterValue is string) || !string.IsNullOrEmpty(parameterValue as string));
                        return carbonObject.NegateAnswer ? !hasValue : hasValue;
                    }
                }

                // Neither source holds the item, which counts as no value: false, or true when
                // negated.
                return carbonObject.NegateAnswer;
            }

            public override bool Visit(IsSetCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var result = false;
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    foreach (var dataInstance in stepInstance.DataInstances)
                    {
                        var booleanDataItem = dataInstance.Data as BooleanDataItem;
                        if (booleanDataItem != null && booleanDataItem.Name == carbonObject.BooleanDataItem.Name)
                        {
                            var setValue = false;
                            if (dataInstance.Value != null)
                            {
                                // A non-null value is unboxed to bool, so a stored value of any
                                // other type throws InvalidCastException. Null counts as not set.
                                setValue = (bool)dataInstance.Value;
                            }
                            return carbonObject.NegateAnswer ? !setValue : setValue;
                        }
                    }
                }

                foreach (var initiationParameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (initiationParameter.DataItem != null && initiationParameter.DataItem.Name == carbonObject.BooleanDataItem.Name &&
                        _workflowInstance.InputParameters.ContainsKey(initiationParameter.ParameterName))
                    {
                        var setValue = false;
                        var parameterValue = _workflowInstance.InputParameters[initiationParameter.ParameterName];
                        if (parameterValue != null)
                        {
                            setValue = (bool)parameterValue;
                        }
                        return carbonObject.NegateAnswer ? !setValue : setValue;
                    }
                }

                // An item found nowhere is treated as not set.
                result = false;

                return carbonObject.NegateAnswer ? !result : result;
            }

            public override bool Visit(ChoiceHasSpecificValueCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var result = false;
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    foreach (var dataInstance in stepInstance.DataInstances)
                    {
                        var choiceDataItem = dataInstance.Data as ChoiceDataItem;
                        if (choiceDataItem != null && choiceDataItem.Name == carbonObject.ChoiceDataItem.Name)
                        {
                            // Choice values are stored as KeyValuePair<string, string>, and only
                            // the key is compared. For step values the comparison is ordinal ==,
                            // so case matters, and a null value matches only a null SpecificKey.
                            String currentKey = null;
                            if (dataInstance.Value != null)
                            {
                                var keyValuePair =
                                    (KeyValuePair<String, String>)dataInstance.Value;
                                currentKey = keyValuePair.Key;
                            }
                            var specificMatch = currentKey == carbonObject.SpecificKey;
                            return carbonObject.NegateAnswer ? !specificMatch : specificMatch;
                        }
                    }
                }

                foreach (var initiationParameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (initiationParameter.DataItem != null && initiationParameter.DataItem.Name == carbonObject.ChoiceDataItem.Name &&
                        _workflowInstance.InputParameters.ContainsKey(initiationParameter.ParameterName))
                    {
                        var parameterValue = _workflowInstance.InputParameters[initiationParameter.ParameterName];
                        String currentKey = null;
                        if (parameterValue != null)
                        {
                            var keyValuePair =
                                (KeyValuePair<String, String>)parameterValue;
                            currentKey = keyValuePair.Key;
                        }
                        // For input parameters the key comparison ignores case: a key of "yes"
                        // matches a SpecificKey of "YES" here, though not when the value comes
                        // from a step.
                        var specificMatch = String.Compare(currentKey, carbonObject.SpecificKey, StringComparison.OrdinalIgnoreCase) == 0;
                        return carbonObject.NegateAnswer ? !specificMatch : specificMatch;
                    }
                }

                result = false;

                return carbonObject.NegateAnswer ? !result : result;
            }

            public override bool Visit(DataItemHasSpecificValueCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                var result = false;
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    foreach (var dataInstance in stepInstance.DataInstances)
                    {
                        var dataItem = dataInstance.Data;
                        if (dataItem != null && dataItem.Name == carbonObject.DataItem.Name)
                        {
                            // The value provider renders the step value, and its result is cast to
                            // string, so a non-string result throws. The comparison ignores case.
                            var valueVisitor = new DataItemValueProviderVisitor(dataInstance, true, false);
                            var specificMatch = String.Compare((string)dataItem.Accept(valueVisitor), carbonObject.SpecificValue, StringComparison.OrdinalIgnoreCase) == 0;
                            return carbonObject.NegateAnswer ? !specificMatch : specificMatch;
                        }
                    }
                }

                foreach (var initiationParameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (initiationParameter.DataItem != null && initiationParameter.DataItem.Name == carbonObject.DataItem.Name &&
                        _workflowInstance.InputParameters.ContainsKey(initiationParameter.ParameterName))
                    {
                        var parameterValue = _workflowInstance.InputParameters[initiationParameter.ParameterName];
                        String currentValue;

                        // Input parameters are turned into text before comparing. A choice pair
                        // gives its Value, not its Key; a string is used as is; anything else goes
                        // through ToString. Example: an int parameter 42 matches a SpecificValue
                        // of "42".
                        if (parameterValue is KeyValuePair<String, String>)
                        {
                            currentValue = ((KeyValuePair<String, String>)parameterValue).Value;
                        }
                        else if (parameterValue is string)
                        {
                            currentValue = (string)parameterValue;
                        }
                        else
                        {
                            currentValue = parameterValue?.ToString();
                        }

                        // String.Compare treats two nulls as equal, so a null parameter matches a
                        // null SpecificValue and nothing else.
                        var specificMatch = String.Compare(currentValue, carbonObject.SpecificValue, StringComparison.OrdinalIgnoreCase) == 0;
                        return carbonObject.NegateAnswer ? !specificMatch : specificMatch;
                    }
                }

                result = false;

                return carbonObject.NegateAnswer ? !result : result;
            }

            public override bool Visit(ComparisonCondition carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                bool result = false;
                // Both sides share one value provider. Each side may yield null, an int, a double,
                // a bool, a string or another object, and the chain below picks how to compare
                // them.
                var valueVisitor = new ValueProviderVisitor(_workflowInstance, false);
                var leftValue = carbonObject.LeftValueProvider.Accept(valueVisitor);
                var rightValue = carbonObject.RightValueProvider.Accept(valueVisitor);

                int comparisonResult;
                // Null sorts below any value and two nulls are equal. So Equals holds for null
                // against null, and LessThan holds for null against 5.
                if (leftValue == null && rightValue == null)
                {
                    comparisonResult = 0;
                }
                else if (leftValue != null && rightValue == null)
                {
                    comparisonResult = 1;
                }
                else if (leftValue == null)
                {
                    comparisonResult = -1;
                }
                else if (leftValue is Int32 && rightValue is Int32)
                {
                    comparisonResult = Compare((Int32)leftValue, (Int32)rightValue);
                }
                else if (leftValue is double && rightValue is double)
                {
                    comparisonResult = Compare((double)leftValue, (double)rightValue);
                }
                else if (leftValue is bool && rightValue is bool)
                {
                    comparisonResult = Compare((bool)leftValue, (bool)rightValue);
                }
                else if (leftValue is string && rightValue is string)
                {
                    comparisonResult = Compare((string)leftValue, (string)rightValue);
                }
                else if ((leftValue is Int32 || leftValue is double) && (rightValue is Int32 || rightValue is double))
                {
                    // An int against a double is compared as two doubles.
                    comparisonResult = Compare(Convert.ToDouble(leftValue), Convert.ToDouble(rightValue));
                }
                else
                {
                    // Typed comparison happens when both sides have the same type among int,
                    // double, bool and string, or when one is an int and the other a double.
                    // Other mixed types fall back to comparing strings.
                    comparisonResult = Compare(leftValue.ToString(), rightValue.ToString());
                }

                // Example: an int 3 against a double 2.5 becomes 3.0 against 2.5, so GreaterThan
                // holds. A string "10" against an int 9 falls back to comparing "10" with "9", and
                // that culture-aware string comparison orders "10" first.
                switch (carbonObject.Operator)
                {
                    case ComparisonOperator.Equals:
                        result = comparisonResult == 0;
                        break;
                    case ComparisonOperator.LessThan:
                        result = comparisonResult < 0;
                        break;
                    case ComparisonOperator.GreaterThan:
                        result = comparisonResult > 0;
                        break;
                    case ComparisonOperator.LessThanOrEqual:
                        result = comparisonResult <= 0;
                        break;
                    case ComparisonOperator.GreaterThanOrEqual:
                        result = comparisonResult >= 0;
                        break;
                    default:
                        // An operator not listed gives false, which NegateAnswer can still turn
                        // into true.
                        result = false;
                        break;
                }

                return carbonObject.NegateAnswer ? !result : result;
            }

            private static int Compare<T>(T leftValue, T rightValue) where T : IComparable<T>
            {
                // Only the sign of CompareTo is used by the operator switch. For bool, false sorts
                // before true.
                return leftValue.CompareTo(rightValue);
            }

            private static EvaluationFunction GetEvaluationFunction(BinaryBooleanOperation operation)
            {
                // Only And and Or are supported. Any other operation throws NotSupportedException
                // as soon as a group or decision using it is evaluated.
                switch (operation)
                {
                    case BinaryBooleanOperation.And:
                        return AndFunction;
                    case BinaryBooleanOperation.Or:
                        return OrFunction;
                    default:
                        throw new NotSupportedException(operation.ToString());
                }
            }
        }

        /// <summary>
        /// Maps each return value kind to the DataItem it carries, so a web-service step instance
        /// can hold its results in ordinary DataInstances. A kind without an override here falls to
        /// the base CarbonVisitor.
        /// </summary>
        public sealed class ReturnValueDataItemVisitor : CarbonVisitor<DataItem>
        {
            public override DataItem Visit(BooleanReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(ChoiceReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(FreeStringReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(GuidReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(ListReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(SelectionReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

            public override DataItem Visit(VehicleDamageReturnValue carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();
                return carbonObject.Value;
            }

        }

        /// <summary>
        /// Walks a step definition and yields one line for each failed validation of the current
        /// step's values. Two parallel stacks hold the data item being validated and its current
        /// value, so handlers that receive only a validation object can Peek them.
        /// </summary>
        private sealed class ValidationReportLinesGeneratorVisitor : HierarchicalVisitor<IEnumerable<ValidationReportLine>>
        {
            /// <summary>
            /// Always the same depth as _lastDataItems, and only non-empty while a data-capture
            /// step's item is being visited.
            /// </summary>
            private readonly Stack<object> _lastDataValues = new Stack<object>();
            private readonly Stack<DataItem> _lastDataItems = new Stack<DataItem>();
            private readonly WorkflowInstance _workflowInstance;

            internal ValidationReportLinesGeneratorVisitor(WorkflowInstance workflowInstance)
            {
                Beryllium.ArgumentValidation.Validate.Argument(workflowInstance, "workflowInstance").IsNotNull();

                _workflowInstance = workflowInstance;
            }

            protected override IEnumerable<ValidationReportLine> HandleWebServiceCallStep(WebServiceCallStep carbonObject)
            {
                // Web-service steps have nothing to validate, so they always produce no lines.
                yield break;
            }

            protected override IEnumerable<ValidationReportLine> HandleDataCaptureStep(DataCaptureStep carbonObject)
            {
                foreach (var dataItem in carbonObject.DataItems)
                {
                    //guaranteed to be handled before data items themselves
                    _lastDataValues.Push(FindDataCaptureStepDataValue(dataItem));
                    // Value and item are pushed together and popped together after all lines for
                    // that item are yielded, which keeps both stacks in step for the validation
                    // handlers below.
                    _lastDataItems.Push(dataItem);
                    foreach (var line in dataItem.Accept(this))
                    {
                        yield return line;
                    }
                    _lastDataValues.Pop();
                    _lastDataItems.Pop();
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleDataItem(DataItem carbonObject)
            {
                // Generic validations apply to every data item type. The type-specific handlers
                // below run them through base first.
                foreach (var genericValidation in carbonObject.GenericValidations)
                {
                    foreach (var line in genericValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // A reference only forwards to the global validation it names, and that validation
                // reads the same stacked value.
                return carbonObject.GlobalGenericValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleFreeStringDataItem(FreeStringDataItem carbonObject)
            {
                // Generic validations run first and the free-string ones after, and the lines come
                // out in that order.
                foreach (var line in base.HandleFreeStringDataItem(carbonObject))
                {
                    yield return line;
                }

                foreach (var freeStringValidation in carbonObject.FreeStringValidations)
                {
                    foreach (var line in freeStringValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleStockIdDataItem(StockIdDataItem carbonObject)
            {
                // Same order as for free strings: generic validations, then stock-id validations.
                foreach (var line in base.HandleStockIdDataItem(carbonObject))
                {
                    yield return line;
                }

                foreach (var stockIdValidation in carbonObject.StockIdValidations)
                {
                    foreach (var line in stockIdValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleBooleanDataItem(BooleanDataItem carbonObject)
            {
                // Generic validations first, then the boolean-specific ones.
                foreach (var line in base.HandleBooleanDataItem(carbonObject))
                {
                    yield return line;
                }

                foreach (var booleanValidation in carbonObject.BooleanValidations)
                {
                    foreach (var line in booleanValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleChoiceDataItem(ChoiceDataItem carbonObject)
            {
                // Generic validations first, then the choice-specific ones.
                foreach (var line in base.HandleChoiceDataItem(carbonObject))
                {
                    yield return line;
                }

                foreach (var choiceValidation in carbonObject.ChoiceValidations)
                {
                    foreach (var line in choiceValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject)
            {
                // Generic validations first, then the vehicle identification ones, which include
                // the completeness check below.
                foreach (var line in base.HandleVehicleIdentificationDataItem(carbonObject))
                {
                    yield return line;
                }

                foreach (var vehicleIdentificationValidation in carbonObject.VehicleIdentificationValidations)
                {
                    foreach (var line in vehicleIdentificationValidation.Accept(this))
                    {
                        yield return line;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // Prerequisites are checked first. If any of them evaluates to false, the
                // validation is skipped and yields nothing.
                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // The value must be VehicleIdentificationData. A null value or a value of any
                // other type fails with the plain message.
                var vehicleIdentificationData = _lastDataValues.Peek() as Carbon.Data.VehicleIdentificationData;

                String message = null;
                if (vehicleIdentificationData == null)
                {
                    message = carbonObject.ValidationFailedMessage;
                }
                else
                {
                    // Checks run in this order, and the first matching rule sets the message, so
                    // at most one line is produced. A burnout answer is needed only when
                    // identification was explicitly marked impossible and burnout was left
                    // unanswered.
                    if (carbonObject.RequiresBurnoutSelection &&
                        vehicleIdentificationData.IsIdentificationPossible.HasValue && vehicleIdentificationData.IsIdentificationPossible == false && !vehicleIdentificationData.IsBurnout.HasValue)
                    {
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                  carbonObject.BurnoutSelectionRequiredMessage);
                    }
                    else if (carbonObject.RequiresScannedDisk &&
                             string.IsNullOrWhiteSpace(vehicleIdentificationData.LicenseDisk?.RawData))
                    {
                        // A disk counts as scanned when its raw data is non-blank, and a missing
                        // disk counts as unscanned.
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                  carbonObject.ScannedDiskRequiredMessage);
                    }
                    else if (carbonObject.RequiresScanCorrectSelection && vehicleIdentificationData.LicenseDisk != null &&
                             !vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue)
                    {
                        // Asked only once a disk exists: the user must state whether its details
                        // are correct.
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                  carbonObject.ScanCorrectSelectionRequiredMessage);
                    }
                    else if (carbonObject.RequiresNumberPlate &&
                             (
                                 (string.IsNullOrWhiteSpace(vehicleIdentificationData.LicenseDisk?.LicensePlateNumber) && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredLicensePlateNumber))
                                 ||
                                 (vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue && (vehicleIdentificationData.IsLicenseDiskDetailCorrect.Value == false && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredLicensePlateNumber)))
                             ))
                    {
                        // A plate is needed when neither the disk nor the entered text has one, or
                        // when the disk was marked incorrect and nothing was entered. Example:
                        // disk plate present, details marked incorrect, entered plate blank gives
                        // this message.
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.NumberPlateRequiredMessage);
                    }
                    else if (carbonObject.RequiresNumberPlateIfIdentificationPossible &&
                             vehicleIdentificationData.IsIdentificationPossible.HasValue && vehicleIdentificationData.IsIdentificationPossible.Value == true &&
                             (
                                 (string.IsNullOrWhiteSpace(vehicleIdentificationData.LicenseDisk?.LicensePlateNumber) && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredLicensePlateNumber))
                                 ||
                                 (vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue && (vehicleIdentificationData.IsLicenseDiskDetailCorrect.Value == false && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredLicensePlateNumber)))
                             ))
                    {
                        // Same plate rule as above, applied only when identification was
                        // explicitly marked possible.
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.NumberPlateRequiredMessage);
                    }
                    else if (carbonObject.RequiresVin &&
                             (
                                 (string.IsNullOrWhiteSpace(vehicleIdentificationData.LicenseDisk?.Vin) && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredVin))
                                 ||
                                 (vehicleIdentificationData.IsLicenseDiskDetailCorrect.HasValue && (vehicleIdentificationData.IsLicenseDiskDetailCorrect.Value == false && string.IsNullOrWhiteSpace(vehicleIdentificationData.EnteredVin)))
                             ))
                    {
                        // The VIN rule mirrors the plate rule, using the disk VIN and the entered
                        // VIN.
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                  carbonObject.VinRequiredMessage);
                    }
                    else if (carbonObject.RequiresReference && string.IsNullOrWhiteSpace(vehicleIdentificationData.Reference))
                    {
                        message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                  carbonObject.ReferenceRequiredMessage);
                    }
                    else if (carbonObject.RequiresReferenceIfIdentificationNotPossible)
                    {
                        // An unanswered IsIdentificationPossible counts like impossible here, so
                        // it also requires a reference. This branch runs only when no earlier
                        // branch matched.
                        if (!vehicleIdentificationData.IsIdentificationPossible.HasValue || vehicleIdentificationData.IsIdentificationPossible == false)
                        {
                            if (string.IsNullOrWhiteSpace(vehicleIdentificationData.Reference))
                            {
                                message = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage,
                                                                          carbonObject.ReferenceRequiredMessage);
                            }
                        }
                    }
                }

                // A blank message produces no line, so a rule whose configured text is empty or
                // whitespace never fails the step.
                if (!String.IsNullOrWhiteSpace(message))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, message);
                }
            }

            private String GetVehicleIdentificationMessage(string validationFailedMessage, string additionalDetail)
            {
                // Example: "Invalid" and "VIN required" give "Invalid - VIN required".
                return validationFailedMessage + " - " + additionalDetail;
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // Null or an exactly empty string fails. Whitespace-only text passes this check.
                if (_lastDataValues.Peek() == null || string.Empty.Equals(_lastDataValues.Peek()))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            private bool ValidatePreconditions(GlobalValidation carbonObject)
            {
                // Every prerequisite must be true, and an empty list passes. Each prerequisite
                // gets its own evaluator, and the loop stops at the first false.
                foreach (var validationPrerequisite in carbonObject.ValidationPrerequisites)
                {
                    var visitor = new ConditionGroupEvaluatorVisitor(_workflowInstance);
                    var preconditionResult = validationPrerequisite.Accept(visitor);

                    if (!preconditionResult)
                    {
                        return false;
                    }
                }
                return true;
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // The other item's value is looked up on the current step by item reference. If
                // that item is not on the current step, it counts as unset.
                var otherDataItemValue = FindDataCaptureStepDataValue(carbonObject.DataItem);

                var isOtherDataItemValueSet = otherDataItemValue != null
                                              && !string.Empty.Equals(otherDataItemValue);

                var isCurrentDataItemValueSet = _lastDataValues.Peek() != null
                                                && !string.Empty.Equals(_lastDataValues.Peek());

                // Exactly one of the two values must be set. Example: current "abc" with the other
                // null passes; both empty or both set yields the failure line.
                var shouldExplainXorFailure = (isCurrentDataItemValueSet && isOtherDataItemValueSet)
                                              ||
                                              (!isCurrentDataItemValueSet && !isOtherDataItemValueSet);

                if (shouldExplainXorFailure)
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // An exact, case-sensitive match against the required text; null fails. The value
                // is cast to string, so a non-string value throws.
                if (_lastDataValues.Peek() == null || !((string)_lastDataValues.Peek()).Equals(carbonObject.RequiredValue))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // Unboxes to bool. Null fails, so an unanswered item never meets a required true
                // or false.
                if (_lastDataValues.Peek() == null || !((bool)_lastDataValues.Peek()).Equals(carbonObject.RequiredValue))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // The as cast to a nullable pair gives null for a null value or any non-pair
                // value, and that fails the check.
                var choiceData = _lastDataValues.Peek() as KeyValuePair<string, string>?;

                // Both key and value must equal the required pair. The required key is turned into
                // text with ToString and then compared ordinally with the stored key.
                if (choiceData == null || (choiceData.Value.Key != carbonObject.RequiredValue.Key.ToString() || choiceData.Value.Value != carbonObject.RequiredValue.Value))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // Like the other reference handlers below, this only forwards to the global
                // validation, which reads the value pushed by HandleDataCaptureStep.
                return carbonObject.GlobalStringValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalBooleanValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalVehicleIdentificationValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalStockIdValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // The code adds no anchors, so IsMatch succeeds on a match anywhere in the value
                // unless the expression itself uses ^ and $. A new Regex is built on every
                // evaluation.
                var regex = new Regex(carbonObject.RegularExpression);
                var valueToValidate = (string)_lastDataValues.Peek();

                // Null and empty values pass, which leaves emptiness to a required validation.
                if (!string.IsNullOrEmpty(valueToValidate) && !regex.IsMatch(valueToValidate))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                if (!ValidatePreconditions(carbonObject))
                {
                    yield break;
                }

                // Cast to string, so the stored value must be text. Empty values pass, as in the
                // regular expression validation.
                var url = (string)_lastDataValues.Peek();

                if (String.IsNullOrEmpty(url))
                {
                    yield break;
                }

                // Requires text starting with http, followed by a path whose last two segments are
                // a tenant and a stock id made of two capital letters, two digits and two capital
                // letters. Example: a value ending in /t1/AB12CD gives TenantId t1.
                var tenantStockIdPattern = @"^http(.)+\/(?<TenantId>[^\/]*)\/(?<StockId>[A-Z]{2}[\d]{2}[A-Z]{2})$";
                var tenantFromUrlMatch = Regex.Match(url, tenantStockIdPattern);

                // No match, or a tenant that differs from the expected one when compared ignoring
                // case under the current culture, yields the failure line.
                if (!tenantFromUrlMatch.Success || String.Compare(tenantFromUrlMatch.Groups["TenantId"].Value, carbonObject.Tenant, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            private object FindDataCaptureStepDataValue(DataItem data)
            {
                // Values come only from the current step instance, and only when it is a
                // data-capture instance; otherwise the result is null.
                var currentStep = _workflowInstance.CurrentStep as DataCaptureStepInstance;
                if (currentStep == null)
                {
                    return null;
                }

                // Items are matched by reference, not by name, so the DataItem must come from the
                // same model objects as the step instance. The first match wins.
                var valueFinder = currentStep.DataInstances.Where(d => d.Data == data).Select(d => d.Value);
                return valueFinder.FirstOrDefault();
            }

            private object FindWebServiceCallStepDataValue(ReturnValue returnValue)
            {
                var currentStep = _workflowInstance.CurrentStep as WebServiceCallStepInstance;
                if (currentStep == null)
                {
                    return null;
                }

                var valueFinder = currentStep.ReturnValueInstances.Where(r => r.ReturnValue.Name == returnValue.Name).Select(r => r.DataInstance.Value);
                return valueFinder.FirstOrDefault();
            }
        }

        /// <summary>
        /// Resolves a step to the next one a user can stand on. Data-capture and web-service steps
        /// return themselves, decisions are followed recursively, and an end step sets
        /// HasReachedEndStep and returns null.
        /// </summary>
        private sealed class FindNextStepVisitor : CarbonVisitor<Step>
        {
            /// <summary>
            /// Never reset once set. Each navigation creates a new visitor, so an end reached
            /// earlier does not carry over.
            /// </summary>
            public bool HasReachedEndStep { get; private set; }
            private readonly WorkflowInstance _workflowInstance;

            internal FindNextStepVisitor(WorkflowInstance workflowInstance)
            {
                Beryllium.ArgumentValidation.Validate.Argument(workflowInstance, "workflowInstance")
                    .IsNotNull();

                _workflowInstance = workflowInstance;
            }

            public override Step Visit(DataCaptureStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject;
            }

            public override Step Visit(WebServiceCallStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject;
            }

            public override Step Visit(DecisionStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // The evaluator reads the same workflow instance, so decisions see every value
                // captured so far and the input parameters.
                var conditionGroupEvaluatorVisitor = new ConditionGroupEvaluatorVisitor(_workflowInstance);

                // Example: a decision whose groups evaluate to true follows TrueStep; if that is
                // another decision it is evaluated in turn, so a chain of decisions collapses into
                // one concrete step.
                var branchToFollow = carbonObject.Accept(conditionGroupEvaluatorVisitor) ? carbonObject.TrueStep : carbonObject.FalseStep;
                return branchToFollow.Accept(this);
            }

            public override Step Visit(EndStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                HasReachedEndStep = true;
                return null;
            }
        }

        /// <summary>
        /// Gives the raw successor of the step just completed, before any decisions are resolved.
        /// </summary>
        private sealed class NextStepFromCurrentStepVisitor : CarbonVisitor<Step>
        {
            private readonly WorkflowInstance _workflowInstance;

            public NextStepFromCurrentStepVisitor(WorkflowInstance workflowInstance)
            {
                _workflowInstance = workflowInstance;
            }

            public override Step Visit(DataCaptureStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject").IsNotNull();

                // A data-capture step always continues to its NextStep.
                return carbonObject.NextStep;
            }

            public override Step Visit(WebServiceCallStep carbonObject)
            {
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    // Any step instance with the same name whose technical failure flag is set
                    // routes to FailedStep. The cast expects every instance with that name to be a
                    // WebServiceCallStepInstance.
                    if (stepInstance.StepDefinition.Name == carbonObject.Name && ((WebServiceCallStepInstance)stepInstance).TechnicalFailureOccurred)
                    {
                        return carbonObject.FailedStep;
                    }
                }

                return carbonObject.NextStep;
            }
        }

        /// <summary>
        /// Builds a fresh step instance for a step definition, prefilling data-capture values from
        /// what the workflow already holds.
        /// </summary>
        private sealed class StepInstanceComposerVisitor : CarbonVisitor<StepInstance>
        {
            private readonly WorkflowInstance _workflowInstance;

            public StepInstanceComposerVisitor(WorkflowInstance workflowInstance)
            {
                _workflowInstance = workflowInstance;
            }

            public override StepInstance Visit(DataCaptureStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject")
                    .IsNotNull();

                // Each data item starts with a null value, and the prefill below may then replace
                // it.
                var dataInstances = carbonObject.DataItems.Select(d => new DataInstance(d, null)).ToArray();
                PrepopulateExistingDataInstances(dataInstances);

                return new DataCaptureStepInstance(carbonObject, dataInstances);
            }

            private void PrepopulateExistingDataInstances(DataInstance[] dataInstances)
            {
                foreach (var dataInstance in dataInstances)
                {
                    PrepopulateExistingDataInstance(dataInstance);
                }
            }

            public override StepInstance Visit(WebServiceCallStep carbonObject)
            {
                Beryllium.ArgumentValidation.Validate.Argument(carbonObject, "carbonObject")
                    .IsNotNull();

                var returnValueInstances = new List<ReturnValueInstance>();
                foreach (var returnValue in carbonObject.ReturnValues)
                {
                    // Return-value data instances start null and are never prefilled, unlike
                    // data-capture items.
                    var dataInstance = new DataInstance(returnValue.Accept(new WorkflowEngine.ReturnValueDataItemVisitor()), null);
                    var returnValueInstance = new ReturnValueInstance(returnValue, dataInstance);
                    returnValueInstances.Add(returnValueInstance);
                }

                return new WebServiceCallStepInstance(carbonObject, returnValueInstances.ToArray());
            }

            private void PrepopulateExistingDataInstance(DataInstance dataInstance)
            {
                SetDataInstanceValueIfAlreadySet(dataInstance);
            }

            private void SetDataInstanceValueIfAlreadySet(DataInstance dataInstance)
            {

                // A value that is already present is kept.
                if (dataInstance.Value != null)
                {
                    return;
                }

                // Searches step instances in order and takes the first non-null value for an item
                // with the same name, so a value entered on an earlier step carries forward.
                // Example: a name captured as "x" on step one prefills the same-named item on step
                // three.
                if (_workflowInstance.StepInstances.Any())
                {
                    foreach (var stepInstance in _workflowInstance.StepInstances)
                    {
                        foreach (var stepDataInstance in stepInstance.DataInstances)
                        {
                            // Matched by name here, unlike FindDataCaptureStepDataValue, which
                            // matches the item reference.
                            if (stepDataInstance.Data.Name == dataInstance.Data.Name)
                            {
                                if (stepDataInstance.Value != null)
                                {
                                    dataInstance.Value = stepDataInstance.Value;
                                    return;
                                }
                            }
                        }
                    }
                }

                // The previous step instances don't have the data.  Try to get the value from the input parameters (comes from the parent workflow)
                foreach (var initiationParameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (initiationParameter.DataItem != null && initiationParameter.DataItem.Name == dataInstance.Data.Name &&
                        _workflowInstance.InputParameters.ContainsKey(initiationParameter.ParameterName))
                    {
                        var parameterValue = _workflowInstance.InputParameters[initiationParameter.ParameterName];

                        // The parameter's value is copied even when it is null, and the search
                        // ends at the first matching parameter.
                        dataInstance.Value = parameterValue;

                        return;
                    }
                }
            }
        }
    }
}
