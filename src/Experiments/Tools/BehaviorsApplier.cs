/*
 * Runs the action mapped to a given variant value; a variant with no entry does nothing.
 */
using System;
using System.Collections.Generic;

namespace Common.Experiments.Tools
{
    public class BehaviorsApplier<T>
    {
        private readonly IDictionary<T, Action> _actionDictionary;

        public BehaviorsApplier(IDictionary<T, Action> actionDictionary)
        {
            // The dictionary is kept by reference, so later changes to it affect Do.
            _actionDictionary = actionDictionary;
        }

        public void Do(T variant)
        {
            Action action;
            if (_actionDictionary.TryGetValue(variant, out action))
            {
                action.Invoke();
            }
        }
    }
}
