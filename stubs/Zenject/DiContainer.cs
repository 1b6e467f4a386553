// Stand-in for Zenject (Extenject), the dependency-injection framework, which is not served on
// NuGet: a small working replacement with the bindings, resolves and injection the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    /// <summary>One binding statement: its contracts, what it gives and under which id.</summary>
    public class BindStatement
    {
        internal readonly List<Type> contracts;
        internal Type concrete;
        internal object instance;
        internal bool single;
        internal bool nonLazy;
        internal object id;
        internal Type whenInjectedInto;

        internal BindStatement(IEnumerable<Type> contracts, Type concrete)
        {
            this.contracts = contracts.ToList();
            this.concrete = concrete;
        }

        public BindStatement To<TConcrete>()
        {
            concrete = typeof(TConcrete);
            return this;
        }

        public BindStatement FromInstance(object value)
        {
            instance = value;
            return this;
        }

        public BindStatement WithId(object identifier)
        {
            id = identifier;
            return this;
        }

        public BindStatement AsSingle()
        {
            single = true;
            return this;
        }

        public BindStatement NonLazy()
        {
            nonLazy = true;
            return this;
        }

        public BindStatement WhenInjectedInto<T>()
        {
            whenInjectedInto = typeof(T);
            return this;
        }
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly List<BindStatement> _statements = new List<BindStatement>();
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();

        private BindStatement Add(BindStatement statement)
        {
            _statements.Add(statement);
            return statement;
        }

        public BindStatement Bind<TContract>() => Add(new BindStatement(new[] { typeof(TContract) }, typeof(TContract)));

        public BindStatement BindInterfacesAndSelfTo<T>() =>
            Add(new BindStatement(typeof(T).GetInterfaces().Prepend(typeof(T)), typeof(T)));

        public BindStatement BindInstance<TContract>(TContract instance) => Bind<TContract>().FromInstance(instance);

        /// <summary>A signal is one shared instance of its class.</summary>
        public BindStatement DeclareSignal<TSignal>() => Bind<TSignal>().AsSingle();

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract), null, null);

        public TContract ResolveId<TContract>(object id) => (TContract)Resolve(typeof(TContract), id, null);

        public List<TContract> ResolveAll<TContract>() =>
            Matches(typeof(TContract), null, null).Select(Give).Distinct().Cast<TContract>().ToList();

        private List<BindStatement> Matches(Type contract, object id, Type injectInto) =>
            _statements.Where(s => s.contracts.Contains(contract) && Equals(s.id, id) &&
                                   (s.whenInjectedInto == null || s.whenInjectedInto.IsAssignableFrom(injectInto))).ToList();

        private object Resolve(Type contract, object id, Type injectInto)
        {
            var matches = Matches(contract, id, injectInto);
            if (matches.Count > 1 && matches.Any(s => s.whenInjectedInto != null))
                matches = matches.Where(s => s.whenInjectedInto != null).ToList();
            if (matches.Count == 1) return Give(matches[0]);
            if (matches.Count == 0 && id == null && contract == typeof(DiContainer)) return this;
            throw new ZenjectException(
                (matches.Count == 0 ? "Unable to resolve '" : "Found multiple matches when only one was expected for '") +
                contract.Name + (id == null ? "'" : "' with ID '" + id + "'") +
                (injectInto == null ? "" : " while building '" + injectInto.Name + "'"));
        }

        private object Give(BindStatement statement)
        {
            if (statement.instance != null) return statement.instance;
            if (!statement.single) return Instantiate(statement.concrete);
            if (!_singles.TryGetValue(statement.concrete, out var single))
                _singles[statement.concrete] = single = Instantiate(statement.concrete);
            return single;
        }

        /// <summary>Builds the type through its [Inject] or widest constructor, then injects it.</summary>
        public object Instantiate(Type type)
        {
            var constructors = type.GetConstructors();
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute))) ??
                              constructors.OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => Resolve(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id, type)).ToArray();
            var instance = constructor.Invoke(arguments);
            Inject(instance);
            return instance;
        }

        /// <summary>Sets the object's [Inject] fields and properties and calls its [Inject] methods.</summary>
        public void Inject(object target)
        {
            var types = new List<Type>();
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) types.Insert(0, t);
            foreach (var t in types)
            {
                foreach (var f in t.GetFields(Members))
                {
                    var inject = f.GetCustomAttribute<InjectAttribute>();
                    if (inject != null) f.SetValue(target, Resolve(f.FieldType, inject.Id, t));
                }
                foreach (var p in t.GetProperties(Members))
                {
                    var inject = p.GetCustomAttribute<InjectAttribute>();
                    if (inject != null) p.SetValue(target, Resolve(p.PropertyType, inject.Id, t));
                }
                foreach (var m in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute))))
                    m.Invoke(target, m.GetParameters().Select(p => Resolve(p.ParameterType, null, t)).ToArray());
            }
        }

        /// <summary>Instantiates the prefab and injects the copy before it gets its messages.</summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            var original = prefab as GameObject ?? ((Component)prefab).gameObject;
            return Engine.Instantiate(original, null, copy =>
            {
                foreach (var behaviour in Engine.Hierarchy(copy).SelectMany(g => g.GetComponents<MonoBehaviour>()))
                    Inject(behaviour);
            });
        }

        internal void ResolveNonLazy()
        {
            foreach (var statement in _statements.Where(s => s.nonLazy).ToList()) Give(statement);
        }
    }
}
