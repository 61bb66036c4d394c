using System;
using System.Collections.Generic;
using System.Threading;

namespace BrimeRio.Gamestate
{
    /// <summary>
    /// Keeps one instance of each state type and runs the active ones. Activate and Deactivate run
    /// a state beside the others; FSMTransist leaves the current screen and enters another at once.
    /// </summary>
    public class StateController
    {
        private Dictionary<Type, IState> States = new Dictionary<Type, IState>();
        private List<IState> Active = new List<IState>();
        private IState Current;

        // A transition asked for by another thread waits here for the next Think
        private Action Pending;
        private int MainThread = Thread.CurrentThread.ManagedThreadId;

        public T Get<T>() where T : IState, new()
        {
            IState state;
            if (!States.TryGetValue(typeof(T), out state))
            {
                state = new T();
                States[typeof(T)] = state;
            }
            return (T)state;
        }

        public void Activate<T>() where T : IState, new()
        {
            IState state = Get<T>();
            if (Active.Contains(state))
                return;

            Active.Add(state);
            state.OnActivate();
        }

        public void Deactivate<T>() where T : IState, new()
        {
            IState state = Get<T>();
            if (!Active.Remove(state))
                return;

            if (Current == state)
                Current = null;
            state.OnDeactivate();
        }

        public void FSMTransist<T>() where T : IState, new()
        {
            if (Thread.CurrentThread.ManagedThreadId != MainThread)
            {
                lock (Active) Pending = FSMTransist<T>;
                return;
            }

            if (Current != null && Active.Remove(Current))
                Current.OnDeactivate();

            // The new screen is current before OnActivate, so a transition asked for inside it wins
            Current = Get<T>();
            Active.Remove(Current);
            Active.Add(Current);
            Current.OnActivate();
        }

        public void Think(float delta)
        {
            Action pending;
            lock (Active)
            {
                pending = Pending;
                Pending = null;
            }
            if (pending != null)
                pending();

            foreach (IState state in Active.ToArray())
                if (Active.Contains(state))
                    state.Think(delta);
        }

        public void Render(RenderStage stage)
        {
            foreach (IState state in Active.ToArray())
                if (Active.Contains(state) && state is IRenderable)
                    ((IRenderable)state).Render(stage);
        }
    }
}
