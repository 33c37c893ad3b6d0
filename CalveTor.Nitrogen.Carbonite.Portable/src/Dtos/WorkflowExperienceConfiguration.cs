/*
 * Settings for the workflow page experience: toolbar icons and captions, whether a workflow may be
 * resumed, and whether to auto-populate with test data.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class WorkflowExperienceConfiguration
    {
        public string NextIconPath { get; set; }
        public string BackIconPath { get; set; }
        public string NextToolbarText { get; set; }
        public string NextFinishedToolbarText { get; set; }
        public string BackToolbarText { get; set; }
        public bool ResumeAllowed { get; set; }
        public bool AutoPopulateWithTestData { get; set; }
        public bool AutoPopulatePromptPerPage { get; set; }

        /// <summary>
        /// Each access builds a new instance, so a caller that changes the returned object does not
        /// affect later callers of Default.
        /// </summary>
        public static WorkflowExperienceConfiguration Default => new WorkflowExperienceConfiguration
        {
            BackIconPath = "back.png",
            NextIconPath = "next.png",
            BackToolbarText = "Previous",
            NextToolbarText = "Next",
            NextFinishedToolbarText = "Submit",
            ResumeAllowed = true,
            AutoPopulateWithTestData = false,
            AutoPopulatePromptPerPage = false
        };
    }
}
