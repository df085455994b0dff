// Stand-in of the InControl input library: BindingListenOptions, what a listening action captures
// and the callbacks it calls (found, added, rejected). Keys are always listened for; gamepads are
// never attached; a binding already on another action of the set is rejected.
using System;

namespace InControl
{
    public class BindingListenOptions
    {
        public bool IncludeMouseButtons = false;

        /// <summary>Asked first about each captured binding; false drops it and listening goes on.</summary>
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;

        public Action<PlayerAction, BindingSource> OnBindingAdded;

        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }
}
