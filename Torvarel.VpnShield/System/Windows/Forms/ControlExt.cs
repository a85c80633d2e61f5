namespace System.Windows.Forms
{
    /// <summary>
    /// Provides extension methods for Control
    /// </summary>
    public static class ControlExt
    {
        /// <summary>
        /// Toggles the loading
        /// </summary>
        /// <param name="extensible">object that is implicitly passed into this method</param>
        /// <param name="show">The show</param>
        public static void ToggleLoading(this Control extensible, bool show)
        {
            // Both the control's own cursor and UseWaitCursor are set. UseWaitCursor also applies
            // to child controls, and the explicit cursor covers the control itself.
            if (show)
            {
                extensible.Cursor = Cursors.WaitCursor;
                extensible.UseWaitCursor = true;
            }
            else
            {
                extensible.Cursor = Cursors.Default;
                extensible.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Toggles the loading
        /// </summary>
        /// <param name="extensible">object that is implicitly passed into this method</param>
        /// <param name="loadCtr">The loadCtr</param>
        /// <param name="loadText">The loadText</param>
        public static void ToggleLoading(this Control extensible, Torvarel.VpnShield.Controls.LoadingLabel loadCtr, string loadText)
        {
            // The overload with a text argument shows progress. The overload without it hides
            // progress, so calls must be paired to restore the cursor.
            loadCtr.ShowProgress(loadText);
            extensible.Cursor = Cursors.WaitCursor;
            extensible.UseWaitCursor = true;
        }

        /// <summary>
        /// Toggles the loading
        /// </summary>
        /// <param name="extensible">object that is implicitly passed into this method</param>
        /// <param name="loadCtr">The loadCtr</param>
        public static void ToggleLoading(this Control extensible, Torvarel.VpnShield.Controls.LoadingLabel loadCtr)
        {
            // Restores the default cursor whatever it was before the matching show call.
            loadCtr.HideProgress();
            extensible.Cursor = Cursors.Default;
            extensible.UseWaitCursor = false;
        }
    }
}
