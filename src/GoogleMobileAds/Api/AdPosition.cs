namespace GoogleMobileAds.Api
{
    // Positions for where to show an AdView.
    public enum AdPosition
    {
        /// <summary>
        /// Values are set explicitly, so adding members does not shift existing numbers.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }
}
