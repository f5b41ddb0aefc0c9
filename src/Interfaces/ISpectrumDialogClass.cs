namespace Adobe.SpectrumComponents.Interfaces
{
    /// <summary>
    /// Marks the Spectrum dialog class; no caller uses a member of it.
    /// </summary>
    internal interface ISpectrumDialogClass
    {
    }
}
