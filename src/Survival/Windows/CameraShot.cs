namespace Survival.Windows
{
    /// <summary>
    /// The map camera's shot: far over the whole map, or close on a location.
    /// </summary>
    public enum CameraShot
    {
        Far,
        Close
    }
}
