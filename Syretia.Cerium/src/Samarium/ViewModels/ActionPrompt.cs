using System;
using Syretia.Samarium.Controls.Popup;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// What a confirmation popup shows, and the action it runs once confirmed. A prompt that
    /// requires a decision asks yes or no; any other only informs and offers OK.
    /// </summary>
    public class ActionPrompt
    {
        public ActionPrompt(string title, string instruction, bool requiresDecision, Action action)
            : this(title, null, instruction, requiresDecision, action)
        {
        }

        public ActionPrompt(string title, PopupContentBase content, string instruction, bool requiresDecision, Action action)
        {
            Title = title;
            ContentView = content;
            Instruction = instruction;
            IsYesNoPopup = requiresDecision;
            ActionToExecute = action;
        }

        public ActionPrompt(string title, bool requiresDecision, Action action)
            : this(title, null, null, requiresDecision, action)
        {
        }

        public ActionPrompt(string title, PopupContentBase content, bool requiresDecision, Action action)
            : this(title, content, null, requiresDecision, action)
        {
        }

        public string Title { get; }

        public string Instruction { get; }

        public PopupContentBase ContentView { get; }

        public Action ActionToExecute { get; }

        public bool IsYesNoPopup { get; }

        public bool IsInfoPopup => !IsYesNoPopup;
    }
}
