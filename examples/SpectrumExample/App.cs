/*
 * A short example app: the window holds a SpectrumSearchBox, and each submitted query opens a
 * SpectrumDialog that shows it, as an Error dialog when the query is empty.
 */
using System;
using Adobe.SpectrumComponents.Controls;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;

namespace SpectrumExample
{
    sealed class App : Application
    {
        static void Main(string[] args)
        {
            // Sets up the WinRT interop wrappers before Application.Start creates the app object.
            WinRT.ComWrappersSupport.InitializeComWrappers();
            Application.Start(p => new App());
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            // Top alignment with a 24-unit margin keeps the box at the top of the window instead
            // of stretched over it.
            var searchBox = new SpectrumSearchBox { Margin = new Thickness(24), VerticalAlignment = VerticalAlignment.Top };
            searchBox.QuerySubmitted += OnQuerySubmitted;
            Window.Current.Content = searchBox;
            Window.Current.Activate();
        }

        async void OnQuerySubmitted(object sender, SearchQuerySubmittedEventArgs e)
        {
            var dialog = new SpectrumDialog { Title = "Search", PrimaryButtonText = "OK" };
            // Null and "" both count as empty and take the Error branch; a query of only spaces,
            // such as " ", is not empty and is echoed as Information.
            if (string.IsNullOrEmpty(e.QueryText))
            {
                dialog.Type = DialogType.Error;
                dialog.Content = "Type something to search for.";
            }
            else
            {
                dialog.Type = DialogType.Information;
                dialog.Content = "You searched for: " + e.QueryText;
            }
            // The lambda captures this dialog, so the primary button hides the same instance that
            // each submit newly creates.
            dialog.SpectrumPrimaryButtonClick += (s, args) => dialog.Hide();
            await dialog.ShowAsync();
        }
    }
}
