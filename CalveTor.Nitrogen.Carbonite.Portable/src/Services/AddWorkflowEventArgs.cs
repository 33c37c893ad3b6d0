namespace CalveTor.Nitrogen.Carbonite.Portable.Services {
    using System;

    using CalveTor.Carbon;

    /// <summary>
    ///     The add workflow event args.
    /// </summary>
    public class AddWorkflowEventArgs : EventArgs {
        /// <summary>
        ///     Gets or sets the filename.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        ///     Gets or sets the model.
        /// </summary>
        public CarbonModel Model { get; set; }
    }
}
