// Stand-in of the InControl input library: PlayerActionSet, the game's group of actions: creates the
// actions and axes, resets them to their default bindings, saves and loads all bindings as a string,
// and runs the rebinding of one listening action at a time.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        const string SaveHeader = "InControlBindings1";

        static readonly BindingSourceListener[] s_listeners =
        {
            new KeyBindingSourceListener(),
            new MouseBindingSourceListener()
        };

        readonly List<PlayerAction> m_actions = new List<PlayerAction>();
        int m_listenStartFrame;
        int m_lastPollFrame = int.MinValue;

        protected PlayerActionSet()
        {
            ListenOptions = new BindingListenOptions();
        }

        public BindingListenOptions ListenOptions { get; set; }

        /// <summary>Which kind of binding the player used last; set by the game.</summary>
        public BindingSourceType LastInputType { get; set; }

        /// <summary>The device the set reads; null means InputManager.ActiveDevice.</summary>
        public InputDevice Device { get; set; }

        internal PlayerAction ListeningAction { get; private set; }

        protected PlayerAction CreatePlayerAction(string name)
        {
            PlayerAction action = new PlayerAction(name, this);
            m_actions.Add(action);
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            return new PlayerOneAxisAction(negativeAction, positiveAction);
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        /// <summary>Every action gets back its default bindings.</summary>
        public void Reset()
        {
            foreach (PlayerAction action in m_actions)
            {
                action.ResetBindings();
            }
        }

        /// <summary>
        /// All bindings of all actions as text: a header line, then one line per action,
        /// "name" TAB "binding" TAB "binding"..., bindings written as K:Key+Key, M:Mouse, D:Control.
        /// </summary>
        public string Save()
        {
            StringBuilder text = new StringBuilder();
            text.Append(SaveHeader).Append('\n');
            foreach (PlayerAction action in m_actions)
            {
                text.Append(action.Name);
                foreach (BindingSource binding in action.Bindings)
                {
                    text.Append('\t').Append(binding.Encode());
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>
        /// Gives each action named in the text (written by Save) the bindings listed for it. Actions
        /// that the text does not name keep theirs; text without the header changes nothing.
        /// </summary>
        public void Load(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            string[] lines = data.Replace("\r", string.Empty).Split('\n');
            if (lines[0] != SaveHeader)
            {
                return;
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                PlayerAction action = m_actions.Find(a => a.Name == fields[0]);
                if (action == null)
                {
                    continue;
                }
                action.ClearBindings();
                for (int f = 1; f < fields.Length; f++)
                {
                    action.AddBinding(BindingSource.Decode(fields[f]));
                }
            }
        }

        // Listening for a new binding

        internal void StartListening(PlayerAction action)
        {
            ListeningAction = action;
            m_listenStartFrame = Time.frameCount;
            foreach (BindingSourceListener listener in s_listeners)
            {
                listener.Reset();
            }
        }

        internal void StopListening(PlayerAction action)
        {
            if (ListeningAction == action)
            {
                ListeningAction = null;
            }
        }

        /// <summary>
        /// Runs at most once a frame, from any query of an action of the set, while an action listens
        /// (input of the frame that started listening is not taken). Takes the first key, or mouse
        /// button or wheel turn if the options include mouse buttons, pressed this frame; OnBindingFound
        /// may drop it; a binding already on the action or on another action of the set is rejected
        /// through OnBindingRejected and listening goes on; otherwise listening stops, the binding is
        /// added and OnBindingAdded is called.
        /// </summary>
        internal void PollListening()
        {
            PlayerAction action = ListeningAction;
            if (action == null)
            {
                return;
            }
            int frame = Time.frameCount;
            if (frame == m_lastPollFrame || frame == m_listenStartFrame)
            {
                return;
            }
            m_lastPollFrame = frame;

            BindingListenOptions options = ListenOptions ?? new BindingListenOptions();
            InputDevice device = Device ?? InputManager.ActiveDevice;
            BindingSource binding = null;
            foreach (BindingSourceListener listener in s_listeners)
            {
                binding = listener.Listen(options, device);
                if (binding != null)
                {
                    break;
                }
            }
            if (binding == null)
            {
                return;
            }

            if (options.OnBindingFound != null && !options.OnBindingFound(action, binding))
            {
                return;
            }

            if (action.HasBinding(binding))
            {
                Reject(options, action, binding, BindingSourceRejectionType.DuplicateBindingOnAction);
                return;
            }
            foreach (PlayerAction other in m_actions)
            {
                if (other != action && other.HasBinding(binding))
                {
                    Reject(options, action, binding, BindingSourceRejectionType.DuplicateBindingOnActionSet);
                    return;
                }
            }

            StopListening(action);
            action.AddBinding(binding);
            if (options.OnBindingAdded != null)
            {
                options.OnBindingAdded(action, binding);
            }
        }

        static void Reject(BindingListenOptions options, PlayerAction action, BindingSource binding, BindingSourceRejectionType reason)
        {
            if (options.OnBindingRejected != null)
            {
                options.OnBindingRejected(action, binding, reason);
            }
        }
    }
}
