/*
 * Drives workflow instances through the steps of a Carbon model and persists them as JSON.
 * Starting checks required input parameters, resolves the first step through any decision steps
 * and composes a step instance. Advancing validates the current step, picks its successor,
 * resolves decisions again, and then either adds the next step instance or marks the workflow
 * completed. Decisions and validation prerequisites are evaluated by
 * ConditionGroupEvaluatorVisitor, which reads captured values before input parameters.
 * StateChanged carries the whole instance serialized to JSON, and Load turns that JSON back into
 * an instance, limiting the allowed types and rebuilding the engine's Model and ModelXml from the
 * XML the instance holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Data;
using ArgumentValidate = CalveTor.Beryllium.ArgumentValidation.Validate;

namespace CalveTor.Carbon
{
    /// <summary>
    /// The <see cref="WorkflowEngine"/> is the service one uses to interact with the Carbon workflows.
    /// </summary>
    public sealed class WorkflowEngine : IWorkflowEngine
    {
        #region Public Properties and Events

        /// <summary>
        /// Each read copies the model's current workflows into a new array, so callers enumerate a
        /// snapshot. Reads go through Model, which Load replaces, so after a Load the workflows
        /// come from the reloaded model. JsonIgnore keeps them out of any JSON form of the engine.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<Workflow> AvailableWorkflows
        {
            get { return Model.WorkflowLogic.Workflows.ToArray(); }
        }

        /// <summary>
        /// Raw model XML. It is set only by the stream constructor and by Load; an engine built
        /// from a CarbonModel leaves it null. StartWorkflow hands this value to every new
        /// WorkflowInstance, and InitializeInstance later reads it back from the instance to
        /// rebuild the model.
        /// </summary>
        public string ModelXml { get; private set; }

        /// <remarks>
        /// Ignore this property in the serialized version because this class does not have the knowledge of the in-memory
        /// equivalent for self-reference loops. To solve this issue the model will be serialized with its XML representation
        /// and be summoned again based on the xml data.
        /// </remarks>
        [JsonIgnore]
        public CarbonModel Model { get; private set; }

        /// <summary>
        /// Fixed at construction: false for the CarbonModel constructor, true for the stream
        /// constructor. Only Load checks it, through EnsurePersistenceEnabled; SerializeToJson and
        /// the JSON carried by StateChanged are produced either way.
        /// </summary>
        public bool CanPersist { get; }

        /// <summary>
        /// Raised after a start (Initiated), a load (Resumed), a move to another step
        /// (CurrentStepChanged) and completion (Completed). Calls that return early because there
        /// is no current step, or that throw, raise nothing.
        /// </summary>
        public event EventHandler<WorkflowStateChangedEventArgs> StateChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps an already built model. No XML is kept, so Load on this engine throws
        /// InvalidOperationException.
        /// </summary>
        public WorkflowEngine(CarbonModel model)
        {
            ArgumentValidate.Argument(model, "model").IsNotNull();

            Model = model;
            CanPersist = false;
        }

        /// <summary>
        /// Builds the model from XML and keeps the text for persistence. The stream is disposed
        /// during construction. It must support seeking, because it is rewound after being read as
        /// text.
        /// </summary>
        public WorkflowEngine(Stream modelXmlStream)
        {
            ArgumentValidate.Argument(modelXmlStream, "modelXmlStream").IsNotNull();

            LoadModelFromStream(modelXmlStream);
            CanPersist = true;
        }

        /// <summary>
        /// Reads the stream twice: once as text into ModelXml, then again after rewinding, through
        /// the deserializer. The using block disposes the caller's stream once both reads are done.
        /// </summary>
        private void LoadModelFromStream(Stream modelXmlStream)
        {
            using (modelXmlStream)
            {
                var reader = new StreamReader(modelXmlStream);
                ModelXml = reader.ReadToEnd();
                modelXmlStream.Position = 0; // need to reset stream as it was read entirely into a string above.

                var deserializer = new CarbonDeserializer();
                // Model and ModelXml now come from the same bytes. InitializeInstance relies on
                // this pairing when it rebuilds the model from a persisted instance's XML.
                Model = deserializer.DeserializeFromXml(modelXmlStream);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters. Required parameters are checked before any step is resolved, so a missing
        /// one throws ArgumentException without adding a step or raising an event. The first step
        /// is then resolved and composed against the new instance, so decision conditions and
        /// prepopulation can see the input parameters. inputParameters may be null; the
        /// parameterless overload passes null.
        /// </summary>
        public WorkflowInstance StartWorkflow(Workflow workflow, Dictionary<string, object> inputParameters)
        {
            ArgumentValidate.Argument(workflow, "workflow").IsNotNull();

            var workflowInstance = new WorkflowInstance(ModelXml, workflow, inputParameters);

            EvaluateInputParameters(workflowInstance);

            // FirstStep may be a decision step. The visitor follows its true or false branch,
            // repeatedly, until it reaches a data capture or web service step, which it returns
            // unchanged.
            var firstStep = workflow.FirstStep.Accept(new FindNextStepVisitor(workflowInstance));
            // A data capture step gets one data instance per data item, filled from earlier steps
            // or from input parameters. A web service step gets empty return value instances.
            var firstStepInstance = firstStep.Accept(new StepInstanceComposerVisitor(workflowInstance));

            workflowInstance.AddStep(firstStepInstance);

            // The event's JSON is taken after the first step is added, so a subscriber that stores
            // it and later calls Load resumes at that step.
            var eventArgs = BuildStateChangeEventArgs(workflowInstance, WorkflowStateChangeType.Initiated);
            OnStateChanged(eventArgs);

            return workflowInstance;
        }

        /// <summary>
        /// Only the presence of each required key is checked, so a key mapped to null passes.
        /// Parameters are checked in declaration order and the first missing one throws, naming the
        /// parameter and the workflow; any later gaps are reported only on a later attempt.
        /// </summary>
        private void EvaluateInputParameters(WorkflowInstance workflowInstance)
        {
            var requiredParameters = workflowInstance.InitiationWorkflow.WorkflowInitiationParameters.Where(p => p.IsRequired);

            foreach (var parameter in requiredParameters)
            {
                if (!workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                {
                    string message = String.Format(
                        "The required input parameter '{0}' for workflow initiation '{1}' was not supplied.",
                        parameter.ParameterName, workflowInstance.InitiationWorkflow.Name);

                    throw new ArgumentException(message);
                }
            }
        }

        /// <summary>
        /// Passes null input parameters, so only workflows without required parameters can start
        /// through this overload.
        /// </summary>
        public WorkflowInstance StartWorkflow(Workflow workflow)
        {
            return StartWorkflow(workflow, null);
        }



        /// <summary>
        /// Resumes an instance from JSON produced by SerializeToJson, such as the text carried by
        /// StateChanged. Besides returning the instance, this replaces the engine's ModelXml and
        /// Model with those from the state, so AvailableWorkflows and later StartWorkflow calls use
        /// the loaded model. Throws InvalidOperationException unless the engine was built from an
        /// XML stream.
        /// </summary>
        public WorkflowInstance Load(string state)
        {
            EnsurePersistenceEnabled();

            // Type names in the JSON are resolved through WorkflowStateSerializationBinder. A name
            // outside its allowed set throws JsonSerializationException before the instance is
            // used.
            var workflowInstance = DeserializeFromJson<WorkflowInstance>(state);

            InitializeInstance(workflowInstance);

            // Resumed is raised only after InitializeInstance, so the JSON it carries is
            // serialized from the reattached instance.
            var eventArgs = BuildStateChangeEventArgs(workflowInstance, WorkflowStateChangeType.Resumed);
            OnStateChanged(eventArgs);

            return workflowInstance;
        }

        /// <summary>
        /// Only Load calls this. The message points to the stream constructor, the only constructor
        /// that sets CanPersist.
        /// </summary>
        private void EnsurePersistenceEnabled()
        {
            if (!CanPersist)
            {
                throw new InvalidOperationException("Persisting of workflows requires the engine to be instantiated with the xml stream: WorkflowEngine(Stream modelXmlStream).");
            }
        }

        /// <summary>
        /// The JSON holds step instances, but the model has to come from XML. So the model is first
        /// rebuilt from the instance's XML, and then the initiation workflow and each step instance
        /// are resolved against it. Model must be replaced before these calls, since each of them
        /// receives it.
        /// </summary>
        private void InitializeInstance(WorkflowInstance workflowInstance)
        {
            ModelXml = workflowInstance.ModelXml;
            LoadModelFromXml();

            workflowInstance.LoadInitiationWorkflowDefinition(Model);

            // Abandoned step instances are reinitialized too, because AdvanceToNextStep can put
            // one back as the current step.
            var stepInstances = new List<StepInstance>();
            stepInstances.AddRange(workflowInstance.StepInstances);
            stepInstances.AddRange(workflowInstance.AbandonedStepInstances);

            foreach (var stepInstance in stepInstances)
            {
                // The two type tests are independent. Step instances of any other type are left as
                // they were deserialized.
                var dataCaptureStepInstance = stepInstance as DataCaptureStepInstance;
                if (dataCaptureStepInstance != null)
                {
                    dataCaptureStepInstance.LoadStepDefinitionFromModel(Model);
                    dataCaptureStepInstance.LoadDataItemDefinitions(Model);
                    dataCaptureStepInstance.ConvertDataItemValues(Model);
                }

                var webServiceCallStepInstance = stepInstance as WebServiceCallStepInstance;
                if (webServiceCallStepInstance != null)
                {
                    webServiceCallStepInstance.LoadStepDefinitionFromModel(Model);
                    webServiceCallStepInstance.LoadDataItemDefinitions(Model);
                    webServiceCallStepInstance.ConvertDataItemValues(Model);
                }
            }
        }

        /// <summary>
        /// Turns ModelXml back into a stream for the deserializer, the reverse of what the stream
        /// constructor does. The writer is flushed so the text reaches the MemoryStream, and the
        /// stream is rewound so reading starts at its first byte. Without either step the
        /// deserializer would see no data.
        /// </summary>
        private void LoadModelFromXml()
        {
            using (var stream = new MemoryStream())
            {
                var streamWriter = new StreamWriter(stream);
                streamWriter.Write(ModelXml);
                streamWriter.Flush();
                stream.Position = 0;

                var deserializer = new CarbonDeserializer();
                Model = deserializer.DeserializeFromXml(stream);
            }
        }

        /// <summary>
        /// Moves the workflow one step forward. The current step must validate. Its successor comes
        /// from NextStepFromCurrentStepVisitor and is then resolved through decision steps by
        /// FindNextStepVisitor. Reaching an end step completes the workflow; otherwise a step
        /// instance is added and CurrentStepChanged is raised.
        /// </summary>
        public void AdvanceToNextStep(WorkflowInstance workflow)
        {
            ArgumentValidate.Argument(workflow, "workflow").IsNotNull();

            var currentStep = workflow.CurrentStep;

            // If the current step is null, then the workflow must be started first by calling the StartWorkflow() function.
            if (workflow.CurrentStep == null)
            {
                return;
            }

            // Validation runs against the current step's definition and the instance's data. Any
            // report line blocks the move with InvalidOperationException before the workflow
            // changes.
            var validationReport = CheckValidation(workflow, currentStep.StepDefinition);

            if (!validationReport.IsDataValid)
            {
                throw new InvalidOperationException("The current state of the workflow is not valid to go to a next step");
            }

            // Kept in a variable because HasReachedEndStep is read after Accept returns. A fresh
            // visitor starts with the flag false.
            var findNextStepVisitor = new FindNextStepVisitor(workflow);
            var currentStepVisitor = new NextStepFromCurrentStepVisitor(workflow);

            // For a data capture step this is its NextStep. For a web service step it is
            // FailedStep when a technical failure was recorded, otherwise NextStep. The result may
            // still be a decision step.
            var nextStep = currentStep.StepDefinition.Accept(currentStepVisitor);
            var upcomingStep = nextStep.Accept(findNextStepVisitor);

            // Checked before the null test below. Reaching an end step also yields null, and only
            // the flag tells completion apart from an unresolvable flow.
            if (findNextStepVisitor.HasReachedEndStep)
            {
                workflow.IsCompleted = true;

                // Populate the output parameters with the data that was collected.
                workflow.PopulateOutputParameters();

                // Serialized after IsCompleted is set and the output parameters are populated.
                var completedEvendArgs = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.Completed);
                OnStateChanged(completedEvendArgs);

                return;
            }

            if (upcomingStep != null)
            {
                // If the workflow returns an abandoned instance with the upcoming step's name,
                // that instance is reused. Only when it returns null is a new instance composed.
                var previouslyAbandonedStepInstance = workflow.GetPreviouslyAbandonedStepInstance(upcomingStep.Name);

                var stepInstance = previouslyAbandonedStepInstance ??
                                   upcomingStep.Accept(new StepInstanceComposerVisitor(workflow));

                workflow.AddStep(stepInstance);

                var currentStepChangedEventArgs = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.CurrentStepChanged);
                OnStateChanged(currentStepChangedEventArgs);

                return;
            }

            // Reached only when resolution yielded null without visiting an end step.
            throw new InvalidOperationException("Flow not supported");
        }

        /// <summary>
        /// True when there are at least two step instances and either there is no current step or
        /// the current step's definition allows back navigation. Example: two instances whose
        /// current step disallows back navigation give false; a single instance always gives false.
        /// </summary>
        public bool IsBackStepPossible(WorkflowInstance workflow)
        {
            ArgumentValidate.Argument(workflow, "workflow").IsNotNull();

            return workflow.StepInstances.Count() > 1 &&
                (workflow.CurrentStep == null || workflow.CurrentStep.StepDefinition.AllowBackNavigation);
        }

        /// <summary>
        /// Does not consult IsBackStepPossible, so call that first when the back navigation rule
        /// must hold. With no current step nothing changes and no event is raised.
        /// </summary>
        public void BackToPreviousStep(WorkflowInstance workflow)
        {
            ArgumentValidate.Argument(workflow, "workflow").IsNotNull();

            if (workflow.CurrentStep == null)
            {
                return;
            }

            // AbandonStep changes the workflow's steps, and the event below serializes the result.
            workflow.AbandonStep();

            var eventArgs = BuildStateChangeEventArgs(workflow, WorkflowStateChangeType.CurrentStepChanged);
            OnStateChanged(eventArgs);
        }

        /// <summary>
        /// Checks the current step without moving. A current step is required, because CurrentStep
        /// is dereferenced without a null check.
        /// </summary>
        public ValidationReport Validate(WorkflowInstance workflow)
        {
            ArgumentValidate.Argument(workflow, "workflow").IsNotNull();

            return CheckValidation(workflow, workflow.CurrentStep.StepDefinition);
        }

        /// <summary>
        /// ToArray runs the visitor's lazy iterators to the end in one pass. The visitor pushes and
        /// pops its value stacks during that enumeration, so a full pass keeps them balanced.
        /// IsDataValid is true exactly when no line was produced. A new visitor per call keeps the
        /// stacks from carrying over between checks.
        /// </summary>
        private static ValidationReport CheckValidation(WorkflowInstance workflow, Step step)
        {
            var validationReportLineGeneratorVisitor = new ValidationReportLinesGeneratorVisitor(workflow);
            var validationReportlines = step.Accept(validationReportLineGeneratorVisitor).ToArray();

            return new ValidationReport(validationReportlines.Length == 0, validationReportlines);
        }

        /// <summary>
        /// With no subscribers nothing happens, but the event args, including their JSON, have
        /// already been built by then.
        /// </summary>
        private void OnStateChanged(WorkflowStateChangedEventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        /// <summary>
        /// Each event carries the whole instance as JSON in the form Load accepts, so a subscriber
        /// can store it and resume later. The serialization runs for every event, whether or not
        /// anyone is subscribed.
        /// </summary>
        private WorkflowStateChangedEventArgs BuildStateChangeEventArgs(WorkflowInstance workflowInstance, WorkflowStateChangeType changeType)
        {
            string serializedWorkflow = SerializeToJson(workflowInstance);

            var eventArgs = new WorkflowStateChangedEventArgs(changeType, serializedWorkflow);

            return eventArgs;
        }

        /// <summary>
        /// Counterpart of SerializeToJson, used by Load. TypeNameHandling.All lets the type names
        /// in the text choose which concrete types are created, which is why every name goes
        /// through WorkflowStateSerializationBinder.
        /// </summary>
        public static TData DeserializeFromJson<TData>(string data)
        {
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore, // Ignore the object graph looping back to itself.
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor, // Attach the internals' references to the correct types and make sure the hierarchy and object references are properly recreated.
                TypeNameHandling = TypeNameHandling.All,
                SerializationBinder = new WorkflowStateSerializationBinder()
            };

            var item = JsonConvert.DeserializeObject<TData>(data, jsonSerializerSettings);

            return item;
        }

        /// <summary>
        /// Resolves the type names in persisted workflow state, limited to the workflow's own types and
        /// the basic value and collection types of the core library.
        /// </summary>
        private sealed class WorkflowStateSerializationBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
        {
            /// <summary>
            /// The base binder resolves the assembly and type names first. The result is then
            /// checked, and a disallowed type throws JsonSerializationException naming the type as
            /// written in the JSON.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);

                if (!IsPermittedType(type))
                {
                    throw new JsonSerializationException(String.Format("Type '{0}' is not permitted in workflow state.", typeName));
                }

                return type;
            }

            /// <summary>
            /// Recursive check. Arrays are judged by their element type, closed generics by their
            /// definition and every type argument, and any other type by its assembly. Example:
            /// Dictionary&lt;string, object&gt; passes, since Dictionary&lt;,&gt; lies in
            /// System.Collections.Generic and both string and object are allowed. List&lt;Type&gt;
            /// fails, since Type is a core library reference type outside that namespace.
            /// </summary>
            private static bool IsPermittedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsPermittedType(type.GetElementType());
                }

                // Open definitions skip this branch. That is how the definition passed back by the
                // recursion reaches the assembly check instead of recursing again.
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    return IsPermittedType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsPermittedType);
                }

                // Any type from these assemblies is allowed, whatever its namespace.
                var assembly = type.Assembly;
                if (assembly == typeof(WorkflowEngine).Assembly ||
                    assembly == typeof(WorkflowInstance).Assembly ||
                    assembly == typeof(CarbonModel).Assembly ||
                    assembly == typeof(VehicleIdentificationData).Assembly)
                {
                    return true;
                }

                // From the core library, and from the assembly holding Dictionary<,> where that
                // differs, only value types, string, object and types in the
                // System.Collections.Generic namespace pass. For example, Nullable<> and
                // KeyValuePair<,> pass as value types, and List<> passes by its namespace.
                if (assembly == typeof(object).Assembly || assembly == typeof(Dictionary<,>).Assembly)
                {
                    return type.IsValueType ||
                           type == typeof(string) ||
                           type == typeof(object) ||
                           type.Namespace == "System.Collections.Generic";
                }

                // Types from any other assembly are rejected.
                return false;
            }
        }

        /// <summary>
        /// Writes type names for every object so Load can recreate concrete classes such as the
        /// step instance types. Reference loops are skipped rather than raising an error. This runs
        /// regardless of CanPersist, and names are written without the binder, so only the reading
        /// side limits types.
        /// </summary>
        public string SerializeToJson<TData>(TData data)
        {
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore, // Ignore the object graph looping back to itself.
                TypeNameHandling = TypeNameHandling.All
            };

            string state = JsonConvert.SerializeObject(data, jsonSerializerSettings);
            return state;
        }

        #endregion

        /// <summary>
        /// Evaluates the conditions of decision steps and validation prerequisites against one
        /// workflow instance. A node holds condition groups joined by GroupsOperation, each group
        /// holds conditions joined by Operation, and any node can flip its answer with
        /// NegateAnswer. The has-value, is-set and specific-value conditions look up values by data
        /// item name, first in the step instances and then in supplied input parameters. An item
        /// found in neither place gives false before negation.
        /// </summary>
        private sealed class ConditionGroupEvaluatorVisitor : CarbonVisitor<bool>
        {
            /// <summary>
            /// The right operand is passed as a function, so it is evaluated only when the left
            /// value does not already decide the result.
            /// </summary>
            private delegate bool EvaluationFunction(bool leftValue, Func<bool> rightFunction);

            #region Fields

            /// <summary>
            /// &amp;&amp; and || short-circuit. With And a false left side, or with Or a true one,
            /// rightFunction is never called, so the remaining groups or conditions are not
            /// evaluated.
            /// </summary>
            private static readonly EvaluationFunction AndFunction = (leftValue, rightFunction) => leftValue && rightFunction();
            private static readonly EvaluationFunction OrFunction = (leftValue, rightFunction) => leftValue || rightFunction();

            private readonly WorkflowInstance _workflowInstance;

            #endregion

            #region Constructors

            internal ConditionGroupEvaluatorVisitor(WorkflowInstance workflowInstance)
            {
                ArgumentValidate.Argument(workflowInstance, "workflowInstance").IsNotNull();

                _workflowInstance = workflowInstance;
            }

            #endregion
            /// <summary>
            /// Builds a right-nested chain of closures: walking the groups in reverse, each new
            /// closure evaluates its own group and combines it with the chain built so far. For
            /// groups [G1, G2, G3] and And, the result is G1 &amp;&amp; (G2 &amp;&amp; G3),
            /// evaluated left to right; if G1 is false, G2 and G3 are never visited. At least one
            /// group is needed, since with none functionClosure stays null and invoking it throws
            /// NullReferenceException.
            /// </summary>
            public override bool Visit(DecisionStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                EvaluationFunction operationEvaluationFunction = GetEvaluationFunction(carbonObject.GroupsOperation);

                Func<bool> functionClosure = null;
                // In current C# each iteration's foreach variable is a fresh variable, so every
                // closure captures its own group.
                foreach (ConditionGroup groupClosure in carbonObject.ConditionGroups.Reverse())
                {
                    if (functionClosure == null)
                    {
                        functionClosure = () => groupClosure.Accept(this);
                    }
                    else
                    {
                        // The copy into a local is required. If the closure captured
                        // functionClosure itself, it would call itself once functionClosure is
                        // reassigned and recurse without end.
                        Func<bool> lastResultFunctionClosure = functionClosure;
                        functionClosure = () =>
                        {
                            var result = groupClosure.Accept(this);
                            return operationEvaluationFunction(result, lastResultFunctionClosure);
                        };
                    }
                }

                var carbonObjectResult = functionClosure();

                // Negation applies to the combined result, after short-circuiting.
                return carbonObject.NegateAnswer ? !carbonObjectResult : carbonObjectResult;
            }

            /// <summary>
            /// Same chain as for decision steps, applied to a prerequisite's groups.
            /// ValidatePreconditions in the report visitor calls this to decide whether a
            /// validation applies.
            /// </summary>
            public override bool Visit(ValidationPrerequisite carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                EvaluationFunction operationEvaluationFunction = GetEvaluationFunction(carbonObject.GroupsOperation);

                Func<bool> functionClosure = null;
                foreach (ConditionGroup groupClosure in carbonObject.ConditionGroups.Reverse())
                {
                    if (functionClosure == null)
                    {
                        functionClosure = () => groupClosure.Accept(this);
                    }
                    else
                    {
                        Func<bool> lastResultFunctionClosure = functionClosure;
                        functionClosure = () =>
                        {
                            var result = groupClosure.Accept(this);
                            return operationEvaluationFunction(result, lastResultFunctionClosure);
                        };
                    }
                }

                var carbonObjectResult = functionClosure();

                return carbonObject.NegateAnswer ? !carbonObjectResult : carbonObjectResult;
            }

            /// <summary>
            /// Within one group every condition uses the same Operation, so mixing And and Or needs
            /// several groups combined by the parent's GroupsOperation. Example with Or over [C1,
            /// C2]: if C1 is true, the result is true without visiting C2.
            /// </summary>
            public override bool Visit(ConditionGroup carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                EvaluationFunction operationEvaluationFunction = GetEvaluationFunction(carbonObject.Operation);

                Func<bool> functionClosure = null;
                foreach (Condition conditionClosure in carbonObject.Conditions.Reverse())
                {
                    if (functionClosure == null)
                    {
                        functionClosure = () => conditionClosure.Accept(this);
                    }
                    else
                    {
                        Func<bool> lastResultFunctionClosure = functionClosure;
                        functionClosure = () =>
                        {
                            var result = conditionClosure.Accept(this);
                            return operationEvaluationFunction(result, lastResultFunctionClosure);
                        };
                    }
                }

                var carbonObjectResult = functionClosure();

                return carbonObject.NegateAnswer ? !carbonObjectResult : carbonObjectResult;
            }

            /// <summary>
            /// Compares the condition's workflow with the instance's InitiationWorkflow using ==.
            /// Negation applies to that comparison.
            /// </summary>
            public override bool Visit(IsActiveWorkflowCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var result = carbonObject.Workflow == _workflowInstance.InitiationWorkflow;

                return carbonObject.NegateAnswer ? !result : result;
            }

            /// <summary>
            /// The first data instance whose item name matches decides, searching step instances in
            /// order, even if a later step holds the same item with a value. A value counts unless
            /// it is null or an empty string; whitespace counts as a value. Input parameters bound
            /// to the item are consulted only when no step has the item.
            /// </summary>
            public override bool Visit(HasValueCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                foreach (StepInstance step in _workflowInstance.StepInstances)
                {
                    foreach (DataInstance dataInstance in step.DataInstances)
                    {
                        if (dataInstance.Data.Name == carbonObject.DataItem.Name)
                        {
                            var result = dataInstance.Value != null &&
                                         (!(dataInstance.Value is string) ||
                                          !String.IsNullOrEmpty((string) dataInstance.Value));

                            return carbonObject.NegateAnswer ? !result : result;
                        }
                    }
                }

                foreach (var parameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (parameter.DataItem == null ||
                        parameter.DataItem.Name != carbonObject.DataItem.Name)
                    {
                        continue;
                    }

                    // Unsupplied parameters are skipped, so another parameter bound to the same
                    // item can still answer.
                    if (!_workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                    {
                        continue;
                    }

                    var result = _workflowInstance.InputParameters[parameter.ParameterName];


                    var bResult = result != null && (!(result is string) ||
                                 !String.IsNullOrEmpty(result as string));

                    return carbonObject.NegateAnswer ? !bResult : bResult;
                }

                // The item was found nowhere, so it has no value: false, flipped when negated.
                // Example: a negated condition on an item that was never captured or supplied
                // returns true.
                return carbonObject.NegateAnswer;
            }

            /// <summary>
            /// Only data instances whose item is a BooleanDataItem with the matching name qualify.
            /// A null value counts as false. A non-null value is unboxed to bool, so a value of
            /// another type throws InvalidCastException. Input parameters bound to the item are
            /// read the same way.
            /// </summary>
            public override bool Visit(IsSetCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                foreach (StepInstance step in _workflowInstance.StepInstances)
                {
                    foreach (DataInstance dataInstance in step.DataInstances)
                    {
                        var booleanDataItem = dataInstance.Data as BooleanDataItem;
                        if (booleanDataItem != null && booleanDataItem.Name == carbonObject.BooleanDataItem.Name)
                        {
                            var result = false;
                            if (dataInstance.Value != null)
                            {
                                result = (bool)dataInstance.Value;
                            }

                            return carbonObject.NegateAnswer ? !result : result;
                        }
                    }
                }

                foreach (var parameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (parameter.DataItem == null || parameter.DataItem.Name != carbonObject.BooleanDataItem.Name)
                    {
                        continue;
                    }

                    if (!_workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                    {
                        continue;
                    }

                    var result = false;

                    var parameterValue = _workflowInstance.InputParameters[parameter.ParameterName];
                    if (parameterValue != null)
                    {
                        result = (bool)parameterValue;
                    }

                    return carbonObject.NegateAnswer ? !result : result;
                }

                return carbonObject.NegateAnswer;
            }

            /// <summary>
            /// Step values are compared by the Key of their KeyValuePair&lt;string, string&gt;
            /// using ==, which is ordinal and case-sensitive. A null value gives a null key, which
            /// matches only a null SpecificKey. Example: stored key "A" against SpecificKey "a"
            /// gives false here, but true in the parameter branch below, which ignores case.
            /// </summary>
            public override bool Visit(ChoiceHasSpecificValueCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                foreach (StepInstance step in _workflowInstance.StepInstances)
                {
                    foreach (DataInstance dataInstance in step.DataInstances)
                    {
                        var choiceDataItem = dataInstance.Data as ChoiceDataItem;
                        if (choiceDataItem != null && choiceDataItem.Name == carbonObject.ChoiceDataItem.Name)
                        {
                            string result = null;

                            if (dataInstance.Value != null)
                            {
                                var choiceValue = (KeyValuePair<string, string>)dataInstance.Value;
                                result = choiceValue.Key;
                            }

                            var b = result == carbonObject.SpecificKey;
                            return carbonObject.NegateAnswer ? !b : b;
                        }
                    }
                }

                foreach (var parameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (parameter.DataItem == null || parameter.DataItem.Name != carbonObject.ChoiceDataItem.Name)
                    {
                        continue;
                    }

                    if (!_workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                    {
                        continue;
                    }

                    string result = null;

                    var parameterValue = _workflowInstance.InputParameters[parameter.ParameterName];
                    if (parameterValue != null)
                    {
                        var choiceValue = (KeyValuePair<string, string>)parameterValue;
                        result = choiceValue.Key;
                    }

                    var b = String.Compare(result, carbonObject.SpecificKey, StringComparison.OrdinalIgnoreCase) == 0;
                    return carbonObject.NegateAnswer ? !b : b;
                }

                return carbonObject.NegateAnswer;
            }

            /// <summary>
            /// Matches any data item type by name and turns its value into a string through
            /// DataItemValueProviderVisitor before a case-insensitive ordinal comparison with
            /// SpecificValue. String.Compare orders null before any string and treats two nulls as
            /// equal, so a null string matches only a null SpecificValue.
            /// </summary>
            public override bool Visit(DataItemHasSpecificValueCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                foreach (StepInstance step in _workflowInstance.StepInstances)
                {
                    foreach (DataInstance dataInstance in step.DataInstances)
                    {
                        var dataItem = dataInstance.Data;
                        if (dataItem != null && dataItem.Name == carbonObject.DataItem.Name)
                        {
                            var dataItemValueVisitor = new DataItemValueProviderVisitor(dataInstance, true, false);
                            var result = (string) dataItem.Accept(dataItemValueVisitor);

                            var isSpecificValue = String.Compare(result, carbonObject.SpecificValue, StringComparison.OrdinalIgnoreCase)
                                       == 0;

                            return carbonObject.NegateAnswer
                                       ? !isSpecificValue
                                       : isSpecificValue;
                        }
                    }
                }

                foreach (var parameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (parameter.DataItem == null || parameter.DataItem.Name != carbonObject.DataItem.Name)
                    {
                        continue;
                    }

                    if (!_workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                    {
                        continue;
                    }

                    var parameterValue = _workflowInstance.InputParameters[parameter.ParameterName];

                    // Parameter values are turned into text by type. A choice pair gives its
                    // Value, not the Key that ChoiceHasSpecificValueCondition uses. A string is
                    // taken as is, anything else uses ToString, and null stays null. Example: an
                    // int 42 becomes "42" and matches SpecificValue "42".
                    string stringValue;
                    if (parameterValue is KeyValuePair<string, string>)
                    {
                        stringValue = ((KeyValuePair<string, string>) parameterValue).Value;
                    }
                    else if (parameterValue is string)
                    {
                        stringValue = (string) parameterValue;
                    }
                    else
                    {
                        stringValue = parameterValue?.ToString();
                    }

                    var isSpecificValue = String.Compare(stringValue, carbonObject.SpecificValue, StringComparison.OrdinalIgnoreCase)
                               == 0;

                    return carbonObject.NegateAnswer
                               ? !isSpecificValue
                               : isSpecificValue;
                }

                return carbonObject.NegateAnswer;
            }

            /// <summary>
            /// Both operands come from ValueProviderVisitor over the instance. Null sorts below any
            /// value: two nulls compare equal, a null left side is less, and a null right side
            /// makes the left side greater. Non-null operands are compared by the first matching
            /// rule: same-type int, double, bool or string; then int and double mixed, as double;
            /// then both turned into text with ToString and compared as strings.
            /// </summary>
            public override bool Visit(ComparisonCondition carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var result = false;

                var valueVisitor = new ValueProviderVisitor(_workflowInstance, false);
                var leftValue = carbonObject.LeftValueProvider.Accept(valueVisitor);
                var rightValue = carbonObject.RightValueProvider.Accept(valueVisitor);

                int compareValue;

                if (leftValue == null && rightValue == null)
                {
                    compareValue = 0;
                }
                else if (leftValue != null && rightValue == null)
                {
                    compareValue = 1;
                }
                else if (leftValue == null)
                {
                    compareValue = -1;
                }
                else if (leftValue is int && rightValue is int)
                {
                    compareValue = Compare((int) leftValue, (int) rightValue);
                }
                else if (leftValue is double && rightValue is double)
                {
                    compareValue = Compare((double) leftValue, (double) rightValue);
                }
                else if (leftValue is bool && rightValue is bool)
                {
                    compareValue = Compare((bool) leftValue, (bool) rightValue);
                }
                else if (leftValue is string && rightValue is string)
                {
                    compareValue = Compare((string) leftValue, (string) rightValue);
                }
                else if ((leftValue is int || leftValue is double) && (rightValue is int || rightValue is double))
                {
                    // Example: left int 3 and right double 2.5 reach this branch and compare as
                    // 3.0 against 2.5. That gives a positive value, so GreaterThan is true.
                    compareValue = Compare(Convert.ToDouble(leftValue), Convert.ToDouble(rightValue));
                }
                else
                {
                    // Fallback for any other pair, such as int 10 against string "9". The texts
                    // "10" and "9" are compared, the first character decides, and 10 counts as
                    // less than 9.
                    compareValue = Compare(leftValue.ToString(), rightValue.ToString());
                }

                // The sign of compareValue decides each operator.
                switch (carbonObject.Operator)
                {
                    case ComparisonOperator.Equals:
                        result = compareValue == 0;
                        break;
                    case ComparisonOperator.LessThan:
                        result = compareValue < 0;
                        break;
                    case ComparisonOperator.GreaterThan:
                        result = compareValue > 0;
                        break;
                    case ComparisonOperator.LessThanOrEqual:
                        result = compareValue <= 0;
                        break;
                    case ComparisonOperator.GreaterThanOrEqual:
                        result = compareValue >= 0;
                        break;
                    default:
                        // An operator outside the five gives false, which NegateAnswer then turns
                        // into true.
                        result = false;
                        break;
                }

                return carbonObject.NegateAnswer ? !result : result;
            }

            /// <summary>
            /// Generic over IComparable&lt;T&gt;, so ints, doubles and bools compare without
            /// boxing. bool orders false before true. string.CompareTo is culture-sensitive, unlike
            /// the ordinal comparisons in the specific-value conditions.
            /// </summary>
            private static int Compare<T>(T leftValue, T rightValue)
                where T : IComparable<T>
            {
                return leftValue.CompareTo(rightValue);
            }

            /// <summary>
            /// Maps a model operation to its delegate. Any value other than And and Or throws
            /// NotSupportedException naming it. The throw happens when the node is visited, before
            /// any of its groups or conditions are evaluated.
            /// </summary>
            private static EvaluationFunction GetEvaluationFunction(BinaryBooleanOperation operation)
            {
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
        /// Maps each kind of return value to the DataItem held in its Value.
        /// StepInstanceComposerVisitor uses it to build an empty data instance for every return
        /// value of a web service step.
        /// </summary>
        public sealed class ReturnValueDataItemVisitor : CarbonVisitor<DataItem>
        {
            #region Public Methods

            public override DataItem Visit(BooleanReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(ChoiceReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(FreeStringReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(GuidReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(ListReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(SelectionReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            public override DataItem Visit(VehicleDamageReturnValue carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.Value;
            }

            #endregion
        }

        /// <summary>
        /// Produces the validation lines for a step. Step handlers walk data items, item handlers
        /// walk their validations, and reference nodes forward to global validations. The global
        /// validation handlers read which item and value they are checking from two stacks, which
        /// HandleDataCaptureStep pushes before visiting an item and pops afterwards. Because every
        /// handler is a lazy iterator, the pushes and pops happen while the result is enumerated,
        /// so it must be enumerated once, fully and in order, as CheckValidation does.
        /// </summary>
        private sealed class ValidationReportLinesGeneratorVisitor : HierarchicalVisitor<IEnumerable<ValidationReportLine>>
        {
            #region Fields

            private readonly WorkflowInstance _workflowInstance;
            /// <summary>
            /// The two stacks move in lockstep, so the top of each always describes the data item
            /// currently being validated. A null value means nothing was captured, or the current
            /// step is not a data capture step.
            /// </summary>
            private readonly Stack<object> _lastDataValues = new Stack<object>();
            private readonly Stack<DataItem> _lastDataItems = new Stack<DataItem>();

            #endregion

            #region Constructors

            internal ValidationReportLinesGeneratorVisitor(WorkflowInstance workflowInstance)
            {
                ArgumentValidate.Argument(workflowInstance, "workflowInstance").IsNotNull();

                _workflowInstance = workflowInstance;
            }

            #endregion

            #region Overriden Methods

            /// <summary>
            /// Web service steps produce no lines, so validation never blocks advancing from one.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleWebServiceCallStep(WebServiceCallStep carbonObject)
            {
                yield break;
            }

            /// <summary>
            /// Each item's value is looked up in the current step and pushed with the item while
            /// its validations run, then popped, so each data item is validated against its own
            /// value.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleDataCaptureStep(DataCaptureStep carbonObject)
            {
                foreach (var dataItem in carbonObject.DataItems)
                {
                    _lastDataValues.Push(FindDataCaptureStepDataValue(dataItem));
                    _lastDataItems.Push(dataItem);

                    foreach (var report in dataItem.Accept(this))
                    {
                        yield return report;
                    }

                    _lastDataValues.Pop();
                    _lastDataItems.Pop();
                }
            }

            /// <summary>
            /// Yields the lines of each generic validation attached to the item, in order.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleDataItem(DataItem carbonObject)
            {
                foreach (var globalGenericValidation in carbonObject.GenericValidations)
                {
                    foreach (var report in globalGenericValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            /// <summary>
            /// Forwards to the shared global validation. It runs against whichever item and value
            /// are on top of the stacks, so one global validation can serve many items.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalGenericValidation.Accept(this);
            }

            /// <summary>
            /// Typed item handlers, here and below, yield the base handler's lines first and then
            /// those of the type-specific validations. This fixes the order of lines in the report.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleFreeStringDataItem(FreeStringDataItem carbonObject)
            {
                foreach (var validationReportLine in base.HandleFreeStringDataItem(carbonObject))
                {
                    yield return validationReportLine;
                }

                foreach (var freeStringValidation in carbonObject.FreeStringValidations)
                {
                    foreach (var report in freeStringValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleStockIdDataItem(StockIdDataItem carbonObject)
            {
                foreach (var validationReportLine in base.HandleStockIdDataItem(carbonObject))
                {
                    yield return validationReportLine;
                }

                foreach (var stockIdValidation in carbonObject.StockIdValidations)
                {
                    foreach (var report in stockIdValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleBooleanDataItem(BooleanDataItem carbonObject)
            {
                foreach (var validationReportLine in base.HandleBooleanDataItem(carbonObject))
                {
                    yield return validationReportLine;
                }

                foreach (var booleanValidation in carbonObject.BooleanValidations)
                {
                    foreach (var report in booleanValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleChoiceDataItem(ChoiceDataItem carbonObject)
            {
                foreach (var validationReportLine in base.HandleChoiceDataItem(carbonObject))
                {
                    yield return validationReportLine;
                }

                foreach (var choiceValidation in carbonObject.ChoiceValidations)
                {
                    foreach (var report in choiceValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject)
            {
                foreach (var validationReportLine in base.HandleVehicleIdentificationDataItem(carbonObject))
                {
                    yield return validationReportLine;
                }

                foreach (var vehicleIdentificationValidation in carbonObject.VehicleIdentificationValidations)
                {
                    foreach (var report in vehicleIdentificationValidation.Accept(this))
                    {
                        yield return report;
                    }
                }
            }

            /// <summary>
            /// Checks a vehicle identification value once its preconditions hold. A value that is
            /// not VehicleIdentificationData, null included, fails with the plain message.
            /// Otherwise the rules run in a fixed order and only the first failing one sets a
            /// message: the general message plus that rule's detail. So at most one line is
            /// produced.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                var value = _lastDataValues.Peek() as VehicleIdentificationData;
                string validationFailedMessage = null;
                if (value == null)
                {
                    validationFailedMessage = carbonObject.ValidationFailedMessage;
                }
                else
                {
                    if (carbonObject.RequiresBurnoutSelection &&
                        value.IsIdentificationPossible.HasValue &&
                        !value.IsIdentificationPossible.Value &&
                        !value.IsBurnout.HasValue)
                    {
                        // Burnout rule: fails only when identification was explicitly marked
                        // impossible and burnout was not answered. An unanswered
                        // IsIdentificationPossible skips it.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.BurnoutSelectionRequiredMessage);
                    }
                    else if (carbonObject.RequiresScannedDisk &&
                        string.IsNullOrWhiteSpace(value.LicenseDisk?.RawData))
                    {
                        // Scan rule: a missing disk and whitespace-only raw data both count as not
                        // scanned.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.ScannedDiskRequiredMessage);
                    }
                    else if (carbonObject.RequiresScanCorrectSelection &&
                             value.LicenseDisk != null &&
                             !value.IsLicenseDiskDetailCorrect.HasValue)
                    {
                        // Applies only when a disk was scanned and it has not been answered
                        // whether its details are correct.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.ScanCorrectSelectionRequiredMessage);
                    }
                    else if (carbonObject.RequiresNumberPlate &&
                        ((string.IsNullOrWhiteSpace(value.LicenseDisk?.LicensePlateNumber) && string.IsNullOrWhiteSpace(value.EnteredLicensePlateNumber)) || (value.IsLicenseDiskDetailCorrect.HasValue && !value.IsLicenseDiskDetailCorrect.Value && string.IsNullOrWhiteSpace(value.EnteredLicensePlateNumber))))
                    {
                        // Plate rule: fails when neither the disk nor the entry has a plate, or
                        // when the disk was marked incorrect and nothing was entered. Example: a
                        // disk plate whose correctness is unanswered passes; the same disk marked
                        // incorrect fails until a plate is entered.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.NumberPlateRequiredMessage);
                    }
                    else if(carbonObject.RequiresNumberPlateIfIdentificationPossible &&
                        value.IsIdentificationPossible.HasValue &&
                        value.IsIdentificationPossible.Value &&
                        ((string.IsNullOrWhiteSpace(value.LicenseDisk?.LicensePlateNumber) && string.IsNullOrWhiteSpace(value.EnteredLicensePlateNumber)) || (value.IsLicenseDiskDetailCorrect.HasValue && !value.IsLicenseDiskDetailCorrect.Value && string.IsNullOrWhiteSpace(value.EnteredLicensePlateNumber))))
                    {
                        // Same plate test, applied only when identification was explicitly marked
                        // possible.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.NumberPlateRequiredMessage);
                    }
                    else if (carbonObject.RequiresVin &&
                        ((string.IsNullOrWhiteSpace(value.LicenseDisk?.Vin) && string.IsNullOrWhiteSpace(value.EnteredVin)) || (value.IsLicenseDiskDetailCorrect.HasValue && !value.IsLicenseDiskDetailCorrect.Value && string.IsNullOrWhiteSpace(value.EnteredVin))))
                    {
                        // Same pattern as the plate rule, applied to the VIN.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.VinRequiredMessage);
                    }
                    else if (carbonObject.RequiresReference && String.IsNullOrWhiteSpace(value.Reference))
                    {
                        // Unconditional reference rule; a whitespace-only reference counts as
                        // missing.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.ReferenceRequiredMessage);
                    }
                    else if (carbonObject.RequiresReferenceIfIdentificationNotPossible &&
                             (!value.IsIdentificationPossible.HasValue ||
                             !value.IsIdentificationPossible.Value) &&
                             String.IsNullOrWhiteSpace(value.Reference))
                    {
                        // A reference is needed when identification is not marked possible,
                        // including when that question was never answered.
                        validationFailedMessage = GetVehicleIdentificationMessage(carbonObject.ValidationFailedMessage, carbonObject.ReferenceRequiredMessage);
                    }
                }

                // Null when no rule failed. A combined message always contains " - ", so a failing
                // value is always reported unless the plain message used for a missing value is
                // empty.
                if (!String.IsNullOrWhiteSpace(validationFailedMessage))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, validationFailedMessage);
                }
            }

            /// <summary>
            /// Joins the parts with " - "; a null part becomes empty text. Example: "Vehicle
            /// incomplete" and "VIN required" give "Vehicle incomplete - VIN required".
            /// </summary>
            private string GetVehicleIdentificationMessage(string validationFailedMessage, string additionalDetail)
            {
                return validationFailedMessage + " - " + additionalDetail;
            }

            /// <summary>
            /// Fails only on null or the exact empty string. Whitespace, false and zero all count
            /// as filled.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                if (_lastDataValues.Peek() == null || string.Empty.Equals(_lastDataValues.Peek()))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            /// <summary>
            /// All prerequisites must hold. They are checked in order, stopping at the first false,
            /// and an empty list means the validation always applies.
            /// </summary>
            private bool ValidatePreconditions(GlobalValidation carbonObject)
            {
                foreach (var conditionGroup in carbonObject.ValidationPrerequisites)
                {
                    var conditionGroupEvaluatorVisitor = new ConditionGroupEvaluatorVisitor(_workflowInstance);
                    var conditionSatisfied = conditionGroup.Accept(conditionGroupEvaluatorVisitor);
                    if (!conditionSatisfied)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Exactly one of two items must be filled: the item being validated and
            /// carbonObject.DataItem, both read from the current step. Null and the empty string
            /// count as empty. Example: current "x" with the other item null passes; both filled or
            /// both empty fail. An other item that is not in the current step always reads as
            /// empty.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                var dataItemValue = FindDataCaptureStepDataValue(carbonObject.DataItem);
                bool dataItemValueIsFilled = dataItemValue != null && !string.Empty.Equals(dataItemValue);
                bool currentValueIsFilled = _lastDataValues.Peek() != null && !string.Empty.Equals(_lastDataValues.Peek());

                if ((currentValueIsFilled && dataItemValueIsFilled) || (!currentValueIsFilled && !dataItemValueIsFilled))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            /// <summary>
            /// Requires exactly RequiredValue, using string.Equals, which is ordinal and
            /// case-sensitive. Null fails, and a non-string value throws InvalidCastException at
            /// the cast.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }


                if (_lastDataValues.Peek() == null || !((string)_lastDataValues.Peek()).Equals(carbonObject.RequiredValue))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            /// <summary>
            /// Null fails. Otherwise the value is unboxed to bool and compared with RequiredValue;
            /// a value of another type throws InvalidCastException.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                if (_lastDataValues.Peek() == null || !((bool)_lastDataValues.Peek()).Equals(carbonObject.RequiredValue))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                // The as operator with a nullable type yields null for a null value or for any
                // value that is not a KeyValuePair<string, string>, and that fails. Otherwise both
                // parts must match with ordinal ==: the key against RequiredValue.Key turned into
                // text, and the value against RequiredValue.Value.
                var lastValue = _lastDataValues.Peek() as KeyValuePair<string, string>?;
                if (!lastValue.HasValue ||
                    lastValue.Value.Key != carbonObject.RequiredValue.Key.ToString() ||
                    lastValue.Value.Value != carbonObject.RequiredValue.Value)
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            /// <summary>
            /// Reference nodes, here and in the next three handlers, forward to the global
            /// validation they point to. That validation then checks the item on top of the stacks.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalStringValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalBooleanValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalVehicleIdentificationValidation.Accept(this);
            }

            protected override IEnumerable<ValidationReportLine> HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.GlobalStockIdValidation.Accept(this);
            }

            /// <summary>
            /// Empty or null values are skipped, so a pattern alone does not make an item required.
            /// The Regex is built on every evaluation with default, case-sensitive options. IsMatch
            /// succeeds on a match anywhere in the value unless the pattern is anchored; for
            /// example \d+ accepts "ab1". A non-string value throws InvalidCastException at the
            /// cast.
            /// </summary>
            protected override IEnumerable<ValidationReportLine> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                var regex = new Regex(carbonObject.RegularExpression);
                var value = (string) _lastDataValues.Peek();

                if (!String.IsNullOrEmpty(value) && !regex.IsMatch(value))
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            protected override IEnumerable<ValidationReportLine> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionSatisfied = ValidatePreconditions(carbonObject);
                if (!conditionSatisfied)
                {
                    yield break;
                }

                // A non-string value throws InvalidCastException here. Empty and null values pass
                // without any check.
                var value = (string)_lastDataValues.Peek();

                if (String.IsNullOrEmpty(value))
                {
                    yield break;
                }


                // The value must start with http and end with a stock id of two uppercase letters,
                // two digits and two uppercase letters. The tenant is the path segment just before
                // the stock id, and it may be empty. Example: a value ending in /t1/AB12CD gives
                // tenant t1, while one ending in /t1/ab12cd does not match and fails.
                const string stockIdExpression = @"^http(.)+\/(?<TenantId>[^\/]*)\/(?<StockId>[A-Z]{2}[\d]{2}[A-Z]{2})$";

                var match = Regex.Match(value, stockIdExpression);
                // The captured tenant is compared with Tenant, ignoring case under the current
                // culture.
                if (!match.Success || string.Compare(match.Groups["TenantId"].Value, carbonObject.Tenant, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    yield return new ValidationReportLine(new[] { _lastDataItems.Peek() }, carbonObject.ValidationFailedMessage);
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Looks only at the current step and matches the definition by reference, not by name
            /// as the conditions do. Returns null when the current step is not a data capture step,
            /// when the item is absent, or when its value is null, and callers cannot tell these
            /// cases apart.
            /// </summary>
            private object FindDataCaptureStepDataValue(DataItem data)
            {
                var dataCaptureStepInstance = _workflowInstance.CurrentStep as DataCaptureStepInstance;
                if (dataCaptureStepInstance == null)
                {
                    return null;
                }

                return (from d in dataCaptureStepInstance.DataInstances where d.Data == data select d.Value).FirstOrDefault();
            }

            private object FindWebServiceCallStepDataValue(ReturnValue returnValue)
            {
                var webServiceCallStepInstance = _workflowInstance.CurrentStep as WebServiceCallStepInstance;
                if (webServiceCallStepInstance == null)
                {
                    return null;
                }

                var result = (from r in webServiceCallStepInstance.ReturnValueInstances where r.ReturnValue.Name == returnValue.Name select r.DataInstance.Value).FirstOrDefault();
                return result;
            }
            #endregion
        }

        /// <summary>
        /// Resolves a step definition to the next one that needs an instance. Data capture and web
        /// service steps return themselves, decision steps are evaluated and their chosen branch
        /// resolved in turn, and an end step sets HasReachedEndStep and returns null.
        /// </summary>
        private sealed class FindNextStepVisitor : CarbonVisitor<Step>
        {
            #region Fields

            private readonly WorkflowInstance _workflowInstance;

            #endregion

            #region Properties

            /// <summary>
            /// Never reset, so each visitor serves one resolution and is read afterwards.
            /// </summary>
            public bool HasReachedEndStep { get; private set; }

            #endregion

            #region Constructors

            internal FindNextStepVisitor(WorkflowInstance workflowInstance)
            {
                ArgumentValidate.Argument(workflowInstance, "workflowInstance").IsNotNull();

                _workflowInstance = workflowInstance;
            }

            #endregion

            #region Public Methods

            public override Step Visit(DataCaptureStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject;
            }

            public override Step Visit(WebServiceCallStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject;
            }

            /// <summary>
            /// Chains of decision steps are followed recursively until a non-decision step is
            /// reached.
            /// </summary>
            public override Step Visit(DecisionStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var conditionGroupEvaluatorVisitor = new ConditionGroupEvaluatorVisitor(_workflowInstance);

                bool result = carbonObject.Accept(conditionGroupEvaluatorVisitor);

                var nextStep = result ? carbonObject.TrueStep : carbonObject.FalseStep;
                return nextStep.Accept(this);
            }

            public override Step Visit(EndStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                HasReachedEndStep = true;
                return null;
            }

            #endregion
        }

        /// <summary>
        /// Gives the definition that follows a finished step, before any decision step is resolved.
        /// </summary>
        private sealed class NextStepFromCurrentStepVisitor : CarbonVisitor<Step>
        {
            #region Fields

            private readonly WorkflowInstance _workflowInstance;

            #endregion

            #region Constructors

            public NextStepFromCurrentStepVisitor(WorkflowInstance workflowInstance)
            {
                _workflowInstance = workflowInstance;
            }

            #endregion

            #region Public Methods

            public override Step Visit(DataCaptureStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                return carbonObject.NextStep;
            }

            /// <summary>
            /// Looks through every step instance, not only the current one, for instances of this
            /// step by name. If any of them recorded a technical failure, the failure branch is
            /// taken. An instance with this name that is not a WebServiceCallStepInstance throws
            /// InvalidCastException at the cast.
            /// </summary>
            public override Step Visit(WebServiceCallStep carbonObject)
            {
                foreach (var stepInstance in _workflowInstance.StepInstances)
                {
                    if (stepInstance.StepDefinition.Name == carbonObject.Name)
                    {
                        var webServiceCallStepInstance = (WebServiceCallStepInstance)stepInstance;

                        if (webServiceCallStepInstance.TechnicalFailureOccurred)
                        {
                            return carbonObject.FailedStep;
                        }
                    }
                }

                return carbonObject.NextStep;
            }

            #endregion
        }

        /// <summary>
        /// Builds a fresh step instance for a definition. A data capture step gets one data
        /// instance per data item, prepopulated where possible. A web service step gets one return
        /// value instance per return value, each with an empty data instance and no prepopulation.
        /// </summary>
        private sealed class StepInstanceComposerVisitor : CarbonVisitor<StepInstance>
        {
            #region Fields

            private readonly WorkflowInstance _workflowInstance;

            #endregion

            #region Constructors

            public StepInstanceComposerVisitor(WorkflowInstance workflowInstance)
            {
                _workflowInstance = workflowInstance;
            }

            #endregion

            #region Public Methods

            public override StepInstance Visit(DataCaptureStep carbonObject)
            {
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                // ToArray fixes the data instances, so the objects filled by prepopulation are the
                // same ones handed to the step instance. A lazy sequence would create new, empty
                // instances when enumerated a second time.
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
                ArgumentValidate.Argument(carbonObject, "carbonObject").IsNotNull();

                var dataInstances = new List<ReturnValueInstance>();
                foreach (var returnValue in carbonObject.ReturnValues)
                {
                    var dataItem = returnValue.Accept(new WorkflowEngine.ReturnValueDataItemVisitor());
                    var dataInstance = new DataInstance(dataItem, null);
                    var returnValueInstance = new ReturnValueInstance(returnValue, dataInstance);

                    dataInstances.Add(returnValueInstance);
                }

                return new WebServiceCallStepInstance(carbonObject, dataInstances.ToArray());
            }

            private void PrepopulateExistingDataInstance(DataInstance dataInstance)
            {
                SetDataInstanceValueIfAlreadySet(dataInstance);
            }

            /// <summary>
            /// Takes a value from earlier steps first: the first non-null value among the step
            /// instances whose item has the same name. Only if none is found does it use the first
            /// supplied initiation parameter bound to that item, copying its value even when that
            /// value is null. Example: an item captured as "Red" in an earlier step starts as "Red"
            /// in the new step.
            /// </summary>
            private void SetDataInstanceValueIfAlreadySet(DataInstance dataInstance)
            {
                // Already have a value, don't look around more.
                if (dataInstance.Value != null)
                {
                    return;
                }

                if (_workflowInstance.StepInstances.Any())
                {
                    foreach (var stepInstance in _workflowInstance.StepInstances)
                    {
                        foreach (var stepInstanceDataInstance in stepInstance.DataInstances)
                        {
                            if (stepInstanceDataInstance.Data.Name == dataInstance.Data.Name && stepInstanceDataInstance.Value != null)
                            {
                                dataInstance.Value = stepInstanceDataInstance.Value;
                                return;
                            }
                        }
                    }
                }

                foreach (var parameter in _workflowInstance.InitiationWorkflow.WorkflowInitiationParameters)
                {
                    if (parameter.DataItem == null || parameter.DataItem.Name != dataInstance.Data.Name)
                    {
                        continue;
                    }

                    // Parameters that are declared but not supplied are skipped.
                    if (!_workflowInstance.InputParameters.ContainsKey(parameter.ParameterName))
                    {
                        continue;
                    }

                    var parameterValue = _workflowInstance.InputParameters[parameter.ParameterName];

                    dataInstance.Value = parameterValue;
                    return; // only one parameter should exist for a given data item
                }
            }

            #endregion
        }
    }
}
