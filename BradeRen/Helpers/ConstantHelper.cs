namespace BradeRen.Helpers
{
    /// <summary>
    /// Same key that App and LoginPage read as the literal "AppUniqueID".
    /// </summary>
    public static class ConstantHelper
    {
        //Preferences key of the app's unique id
        public const string AppUniqueID = "AppUniqueID";
    }
}
