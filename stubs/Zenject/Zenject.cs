// Stand-in for Zenject: instances bound by type, handed to [Inject] methods.
using UnityEngine;

namespace Zenject;

public class InjectAttribute : Attribute
{
}

public class DiContainer
{
    private Dictionary<Type, object> instances = new();

    public void BindInstance<T>(T instance) => instances[typeof(T)] = instance;

    public T Resolve<T>() => (T)instances[typeof(T)];

    public void Inject(object target)
    {
        // Fills [Inject] methods only; Zenject also injects [Inject] fields and properties.
        foreach (var method in target.GetType().GetMethods(Engine.Members).Where(m => m.IsDefined(typeof(InjectAttribute), false)))
        {
            method.Invoke(target, method.GetParameters().Select(parameter => instances[parameter.ParameterType]).ToArray());
        }
    }
}

public abstract class MonoInstaller : MonoBehaviour
{
    public DiContainer Container = new();

    public abstract void InstallBindings();
}
