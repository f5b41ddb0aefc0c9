/*
 * A search box built on TextBox that finds its template parts after the template is applied, shows
 * a delete button only while text is present, and raises QuerySubmitted with the current text when
 * Enter is pressed or the query button is clicked. The IsQuiet and IsEnabled changes each swap the
 * whole Style, then adjust the grid's background, borders and button margins from named Spectrum
 * resources. Focus handlers show a keyboard-focus border on entry and, on exit, scroll the text
 * back to the start and swap the editing view for a read-only text block. The handlers share the
 * template-part fields and use most of them without null checks, so they assume OnApplyTemplate
 * has already run.
 */
using System;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace Adobe.SpectrumComponents.Controls
{
    sealed partial class SpectrumSearchBox : TextBox
    {
        /// <summary>
        /// Template parts, set by name in OnApplyTemplate; each is null if the template has no part
        /// of that name and type.
        /// </summary>
        private Button deleteButton;
        private Button queryButton;
        private Grid contentGrid;
        private TextBlock dummyTextBlock;
        private ScrollViewer contentElement;

        /// <summary>
        /// Raised with the text exactly as typed, which may be empty; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        public event EventHandler<SearchQuerySubmittedEventArgs> QuerySubmitted;

        /// <summary>
        /// Defaults to false (standard look); any change runs UpdateStyle through the change
        /// callback.
        /// </summary>
        private static readonly DependencyProperty IsQuietProperty = DependencyProperty.Register("IsQuiet", typeof(bool), typeof(SpectrumSearchBox), new PropertyMetadata(false, OnIsQuietPropertyChanged));

        public bool IsQuiet
        {
            get { return (bool)GetValue(IsQuietProperty); }
            set { SetValue(IsQuietProperty, value); }
        }

        /// <summary>
        /// True from the first GotFocus until LostFocus, so select-all runs at most once per focus
        /// visit.
        /// </summary>
        private bool IsFocused { get; set; }

        /// <summary>
        /// Whether keyboard focus selects all text; the constructor sets it to true.
        /// </summary>
        public bool WillSelectAllWhenFocused { get; set; }

        /// <summary>
        /// The constructor of SpectrumSearchBox
        /// </summary>
        public SpectrumSearchBox()
        {
            this.DefaultStyleKey = typeof(SpectrumSearchBox);
            // Read in OnGotFocus to decide whether keyboard focus selects all text.
            this.WillSelectAllWhenFocused = true;
            this.TextChanged += OnTextChanged;
            this.IsEnabledChanged += OnIsEnablePropertyChanged;
        }

        #region App Logic

        // when SpectrumSearchBox's Text changes
        private void OnTextChanged(object sender, RoutedEventArgs e)
        {
            // For example, typing "ab" makes the delete button visible; clearing the text
            // collapses it again.
            if (this.Text.Length != 0)
            {
                this.deleteButton.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
            else if (this.Text.Length == 0)
            {
                this.deleteButton.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            }
        }

        // draw keyboard focused visual state
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Only keyboard focus gets the focus state and thicker border; pointer or programmatic
            // focus leaves the visuals as they were.
            if (this.FocusState == FocusState.Keyboard)
            {
                VisualStateManager.GoToState(this, "KeyboardFocused", true);
                this.contentGrid.BorderThickness = IsQuiet == true ? (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxKeyboardFocusedQuietBorderThickness")) : (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxKeyboardFocusedStandardBorderThickness"));
            }

            // Repeated GotFocus calls before a LostFocus skip select-all, so a selection the user
            // has changed is not reset.
            if (!this.IsFocused)
            {
                this.IsFocused = true;
                if (this.WillSelectAllWhenFocused && this.FocusState == FocusState.Keyboard)
                {
                    this.SelectAll();
                }
            }
        }

        // revert to not keyboard focused visual state
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            // Runs on every focus loss, however focus was gained, so the border always returns to
            // the resting thickness.
            VisualStateManager.GoToState(this, "NotKeyboardFocused", true);
            this.contentGrid.BorderThickness = IsQuiet == true ? (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxQuietBorderThickness")) : (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxStandardBorderThickness"));
            // Scrolls the text back to its first character without animation, then hides the
            // editing view and shows DummyTextBlock in its place.
            this.contentElement.ChangeView(0, null, null, true);
            this.contentElement.Visibility = Visibility.Collapsed;
            this.dummyTextBlock.Visibility = Visibility.Visible;
            this.IsFocused = false;
        }

        private static void OnIsQuietPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Restyles only when the value really changes.
            if (e.OldValue != e.NewValue)
            {
                (d as SpectrumSearchBox).UpdateStyle();
            }
        }

        private void OnIsEnablePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                (sender as SpectrumSearchBox).UpdateEnableStyle();
            }
        }

        /// <summary>
        /// Swaps the whole Style first, then adjusts the grid only when the template parts exist,
        /// so it can run before the template is applied.
        /// </summary>
        private void UpdateStyle()
        {
            this.Style = (IsQuiet == true) ? Utils.SpectrumResources.GetValue("SpectrumSearchBoxQuietStyle") as Style : Utils.SpectrumResources.GetValue("SpectrumSearchBoxBaseStyle") as Style;

            if (this.contentGrid != null)
            {
                this.contentGrid.CornerRadius = IsQuiet == true ? (CornerRadius)(Utils.SpectrumResources.GetValue("SpectrumTextBoxQuietCornerRadius")) : (CornerRadius)(Utils.SpectrumResources.GetValue("SpectrumTextBoxStandardCornerRadius"));
                this.contentGrid.BorderThickness = IsQuiet == true ? (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxQuietBorderThickness")) : (Thickness)(Utils.SpectrumResources.GetValue("SpectrumTextBoxStandardBorderThickness"));
                if (IsQuiet == true)
                {
                    this.contentGrid.Background = (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushTransparent");
                }
                else
                {
                    // The standard look uses a Gray50 background when enabled and Gray200 when
                    // disabled; the quiet look is always transparent.
                    this.contentGrid.Background = (IsEnabled == true) ? (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushGray50") : (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushGray200");
                }
                // Margins differ between the looks so the text keeps clear of the delete and query
                // buttons.
                this.deleteButton.Margin = (IsQuiet == true) ? (Thickness)(Utils.SpectrumResources.GetValue("SpectrumQuietTextBoxMarginFromDeleteButton")) : (Thickness)(Utils.SpectrumResources.GetValue("SpectrumStandardTextBoxMarginFromDeleteButton"));
                this.queryButton.Margin = (IsQuiet == true) ? (Thickness)(Utils.SpectrumResources.GetValue("SpectrumQuietTextBoxMarginFromQueryButton")) : (Thickness)(Utils.SpectrumResources.GetValue("SpectrumStandardTextBoxMarginFromQueryButton"));
            }

        }

        /// <summary>
        /// Reapplies the Style for the current IsQuiet value, then sets the same background rule
        /// UpdateStyle uses: transparent when quiet, otherwise Gray50 or Gray200 depending on
        /// IsEnabled.
        /// </summary>
        private void UpdateEnableStyle()
        {
            this.Style = (IsQuiet == true) ? Utils.SpectrumResources.GetValue("SpectrumSearchBoxQuietStyle") as Style : Utils.SpectrumResources.GetValue("SpectrumSearchBoxBaseStyle") as Style;

            if (this.contentGrid != null)
            {
                if (IsEnabled == false)
                {
                    this.contentGrid.Background = IsQuiet == true ? (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushTransparent") : (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushGray200");
                }
                else
                {
                    this.contentGrid.Background = IsQuiet == true ? (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushTransparent") : (Windows.UI.Xaml.Media.Brush)Utils.SpectrumResources.GetValue("SpectrumBrushGray50");
                }
            }
        }

        // get component parts from template
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Names must match the template; a missing part stays null and later handlers that use
            // it will fail.
            this.deleteButton = this.GetTemplateChild("DeleteButton") as Button;
            this.queryButton = this.GetTemplateChild("QueryButton") as Button;
            this.contentGrid = this.GetTemplateChild("ControlGrid") as Grid;
            this.dummyTextBlock = this.GetTemplateChild("DummyTextBlock") as TextBlock;
            this.contentElement = this.GetTemplateChild("ContentElement") as ScrollViewer;
            // Enter handling is wired here rather than in the constructor, next to the button
            // handlers that need the template parts; removing it first keeps one handler when a
            // Style swap applies a new template.
            this.KeyDown -= this.OnEnterKeyPressed;
            this.KeyDown += this.OnEnterKeyPressed;
            this.deleteButton.Click += OnDeleteButtonClick;
            this.queryButton.Click += OnQueryButtonClick;
        }

        // fire SpectrumSearchBox query using "Return" key
        private void OnEnterKeyPressed(object sender, KeyRoutedEventArgs e)
        {
            // Only Enter submits; other keys pass on to normal TextBox editing.
            if (e.Key == VirtualKey.Enter)
            {
                this.QuerySubmitted?.Invoke(this, new SearchQuerySubmittedEventArgs(this.Text));
            }
        }

        // SpectrumSearchBox delete button
        private void OnDeleteButtonClick(object sender, RoutedEventArgs e)
        {
            // Clearing Text raises TextChanged, which then collapses this delete button.
            this.Text = string.Empty;
        }

        // fire query text
        private void OnQueryButtonClick(object sender, RoutedEventArgs e)
        {
            // Same submission as pressing Enter, so subscribers cannot tell which way the query
            // was sent.
            this.QuerySubmitted?.Invoke(this, new SearchQuerySubmittedEventArgs(this.Text));
        }
        #endregion
    }

    sealed partial class SearchQuerySubmittedEventArgs
    {
        /// <summary>
        /// The submitted text, which may be empty.
        /// </summary>
        public string QueryText { get; }

        /// <summary>
        /// Holds the text as it was at the moment of submission.
        /// </summary>
        public SearchQuerySubmittedEventArgs(string query)
        {
            QueryText = query;
        }
    }
}
