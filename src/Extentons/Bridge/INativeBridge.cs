namespace Extentons.Bridge
{
    /// <summary>
    /// Calls a native method by name with its arguments.
    /// </summary>
    public interface INativeBridge
    {
        void Invoke(string method, params object[] args);
    }
}
