/*
 * Shows confirmation prompts and error popups from any thread. Each method queues the popup build
 * and display on the main thread through UIService, so callers return before the popup appears.
 */
namespace Syretia.Samarium.Services {
    using System;
    using Controls.Popup;
    using Xamarin.Forms;

    public static class UIPromptService {
        /// <summary>
        /// The popup is built inside the queued delegate, so the build happens on the main thread.
        /// The action runs only when the user confirms.
        /// </summary>
        public static void Prompt(string title, string instruction, bool requiresDecision, Action action) {
            Device.BeginInvokeOnMainThread(() => {
                UIService.GetPromptedAction(title, instruction, requiresDecision, action).Invoke();
            });
        }

        public static void Prompt(string title, PopupContentBase content, string instruction, bool requiresDecision, Action action) {
            Device.BeginInvokeOnMainThread(() => {
                UIService.GetPromptedAction(title, content, instruction, requiresDecision, action).Invoke();
            });
        }

        /// <summary>
        /// The popup uses UIService's default error instruction text. Use the three-argument
        /// overload to supply custom instructions.
        /// </summary>
        public static void DisplayError(string error, string errorDetails) {
            Device.BeginInvokeOnMainThread(() => {
                UIService.GetErrorPopup(error, errorDetails).Invoke();
            });
        }

        public static void DisplayError(string error, string errorDetails, string instructions) {
            Device.BeginInvokeOnMainThread(() => {
                UIService.GetErrorPopup(error, errorDetails, instructions).Invoke();
            });
        }
    }
}
