/*
 * Values for the Desktop Window Manager call MainForm.DwmSetWindowAttribute, with which the main
 * window asks for rounded corners.
 */
namespace eWallet
{
    /// <summary>
    /// The window attribute to set.
    /// </summary>
    internal enum DWMWINDOWATTRIBUTE
    {
        DWMWA_WINDOW_CORNER_PREFERENCE = 33
    }

    /// <summary>
    /// How the corners of the window are drawn.
    /// </summary>
    internal enum DWM_WINDOW_CORNER_PREFERENCE
    {
        DWMWCP_ROUND = 2
    }
}
