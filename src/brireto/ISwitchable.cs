/*
 * Lets an object switch between real and dream worlds, register or remove itself, and report its
 * WorldType.
 */
using UnityEngine;

namespace brireto
{
    public interface ISwitchable
    { 
        void SwitchToRealworld();
        void SwitchToDreamworld();
        void RegisterSwitchable();
        void RemoveSwitchable();

        WorldType switcher
        { get; }
    }
}
