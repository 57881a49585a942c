namespace Framework
{
    /// <summary>
    /// Kind of scene event passed to NativeCall.AddSceneData.
    /// </summary>
    public enum SceneData
    {
        Home,
        Game,
        View
    }
}
