namespace fenlaria
{
    /// <summary>
    /// Window message identifiers, as NativeMethods.MessageHandler receives them. The project
    /// handles no message by name yet.
    /// </summary>
    enum WM : uint
    {
    }
}
