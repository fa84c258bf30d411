/*
 * Event arguments that wrap one PlayerState; it is set in the constructor and is read-only after
 * that.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The arguments of VideoPlayer.PlayerStateChanged.
    /// </summary>
    public class PlayerStateChangedEventArgs : EventArgs
    {
        public PlayerStateChangedEventArgs(PlayerState currentState)
        {
            CurrentState = currentState;
        }

        public PlayerState CurrentState { get; }
    }
}
