/*
 * Keeps a process-wide map of named string states, reached through a singleton that is created on
 * first access. Each SetState call broadcasts a StatusMessage through the Xamarin.Forms
 * MessagingCenter under "StateChanged". Reading a missing name returns null.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Tracking
{
    public class StateService
    {
        private readonly Dictionary<string, string> _states = new Dictionary<string, string>();

        private static StateService _instance = null;

        public static StateService Current {
            get {
                if (_instance != null)
                    return _instance;

                _instance = new StateService();
                return _instance;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it send no StateChanged message.
        /// </summary>
        public Dictionary<string, string> States {
            get { return _states; }
        }

        /// <summary>
        /// Adds the name or overwrites its value, and sends the message even when the value has not
        /// changed.
        /// </summary>
        public void SetState(string stateName, string stateValue)
        {
            if (_states.ContainsKey(stateName)) {
                _states[stateName] = stateValue;
            }
            else {
                _states.Add(stateName, stateValue);
            }

            var message = new StatusMessage() {
                StatusName = stateName,
                StatusValue = stateValue,
            };

            MessagingCenter.Send(message, "StateChanged");
        }

        public string GetState(string stateName)
        {
            if (!_states.ContainsKey(stateName)) {
                return null;
            }

            return _states[stateName];
        }

        /// <summary>
        /// Removing a missing name does nothing, and no message is sent on removal.
        /// </summary>
        public void ClearState(string stateName)
        {
            if (!_states.ContainsKey(stateName)) {
                return;
            }

            _states.Remove(stateName);
        }
    }

    public class StatusMessage
    {
        public String StatusName { get; set; }
        public String StatusValue { get; set; }
    }
}
