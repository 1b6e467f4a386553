// Stand-in for Zenject's signals: a class deriving from Signal<..., TDerived>, declared with
// DeclareSignal, whose Fire calls every listener.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public abstract class SignalBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> _listeners = new List<TAction>();

        public void Listen(TAction listener) => _listeners.Add(listener);

        public void Unlisten(TAction listener) => _listeners.Remove(listener);

        protected IEnumerable<TAction> Listeners => _listeners.ToList();
    }

    public abstract class Signal<TDerived> : SignalBase<Action> where TDerived : Signal<TDerived>
    {
        public void Fire()
        {
            foreach (var listener in Listeners) listener();
        }
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase<Action<TParam1>> where TDerived : Signal<TParam1, TDerived>
    {
        public void Fire(TParam1 p1)
        {
            foreach (var listener in Listeners) listener(p1);
        }
    }

    public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase<Action<TParam1, TParam2>>
        where TDerived : Signal<TParam1, TParam2, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (var listener in Listeners) listener(p1, p2);
        }
    }
}
