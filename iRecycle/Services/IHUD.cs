namespace iRecycle.Services
{
    /// <summary>
    /// Timeouts are in milliseconds. Success and error statuses stay visible longer than a toast by
    /// default.
    /// </summary>
    public interface IHUD
    {
        // plain progress dialog
        void Show(string text = null);

        // progress dialog with a success symbol and status
        void ShowSuccessWithStatus(string status, double timeoutMs = 1500);

        // progress dialog with a error symbol and status
        void ShowErrorWithStatus(string status, double timeoutMs = 2000);

        // dismiss dialog
        void Dismiss();

        // plain toast
        void ShowToast(string status, bool showToastCentered = false, double timeoutMs = 1000);
    }
}
