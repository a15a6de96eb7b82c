using System;
using System.IO;

namespace ElvoRio;

/// <summary>
/// Provides an abstraction to read and write application data.
/// </summary>
public static partial class WelsaRoSettings
{
    /// <summary>
    /// Get the path to a data file for the given setting name.
    /// </summary>
    private static string GetFilePath(string name)
    {
        // Each setting is stored in its own text file, named from the product name with spaces
        // removed plus the sanitized setting name. Two names that sanitize to the same text share
        // one file.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),BFProducts.GetProductNameData(BFPublicEnums.BFProductID.CloudShowManager).ReplaceOrdinalIgnoreCase(" ","") + "_" + name.ConvertToAlphaNumericSafeJS() + ".txt");
    }

    #region "PUBLIC METHODS - REMOVE"

    /// <summary>
    /// Remove a setting with the given name from the local data.
    /// </summary>
    public static bool RemoveSetting(string name)
    {
        try
        {
            // File.Delete does not throw when the file is absent, so removing a missing setting
            // still returns true.
            File.Delete(GetFilePath(name));
            return true;
        }
        catch (Exception err)//DO NOT THROW ERROR!
        {
            // Errors are logged without a toast and reported as false, so callers never see an
            // exception.
            WelsaRo.HandleErrorTHREADSAFE("Failed to call RemoveSetting: " + name, err, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            return false;
        }
    }

    #endregion
}
