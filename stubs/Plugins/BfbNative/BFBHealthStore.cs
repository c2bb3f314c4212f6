// Stand-in for the native HealthKit bridge (Miladex.Bfb.BFBHealthStore): no health store here, so it is never available or authorised.
using System;

namespace Miladex.Bfb
{
    public class BFBHealthStore
    {
        public class DidRequestAuthorizationEventArgs : EventArgs
        {
            public bool IsAuthorized { get; set; }
        }

        public class DidCompleteQueryEventArgs : EventArgs
        {
            public bool IsSucceeded { get; set; }
            public double Steps { get; set; }
        }

        public class EventSource
        {
            public event EventHandler<DidRequestAuthorizationEventArgs> DidRequestAuthorization;
            public event EventHandler<DidCompleteQueryEventArgs> DidCompleteQuery;

            internal void RaiseAuthorization(object sender, bool authorized)
            {
                if (DidRequestAuthorization != null) DidRequestAuthorization(sender, new DidRequestAuthorizationEventArgs { IsAuthorized = authorized });
            }
            internal void RaiseQuery(object sender)
            {
                if (DidCompleteQuery != null) DidCompleteQuery(sender, new DidCompleteQueryEventArgs());
            }
        }

        static BFBHealthStore s_instance;
        bool eventsEnabled;

        public static BFBHealthStore Instance { get { return s_instance ?? (s_instance = new BFBHealthStore()); } }

        public EventSource Events { get; } = new EventSource();
        public bool IsAvailable { get { return false; } }
        public bool IsAuthorizedForWalkingAndRunning { get { return false; } }

        public void EnableEvents() { eventsEnabled = true; }
        public void DisableEvents() { eventsEnabled = false; }

        // The request is answered at once: not authorised.
        public void RequestAuthorizationForWalkingAndRunning()
        {
            if (eventsEnabled) Events.RaiseAuthorization(this, false);
        }
    }
}
