namespace Adobe.SpectrumComponents.Controls
{
    /// <summary>
    /// The kinds of a <see cref="SpectrumDialog"/>; each sets the look of its title, icon and buttons.
    /// </summary>
    internal enum DialogType
    {
        Information,
        Confirmation,
        Destructive,
        Error
    }
}
