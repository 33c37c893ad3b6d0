namespace Syretia.Samarium
{
    /// <summary>
    /// None is last, so default(SyretiaStatusBarType) is Toolbar, not None.
    /// </summary>
    public enum SyretiaStatusBarType
    {
        Toolbar,
        MenuBar,
        MenuSearchBar,
        StatusBarOnly,
        None
    }
}
