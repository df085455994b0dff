// Stand-in of the InControl input library: PlayerAction, a named action of a PlayerActionSet with a
// rebindable list of bindings. Its state is read from the engine's Input whenever it is queried
// (nothing has to update it each frame): pressed while one of its bindings is held this frame,
// WasPressed/WasReleased against the previous frame as the engine's Input reports it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public class PlayerAction : IInputControl
    {
        readonly List<BindingSource> m_bindings = new List<BindingSource>();
        readonly List<BindingSource> m_defaultBindings = new List<BindingSource>();
        readonly ReadOnlyCollection<BindingSource> m_readOnlyBindings;
        int m_resetFrame = int.MinValue;

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            Enabled = true;
            m_readOnlyBindings = new ReadOnlyCollection<BindingSource>(m_bindings);
        }

        internal string Name { get; private set; }

        internal PlayerActionSet Owner { get; private set; }

        /// <summary>A disabled action reads released.</summary>
        public bool Enabled { get; set; }

        public ReadOnlyCollection<BindingSource> Bindings
        {
            get { return m_readOnlyBindings; }
        }

        // Readings

        InputDevice Device
        {
            get { return Owner.Device ?? InputManager.ActiveDevice; }
        }

        /// <summary>The strongest reading of the bindings this frame; 0 while disabled or after ResetState this frame.</summary>
        public float Value
        {
            get
            {
                Owner.PollListening();
                if (!Enabled || m_resetFrame == Time.frameCount)
                {
                    return 0f;
                }
                float value = 0f;
                InputDevice device = Device;
                foreach (BindingSource binding in m_bindings)
                {
                    value = Mathf.Max(value, binding.GetValue(device));
                }
                return value;
            }
        }

        /// <summary>The strongest reading of the bindings in the previous frame.</summary>
        public float LastValue
        {
            get
            {
                Owner.PollListening();
                if (!Enabled)
                {
                    return 0f;
                }
                float value = 0f;
                InputDevice device = Device;
                foreach (BindingSource binding in m_bindings)
                {
                    value = Mathf.Max(value, binding.GetLastValue(device));
                }
                return value;
            }
        }

        public bool IsPressed
        {
            get { return Value > 0f; }
        }

        public bool WasPressed
        {
            get { return IsPressed && !(LastValue > 0f); }
        }

        public bool WasReleased
        {
            get { return !IsPressed && LastValue > 0f; }
        }

        public bool HasChanged
        {
            get { return Value != LastValue; }
        }

        /// <summary>An action reads as IsPressed where a bool is wanted.</summary>
        public static implicit operator bool(PlayerAction action)
        {
            return action.IsPressed;
        }

        /// <summary>An action reads as its Value where a number is wanted.</summary>
        public static implicit operator float(PlayerAction action)
        {
            return action.Value;
        }

        /// <summary>The action reads released for the rest of the current frame.</summary>
        public void ResetState()
        {
            m_resetFrame = Time.frameCount;
        }

        // Bindings

        public void AddDefaultBinding(params Key[] keys)
        {
            AddDefaultBinding(new KeyBindingSource(keys));
        }

        public void AddDefaultBinding(Mouse control)
        {
            AddDefaultBinding(new MouseBindingSource(control));
        }

        public void AddDefaultBinding(InputControlType control)
        {
            AddDefaultBinding(new DeviceBindingSource(control));
        }

        void AddDefaultBinding(BindingSource binding)
        {
            if (!m_defaultBindings.Contains(binding))
            {
                m_defaultBindings.Add(binding);
            }
            AddBinding(binding);
        }

        /// <summary>False when the binding is null or already on this action.</summary>
        public bool AddBinding(BindingSource binding)
        {
            if (binding == null || m_bindings.Contains(binding))
            {
                return false;
            }
            m_bindings.Add(binding);
            return true;
        }

        public bool AddBinding(InputControlType control)
        {
            return AddBinding(new DeviceBindingSource(control));
        }

        public bool AddBinding(Mouse control)
        {
            return AddBinding(new MouseBindingSource(control));
        }

        public bool AddBinding(Key[] keys)
        {
            return AddBinding(new KeyBindingSource(keys));
        }

        /// <summary>Removes an equal binding at once; false when there is none.</summary>
        public bool RemoveBinding(BindingSource binding)
        {
            return binding != null && m_bindings.Remove(binding);
        }

        /// <summary>Removals take effect at once, so none is ever pending.</summary>
        public bool HasBindingsToRemove()
        {
            return false;
        }

        public void ClearBindings()
        {
            m_bindings.Clear();
        }

        /// <summary>Back to the default bindings.</summary>
        internal void ResetBindings()
        {
            m_bindings.Clear();
            m_bindings.AddRange(m_defaultBindings);
        }

        public bool HasBinding(BindingSource binding)
        {
            return binding != null && m_bindings.Contains(binding);
        }

        // Listening (see PlayerActionSet.PollListening)

        public void ListenForBinding()
        {
            Owner.StartListening(this);
        }

        public void StopListeningForBinding()
        {
            Owner.StopListening(this);
        }

        public bool IsListeningForBinding
        {
            get
            {
                Owner.PollListening();
                return Owner.ListeningAction == this;
            }
        }
    }
}
