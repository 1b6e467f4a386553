// Stand-in for Zenject's installers and SceneContext: the context runs its installers, injects
// the scene's scripts, resolves the NonLazy bindings, then calls every IInitializable.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public class ScriptableObjectInstaller : ScriptableObject
    {
        protected DiContainer Container { get; private set; }

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            foreach (var installer in Installers) installer.Install(Container);
            foreach (var installer in ScriptableObjectInstallers) installer.Install(Container);
            foreach (var behaviour in Engine.SceneComponents().OfType<MonoBehaviour>().Where(b => !(b is SceneContext)))
                Container.Inject(behaviour);
            Container.ResolveNonLazy();
            // This stub calls Initialize here in Awake, right after binding, whereas Zenject's
            // scene kernel calls IInitializable.Initialize from its Start.
            foreach (var initializable in Container.ResolveAll<IInitializable>()) initializable.Initialize();
        }
    }
}
