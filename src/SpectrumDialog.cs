/*
 * Extends ContentDialog into a modal dialog with three buttons whose clicks it forwards as its own
 * events. When the template is applied, it finds the named parts, wires the button clicks and
 * colours the overlay rectangle beside the dialog. It then collapses the button row if no button
 * has text and applies the look for the dialog's kind through OnTypeChanged. Changing Type also
 * runs OnTypeChanged, which does nothing until the title, icon and primary button have been found.
 * Theme and scale changes replace the whole Style from the shared resources, Escape hides the open
 * dialog, and opening it moves focus to the primary button.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using System;
using Windows.Foundation.Metadata;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.System;
using System.Windows.Input;
using Adobe.SpectrumComponents.Interfaces;
using Adobe.SpectrumComponents.Utils.Helpers;

namespace Adobe.SpectrumComponents.Controls
{
    /// <summary>
    /// Represents a customizable modal dialog with Spectrum styles and up to three buttons.
    /// </summary>
    [TemplatePart(Name = PartButton1, Type = typeof(SpectrumButton))]
    [TemplatePart(Name = PartButton2, Type = typeof(SpectrumButton))]
    [TemplatePart(Name = PartButton3, Type = typeof(SpectrumButton))]
    [TemplatePart(Name = PartTitle, Type = typeof(ContentControl))]
    [TemplatePart(Name = PartIcon, Type = typeof(BitmapIcon))]
    [TemplatePart(Name = PartContent, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = PartButtonPanel, Type = typeof(StackPanel))]
    internal sealed class SpectrumDialog : ContentDialog, ISpectrumDialogClass
    {
        /// <summary>
        /// The template must use these part names for the lookups in OnApplyTemplate to succeed; a
        /// missing part leaves its field null.
        /// </summary>
        private const string PartButton1 = "Button1";
        private const string PartButton2 = "Button2";
        private const string PartButton3 = "Button3";
        private const string PartTitle = "Title";
        private const string PartIcon = "Icon";
        private const string PartContent = "Content";
        private const string PartButtonPanel = "ButtonPanel";

        /// <summary>
        /// Invoked when the optional tertiary button is clicked.
        /// </summary>
        public event EventHandler<RoutedEventArgs> SpectrumTertiaryButtonClick;

        /// <summary>
        /// Invoked when the optional secondary button is clicked.
        /// </summary>
        public event EventHandler<RoutedEventArgs> SpectrumSecondaryButtonClick;

        /// <summary>
        /// Invoked when the optional primary button is clicked.
        /// </summary>
        public event EventHandler<RoutedEventArgs> SpectrumPrimaryButtonClick;

        /// <summary>
        /// Template parts cached by OnApplyTemplate; they stay null until the template has been
        /// applied, which is why later code checks them before use.
        /// </summary>
        SpectrumButton primaryButton;
        SpectrumButton secondaryButton;
        SpectrumButton tertiaryButton;
        ContentControl title;
        BitmapIcon icon;
        StackPanel panel;
        ContentPresenter contentPresenter;

        /// <summary>
        /// Identifies the <see cref="Type"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty TypeProperty
           = DependencyProperty.Register(nameof(Type), typeof(DialogType), typeof(SpectrumDialog),
               new PropertyMetadata(DialogType.Information, (d, e) =>
               { ((SpectrumDialog)d).OnTypeChanged(); }));

        /// <summary>
        /// Identifies the <see cref="TertiaryButtonText"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty TertiaryButtonTextProperty
           = DependencyProperty.Register(nameof(TertiaryButtonText), typeof(string), typeof(SpectrumDialog),
               new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the kind of the dialog.
        /// </summary>
        public DialogType Type
        {
            get { return (DialogType)GetValue(TypeProperty); }
            // Storing a different value fires the registered callback, which restyles the title,
            // icon and buttons through OnTypeChanged; the default kind is Information.
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the optional tertiary button.
        /// </summary>
        public string TertiaryButtonText
        {
            // Defaults to empty; OnApplyTemplate checks it together with the inherited primary and
            // secondary texts to decide whether the button row is shown.
            get { return (string)GetValue(TertiaryButtonTextProperty); }
            set { SetValue(TertiaryButtonTextProperty, value); }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SpectrumDialog"/> class.
        /// </summary>
        public SpectrumDialog()
        {
            // Tells the framework to use the default style keyed by this type, which supplies the
            // template containing the named parts.
            this.DefaultStyleKey = typeof(SpectrumDialog);

            // Scale and theme changes share one handler, and each instance subscribes in its own
            // constructor.
            Utils.ThemeEventSource.ScaleChanged += OnSpectrumThemeChanged;
            Utils.ThemeEventSource.ThemeChanged += OnSpectrumThemeChanged;
        }

        void OnSpectrumThemeChanged(object sender, RoutedEventArgs e)
        {
            // Swapping in the Style from the shared resources makes the current theme's setters
            // take effect; the `as` cast gives null if the resource is absent or is not a Style.
            Style = Utils.SpectrumResources.GetValue("SpectrumDialogStyle") as Style;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The `as` casts yield null for a missing or differently typed part instead of
            // throwing.
            primaryButton = GetTemplateChild(PartButton1) as SpectrumButton;
            secondaryButton = GetTemplateChild(PartButton2) as SpectrumButton;
            tertiaryButton = GetTemplateChild(PartButton3) as SpectrumButton;
            title = GetTemplateChild(PartTitle) as ContentControl;
            // The icon lives inside the title's own template, so the title's template is built
            // first and the icon can then be found by name among its descendants.
            title?.ApplyTemplate();
            icon = SpectrumVisualTreeUtil.FindDescendantByName(title, PartIcon) as BitmapIcon;
            contentPresenter = GetTemplateChild(PartContent) as ContentPresenter;
            panel = GetTemplateChild(PartButtonPanel) as StackPanel;

            if (primaryButton != null)
            {
                // Removing the handler before adding it keeps a single handler on a button if the
                // template is applied again with the same button instance.
                primaryButton.Click -= OnPrimaryButtonClick;
                primaryButton.Click += OnPrimaryButtonClick;
            }

            if (secondaryButton != null)
            {
                secondaryButton.Click -= OnSecondaryButtonClick;
                secondaryButton.Click += OnSecondaryButtonClick;
            }

            if (tertiaryButton != null)
            {
                tertiaryButton.Click -= OnTertiaryButtonClick;
                tertiaryButton.Click += OnTertiaryButtonClick;
            }

            SetDialogBackground();

            // With no text on any of the three buttons, the row is collapsed and the content
            // margin is set to zero so no empty strip remains below the content; this only happens
            // when both parts exist.
            if (string.IsNullOrEmpty(PrimaryButtonText) && string.IsNullOrEmpty(SecondaryButtonText) && string.IsNullOrEmpty(TertiaryButtonText) && panel != null && contentPresenter != null)
            {
                panel.Visibility = Visibility.Collapsed;
                contentPresenter.Margin = new Thickness(0);
            }

            Opened -= OnDialogOpened;
            Opened += OnDialogOpened;
            Closed -= OnDialogClosed;
            Closed += OnDialogClosed;

            // A Type set before the template existed made OnTypeChanged return early, so its look
            // is applied here once the parts are known.
            OnTypeChanged();
        }

        void OnDialogOpened(ContentDialog sender, ContentDialogOpenedEventArgs args)
        {
            // While the dialog is open the handler sits on the current window's CoreWindow, so
            // Escape hides the dialog whichever element has keyboard focus.
            Window.Current.CoreWindow.KeyDown += OnCoreWindowKeyDown;

            if (primaryButton != null)
            {
                // Gives the primary button keyboard focus when the dialog opens.
                primaryButton.Focus(FocusState.Programmatic);
            }
        }

        void OnDialogClosed(ContentDialog sender, ContentDialogClosedEventArgs args)
        {
            // Removed on close, so the window holds no closed dialog and does not hide it again.
            Window.Current.CoreWindow.KeyDown -= OnCoreWindowKeyDown;
        }

        void OnCoreWindowKeyDown(CoreWindow sender, KeyEventArgs args)
        { 
            if(args.VirtualKey == VirtualKey.Escape)
            {
                Hide();
            }
        }

        void OnTertiaryButtonClick(object sender, RoutedEventArgs e)
        {
            // Raised with the dialog as sender and the button's original event arguments.
            SpectrumTertiaryButtonClick?.Invoke(this, e);
        }

        void SetDialogBackground()
        {
            // The first Rectangle among the dialog's visual siblings gets the underlay brush, and
            // the loop stops there. If the dialog has no visual parent yet, nothing changes.
            var parent = VisualTreeHelper.GetParent(this);
            if (parent != null)
            {
                var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childrenCount; i++)
                {
                    if (VisualTreeHelper.GetChild(parent, i) is Rectangle rect)
                    {
                        rect.Fill = Utils.SpectrumResources.GetValue("SpectrumDialogDefaultStatesDefaultUnderlayBackgroundColor") as SolidColorBrush;
                        return;
                    }
                }
            }
        }

        void OnSecondaryButtonClick(object sender, RoutedEventArgs e)
        {
            SpectrumSecondaryButtonClick?.Invoke(this, e);
        }

        void OnPrimaryButtonClick(object sender, RoutedEventArgs e)
        {
            SpectrumPrimaryButtonClick?.Invoke(this, e);
        }

        void OnTypeChanged()
        {
            // Until the template supplies these parts there is nothing to style, so the call is
            // ignored.
            if (title == null || icon == null || primaryButton == null)
            {
                return;
            }

            // Resets the title colour, the icon and the secondary button's visibility first, so
            // switching away from Error undoes its changes.
            title.Foreground = Utils.SpectrumResources.GetValue("SpectrumDialogDefaultStatesDefaultTitleTextColor") as SolidColorBrush;
            icon.Visibility = Visibility.Collapsed;
            secondaryButton.Visibility = string.IsNullOrEmpty(SecondaryButtonText) ? Visibility.Collapsed : Visibility.Visible;

            // Confirmation maps to CallToAction, Information and Error to Primary, and Destructive
            // to Warning. Any other kind leaves the variant from the previous call, so changing
            // from Destructive to an unlisted kind keeps Warning.
            switch (Type)
            {
                default:
                    break;
                case DialogType.Confirmation:
                    primaryButton.Variant = ButtonVariant.CallToAction;
                    break;
                case DialogType.Information:
                    primaryButton.Variant = ButtonVariant.Primary;
                    break;
                case DialogType.Destructive:
                    primaryButton.Variant = ButtonVariant.Warning;
                    break;
                case DialogType.Error:
                    primaryButton.Variant = ButtonVariant.Primary;
                    // Error hides the secondary button even when it has text, uses the error title
                    // colour and shows the icon in the error icon colour.
                    if (secondaryButton != null)
                    {
                        secondaryButton.Visibility = Visibility.Collapsed;
                    }
                    title.Foreground = Utils.SpectrumResources.GetValue("SpectrumDialogErrorStatesDefaultTitleTextColor") as SolidColorBrush;
                    icon.Visibility = Visibility.Visible;
                    icon.Foreground = Utils.SpectrumResources.GetValue("SpectrumDialogErrorStatesDefaultIconColor") as SolidColorBrush;
                    break;
            }
        }
    }
}
