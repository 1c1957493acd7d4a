using System;

namespace RentaBex.WelviNor.Samples.Data.Sketch
{
    /// <summary>One line of the lobby chat: who wrote what, and when (UTC).</summary>
    public class ChatEntry
    {
        public string PlayerName;

        public string Text;

        /// <summary>
        /// ChatLogic stamps this with the time the line arrived on this device, not the time the
        /// sender wrote it.
        /// </summary>
        public DateTime Date;
    }
}
