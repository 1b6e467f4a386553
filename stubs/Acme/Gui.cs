// Stand-in for the maker's Acme.Gui framework (not to be had): window managers and their views,
// the signals that open windows, and the controller that opens them and closes the top one.
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Gui.Interfaces
{
    public interface IPanel
    {
    }

    public interface IPopUp
    {
    }

    /// <summary>A window handed a value when it opens.</summary>
    public interface IOpen<in T>
    {
        void Open(T value);
    }
}

namespace Acme.Gui.Abstractions
{
    /// <summary>A window's view: shown by activating its object.</summary>
    public abstract class AbstractWindowPrefab : MonoBehaviour
    {
        private Action _onClose;

        protected void ListenClose(Action onClose)
        {
            _onClose = onClose;
        }

        public abstract void Unlisten();
    }

    public abstract class AbstractWindowManager
    {
        private readonly AbstractWindowPrefab _view;

        protected AbstractWindowManager(AbstractWindowPrefab view)
        {
            _view = view;
        }

        public virtual void Show()
        {
            _view.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            _view.gameObject.SetActive(false);
        }

        public abstract void Listen();

        public virtual void Unlisten()
        {
            _view.Unlisten();
        }
    }
}

namespace Acme.Gui.Signals
{
    /// <summary>Goes back: closes the top window.</summary>
    public class OnBack : Signal<OnBack>
    {
    }

    public class OpenSignal<T>
    {
        private readonly Action _open;

        internal OpenSignal(Action open)
        {
            _open = open;
        }

        public void Fire() => _open();
    }

    public class OpenSignal<T, TParam>
    {
        private readonly Action<TParam> _open;

        internal OpenSignal(Action<TParam> open)
        {
            _open = open;
        }

        public void Fire(TParam value) => _open(value);
    }
}

namespace Acme.Gui.Controllers
{
    /// <summary>Opens windows resolved from the container and closes the top one on OnBack.</summary>
    public class WindowsController
    {
        private readonly DiContainer _container;
        private readonly Stack<AbstractWindowManager> _opened = new Stack<AbstractWindowManager>();

        public WindowsController(DiContainer container, OnBack onBack)
        {
            _container = container;
            onBack.Listen(Back);
        }

        public OpenSignal<T> Window<T>() where T : AbstractWindowManager =>
            new OpenSignal<T>(() => Open(_container.Resolve<T>()));

        public OpenSignal<T, TParam> Window<T, TParam>() where T : AbstractWindowManager =>
            new OpenSignal<T, TParam>(value =>
            {
                var window = _container.Resolve<T>();
                (window as IOpen<TParam>)?.Open(value);
                Open(window);
            });

        private void Open(AbstractWindowManager window)
        {
            _opened.Push(window);
            window.Show();
            window.Listen();
        }

        private void Back()
        {
            if (_opened.Count == 0) return;
            var window = _opened.Pop();
            window.Unlisten();
            window.Hide();
        }
    }
}

namespace Acme.Gui
{
    /// <summary>The HUD's canvas, which popups join when one exists.</summary>
    public class UIHudController : MonoBehaviour
    {
    }
}
