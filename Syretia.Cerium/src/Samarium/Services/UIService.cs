/*
 * Builds popup-backed actions and commands on top of Rg.Plugins.Popup. Every public-facing builder
 * wraps its arguments in an ActionPrompt and funnels it into the private GetPromptedAction. That
 * method creates one SyretiaPopup and returns a delegate that pushes the popup. The popup's
 * confirm and cancel commands both clear the whole popup stack, and confirm then runs the prompt's
 * action. The class also turns main-menu navigation into commands that send a
 * MainMenuNavigationMessage through MessagingService.
 */
namespace Syretia.Samarium.Services {
    using System;
    using System.Windows.Input;
    using Controls;
    using Controls.Popup;
    using ViewBases;
    using ViewModels;
    using Messaging.Messages;
    using Rg.Plugins.Popup.Services;

    public static class UIService {
        /// <summary>
        /// The popup is created once, when the command is created, so every execution of the
        /// command pushes that same popup instance.
        /// </summary>
        internal static ICommand GetPromptedCommand(ActionPrompt prompt) {
            return new Xamarin.Forms.Command(GetPromptedAction(prompt));
        }

        internal static ICommand GetCommand(Action action) {
            return new Xamarin.Forms.Command(action);
        }

        internal static Action GetPromptedAction(string title, string instruction, bool requiresDecision, Action action) {
            ActionPrompt prompt = new ActionPrompt(title, instruction, requiresDecision, action);
            return GetPromptedAction(prompt);
        }

        internal static Action GetPromptedAction(string title, PopupContentBase content, string instruction, bool requiresDecision, Action action) {
            ActionPrompt prompt = new ActionPrompt(title, content, instruction, requiresDecision, action);
            return GetPromptedAction(prompt);
        }

        internal static Action GetPromptedAction(string title, bool requiresDecision, Action action) {
            ActionPrompt prompt = new ActionPrompt(title, requiresDecision, action);
            return GetPromptedAction(prompt);
        }

        internal static Action GetPromptedAction(string title, PopupContentBase content, bool requiresDecision, Action action) {
            ActionPrompt prompt = new ActionPrompt(title, content, requiresDecision, action);
            return GetPromptedAction(prompt);
        }

        /// <summary>
        /// The popup is built eagerly, but nothing appears until the returned delegate is invoked.
        /// Invoking it twice pushes the same instance twice.
        /// </summary>
        private static Action GetPromptedAction(ActionPrompt prompt) {
            SyretiaPopup popup = new SyretiaPopup(prompt)
            {
                ConfirmAction = new Xamarin.Forms.Command(() => {
                    // PopAllAsync is started but not awaited. The prompt's action therefore begins
                    // before the popups finish closing, and it runs even if other popups were
                    // stacked above this one.
                    PopupNavigation.Instance.PopAllAsync(true);
                    prompt.ActionToExecute?.Invoke();
                }),
                CancelAction =
                    new Xamarin.Forms.Command(() => {
                        // Cancel also clears every popup, not just this one, and runs no action.
                        PopupNavigation.Instance.PopAllAsync(true);
                    })
            };

            return () => {
                PopupNavigation.Instance.PushAsync(popup, true);
            };
        }

        /// <summary>
        /// Confirming an error popup runs an empty action, so it only closes popups. The fourth
        /// argument, false, is passed as requiresDecision.
        /// </summary>
        internal static Action GetErrorPopup(string errorText, string errorDetails) {
            PopupContentBase content = new ErrorPopup(errorText, errorDetails);
            ActionPrompt prompt = new ActionPrompt("Error", 
                content,
                "Please close the App and try again.",
                false, 
                () => {  
                });

            return GetPromptedAction(prompt);
        }

        /// <summary>
        /// This is the same as the two-argument version, except the caller's instructions replace
        /// the default instruction text.
        /// </summary>
        internal static Action GetErrorPopup(string errorText, string errorDetails, string instructions) {
            PopupContentBase content = new ErrorPopup(errorText, errorDetails);
            ActionPrompt prompt = new ActionPrompt("Error",
                content,
                instructions,
                false,
                () => {
                });

            return GetPromptedAction(prompt);
        }

        /// <summary>
        /// Only ex.Message is shown. The popup is queued on the main thread through
        /// UIPromptService, so this can be called from any thread.
        /// </summary>
        public static void LogAndPrompt(Exception ex) {
            UIPromptService.DisplayError("Unexpected Error", ex.Message);
        }

        internal static ICommand NavigateToView(SyretiaViewBase targetView) {
            return ActionMainMenu(targetView);
        }

        internal static ICommand TriggerMainMenu() {
            return ActionMainMenu(null);
        }

        /// <summary>
        /// Sending the message happens each time the command executes, not when the command is
        /// built. A null target is what TriggerMainMenu passes.
        /// </summary>
        internal static ICommand ActionMainMenu(SyretiaViewBase targetView = null) {
            return new Xamarin.Forms.Command(() => {
                MessagingService.Send<MainMenuNavigationMessage>(new MainMenuNavigationMessage(targetView, true));
            });
        }
    }
}
