namespace RenneZo.Mobile
{
    /// <summary>
    /// Gets the hardware back press before the page does (a full-screen video player).
    /// </summary>
    public interface IOnBackPressed
    {
        void OnBackPressed();
    }
}
