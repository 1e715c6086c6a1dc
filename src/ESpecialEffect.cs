/*
 * Serializable type carrying one settable Text string and no other state.
 */
using System;

namespace GlobalPublic
{
    [Serializable]
    public class ESpecialEffect
    {
        public string Text
        {
            get;
            set;
        }
    }
}
