using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Services;

namespace Syretia.Samarium
{
    /// <summary>
    /// The screen as the platform measured it, in device-independent units. The platform's
    /// subclass calls Initialize and then fills the fields of the instance; the usable area is
    /// adjusted while a workflow runs.
    /// </summary>
    public class SyretiaUISystem
    {
        public static SyretiaUISystem instance;

        public double screenDensity;
        public double screenHeight;
        public double screenWidth;
        public double statusbarHeight;
        public double navbarHeight;

        /// <summary>
        /// Makes the instance, of the platform subclass that calls this, so that its overrides
        /// handle the workflow messages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Initialize()
        {
            if (instance != null)
                return;

            var platformType = new StackTrace().GetFrames()
                .Select(f => f.GetMethod()?.DeclaringType)
                .FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(SyretiaUISystem)));

            instance = (SyretiaUISystem)Activator.CreateInstance(platformType ?? typeof(SyretiaUISystem));

            MessagingService.Subscribe<StartWorkFlowMessage>(instance, instance.UpdateScreenUsableArea);
            // The workflow handler sends its completion through the framework's messenger.
            CalveTor.Nitrogen.Common.Helpers.Messaging.Subscribe<WorkflowCompletedMessage>(instance, instance.UpdateScreenUsableArea);
        }

        protected virtual void UpdateScreenUsableArea(StartWorkFlowMessage message)
        {
        }

        protected virtual void UpdateScreenUsableArea(WorkflowCompletedMessage message)
        {
        }
    }
}
