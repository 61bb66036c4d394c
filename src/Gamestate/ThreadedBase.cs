/*
 * Runs a state's work on its own thread. Activating clears the stop flag and starts
 * PerformOperation on a new thread. Deactivating sets the flag, aborts that thread and drops the
 * reference.
 */
using System.Threading;


namespace BrimeRio.Gamestate
{
    public class ThreadedBase : IState
    {
        private Thread thread;

        protected bool stop;

        public virtual void OnActivate()
        {
            stop = false;
            thread = new Thread(PerformOperation);
            thread.Start();
        }

        public virtual void OnDeactivate()
        {
            stop = true;
            thread.Abort();
            thread = null;
        }

        public virtual void Think(float delta) { }

        protected virtual void PerformOperation() { }
    }
}
