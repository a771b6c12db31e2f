/*
 * Event data carrying a user's name and email, both settable after construction.
 */
using System;

namespace Main
{
    public class UserAddedEventArgs : EventArgs
    {
        public string UserName { get; set; }
        public string Email { get; set; }
    }
}
