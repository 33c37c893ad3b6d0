/*
 * Runs WorkflowEngine against the definition file copied beside the test assembly. Each test gets
 * a fresh engine, starts the single workflow named Simple through Start, and fills the Capture
 * step's two items through Capture. It then advances, validates or exports the instance. The tests
 * check the parsed model, which branch the boolean value picks, that an invalid step blocks
 * advancing without changing the instance, and the XML export of the captured values.
 */
using System;
using System.IO;
using System.Linq;
using CalveTor.Carbon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the Carbon engine through Data/SimpleWorkflow.xml:
    /// Capture (FullName required, Approved) -> Decide (Approved is set?) -> Accepted | Rejected -> Done.
    /// </summary>
    public class CarbonEngineTests
    {
        private static readonly string DefinitionPath = Path.Combine(AppContext.BaseDirectory, "Data", "SimpleWorkflow.xml");

        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own engine and
        /// no workflow state carries over between tests.
        /// </summary>
        private readonly WorkflowEngine _engine = new WorkflowEngine(File.OpenRead(DefinitionPath));

        /// <summary>
        /// Single throws if the definition holds no workflow named Simple or more than one, so a
        /// changed definition fails here before any step is checked.
        /// </summary>
        private WorkflowInstance Start() =>
            _engine.StartWorkflow(_engine.AvailableWorkflows.Single(w => w.Name == "Simple"));

        private static void Capture(WorkflowInstance instance, string fullName, bool approved)
        {
            // Keys the current step's data instances by item name; ToDictionary throws on a
            // duplicate name. Assigning Value through the dictionary changes the step's own
            // instances, which are objects, because a struct returned by the indexer could not be
            // assigned to.
            var values = instance.CurrentStep.DataInstances.ToDictionary(d => d.Data.Name);
            values["FullName"].Value = fullName;
            values["Approved"].Value = approved;
        }

        [Fact]
        public void Definition_LoadsModelWorkflowAndSteps()
        {
            var model = _engine.Model;

            Assert.Equal("SimpleModel", model.Name);
            Assert.Equal(new[] { "FullName", "Approved" }, model.DataGroups.Single().DataItems.Select(d => d.Name));
            Assert.Equal(new[] { "Capture", "Decide", "Accepted", "Rejected", "Done" }, model.WorkflowLogic.Steps.Select(s => s.Name));

            // Assert.IsType returns the step already cast, so the test can read DataItems and
            // NextStep without a further cast.
            var first = Assert.IsType<DataCaptureStep>(_engine.AvailableWorkflows.Single().FirstStep);
            Assert.Equal("Capture", first.Name);
            Assert.Equal(new[] { "FullName", "Approved" }, first.DataItems.Select(d => d.Name));
            // The Capture step leads straight to the decision, whose true and false branches are
            // the Accepted and Rejected steps.
            var decision = Assert.IsType<DecisionStep>(first.NextStep);
            Assert.Equal("Accepted", decision.TrueStep.Name);
            Assert.Equal("Rejected", decision.FalseStep.Name);
        }

        [Fact]
        public void StartWorkflow_CapturesValuesAndAdvancesToCompletion()
        {
            var instance = Start();
            Assert.Equal("Capture", instance.CurrentStep.StepDefinition.Name);

            Capture(instance, "Alice", true);
            // One advance goes through Decide to Accepted: the decision step never becomes the
            // current step, so with Approved true the instance lands on Accepted directly.
            _engine.AdvanceToNextStep(instance);
            Assert.Equal("Accepted", instance.CurrentStep.StepDefinition.Name);

            // Advancing from Accepted reaches Done and completes the instance, yet the Capture
            // step instance stays in StepInstances with its values.
            _engine.AdvanceToNextStep(instance);
            Assert.True(instance.IsCompleted);
            var captured = instance.StepInstances.Single(s => s.StepDefinition.Name == "Capture").DataInstances;
            // Values come back in item order, typed: a string and a boxed bool.
            Assert.Equal(new object[] { "Alice", true }, captured.Select(d => d.Value));
        }

        [Theory]
        [InlineData(true, "Accepted")]
        [InlineData(false, "Rejected")]
        public void DecisionStep_BranchesOnCapturedBoolean(bool approved, string expectedStep)
        {
            var instance = Start();
            Capture(instance, "Bob", approved);

            _engine.AdvanceToNextStep(instance);

            Assert.Equal(expectedStep, instance.CurrentStep.StepDefinition.Name);
        }

        [Fact]
        public void AdvanceToNextStep_RefusesInvalidStep()
        {
            var instance = Start();
            Capture(instance, "", true);
            // Kept so the test can check by reference that the refused advance leaves the same
            // step instance current.
            var before = instance.CurrentStep;

            // An empty FullName yields exactly one validation line naming that item; Approved is
            // set, so it raises no line.
            var line = Assert.Single(_engine.Validate(instance).Lines);
            Assert.Equal("A value is required.", line.Message);
            Assert.Equal("FullName", line.InvalidDataItems.Single().Name);
            Assert.Throws<InvalidOperationException>(() => _engine.AdvanceToNextStep(instance));

            Assert.Same(before, instance.CurrentStep);
            // The throw happens before any step instance is added, so the instance still holds
            // only the Capture step.
            Assert.Single(instance.StepInstances);
        }

        [Fact]
        public void ExportDataAsXml_HoldsCapturedValues()
        {
            var instance = Start();
            Capture(instance, "Carol", false);

            var xml = instance.ExportDataAsXml(_engine.Model);

            // The export nests values under CapturedData in an element named after the data group.
            // A bool is written with bool.ToString, so false becomes "False".
            var group = xml.Root.Element("CapturedData").Element("Person");
            Assert.Equal("Carol", group.Element("FullName").Value);
            Assert.Equal("False", group.Element("Approved").Value);
            Assert.Equal("Simple", xml.Root.Element("WorkflowName").Value);
            Assert.Equal("1.2.3", xml.Root.Element("CarbonPackageVersion").Value);
        }
    }
}
