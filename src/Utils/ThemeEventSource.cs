using System;
using Windows.UI.Xaml;

namespace Adobe.SpectrumComponents.Utils
{
    /// <summary>
    /// Tells the controls that the app has changed its theme or scale resources; an app calls the
    /// Raise methods after such a change, since only this class can raise its events.
    /// </summary>
    internal static class ThemeEventSource
    {
        /// <summary>
        /// Raised by <see cref="RaiseThemeChanged"/>.
        /// </summary>
        public static event EventHandler<RoutedEventArgs> ThemeChanged;

        /// <summary>
        /// Raised by <see cref="RaiseScaleChanged"/>.
        /// </summary>
        public static event EventHandler<RoutedEventArgs> ScaleChanged;

        public static void RaiseThemeChanged()
        {
            ThemeChanged?.Invoke(null, new RoutedEventArgs());
        }

        public static void RaiseScaleChanged()
        {
            ScaleChanged?.Invoke(null, new RoutedEventArgs());
        }
    }
}
