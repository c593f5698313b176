namespace GoogleMobileAds.Api
{
    // Represents the gender of the user.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, making it default(Gender); Male and Female follow as 1 and 2.
        /// </summary>
        Unknown = 0,
        Male,
        Female
    }
}
