/*
 * Serializable holder for a scene's entry effect as a single Text string.
 */
using System;

namespace GlobalPublic
{
    [Serializable]
    public class EChangeSenceEffect
    {
        public string Text
        {
            get;
            set;
        }
    }
}
