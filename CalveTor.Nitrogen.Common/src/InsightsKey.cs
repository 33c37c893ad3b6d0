namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// Class to handle loading of Xamarin Insights Key.
    /// </summary>
    public class InsightsKey
    {
        /// <summary>
        /// The backing field for Xamarin Insights Key.
        /// </summary>
        protected string XamarinInsightsKey;

        /// <summary>
        /// Debug key of Xamarin Insights.
        /// </summary>
        public const string DebugKey = "YOUR_INSIGHTS_DEBUG_KEY";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">The Key.</param>
        public InsightsKey(string key)
        {
            // The key is kept exactly as given; no check is made against DebugKey or for an empty
            // value.
            XamarinInsightsKey = key;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public virtual string Key
        {
            get
            {
                return XamarinInsightsKey;
            }
            // Only derived types can replace the key, and the getter is virtual so they may
            // compute it instead.
            protected set
            {
                XamarinInsightsKey = value;
            }
        }
    }
}
