// Stand-in for Unity's UnityEngine.Events.UnityEventBase: common base of UnityEvent; keeps the call states of persistent listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Persistent listeners come from serialized scenes, which the stand-in never loads;
        // only the states set by code are remembered, by index.
        private readonly List<UnityEventCallState> persistentStates = new List<UnityEventCallState>();

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            while (persistentStates.Count <= index)
            {
                persistentStates.Add(UnityEventCallState.RuntimeOnly);
            }
            persistentStates[index] = state;
        }

        public abstract void RemoveAllListeners();
    }
}
