namespace RenneZo.Mobile
{
    public static class Constants
    {
        /// <summary>
        /// The photo and video pages in carousel order.
        /// </summary>
        public enum PhotosVideoTabs
        {
            All,
            Photos,
            Videos
        }
    }
}
