/*
 * Lookup helpers for a model's presentation data. GetPresentation returns the first presentation
 * whose Targets include the requested flag. GetStepPresentation returns the first entry that
 * refers to the given step. Both walk their collection in order and throw
 * InvalidOperationException when nothing matches.
 */
namespace CalveTor.Carbon
{
    using System;

    using CalveTor.Beryllium.ArgumentValidation;

    public static class PresentationExtensions
    {
        public static StepPresentation GetStepPresentation(this DataCaptureStep step, Presentation presentation)
        {
            Validate.Argument(step, "step").IsNotNull().AndArgument(presentation, "presentation").IsNotNull();

            foreach (var stepPresentation in presentation.StepPresentations)
            {
                if (stepPresentation.DataCaptureStep == step)
                {
                    return stepPresentation;
                }
            }

            // Reached only when no entry refers to the step.
            throw new InvalidOperationException("Carbon model does not have a step presentation");
        }

        public static Presentation GetPresentation(this CarbonModel model, PresentationTargets target)
        {
            Validate.Argument(model, "model").IsNotNull();

            foreach (var presentation in model.Presentations)
            {
                // HasFlag is true when every bit of target is set. A combined target needs a
                // presentation with all its bits, and a zero target matches the first
                // presentation.
                if (presentation.Targets.HasFlag(target))
                {
                    return presentation;
                }
            }

            throw new InvalidOperationException("Carbon model does not have a presentation");
        }
    }
}
