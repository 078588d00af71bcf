/*
 * Writes the program's name, version and executable path under the current user's registry. If
 * that throws, it logs the error together with the code described on
 * ErrorCodes.CannotAddToRegistry and does not rethrow.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using SVM.Classes;
using SVM.Entities;

namespace SVM.Helpers
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Records the program's name, version and path under HKCU\SOFTWARE\SVM.
        /// </summary>
        public static void AddToRegistry()
        {
            try
            {
                // CreateSubKey opens the key when it already exists, so each start overwrites the
                // three values.
                using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\SVM"))
                {
                    key.SetValue("Name", Application.ProductName);
                    key.SetValue("Version", Application.ProductVersion);
                    key.SetValue("Path", Application.ExecutablePath);
                }
            }
            catch (Exception ex)
            {
                // The code that gets logged is the Description attribute's text on that enum
                // field, not the field's numeric value.
                var code = (DescriptionAttribute)Attribute.GetCustomAttribute(
                    typeof(ErrorCodes).GetField(nameof(ErrorCodes.CannotAddToRegistry)), typeof(DescriptionAttribute));
                ActionLogger.Instance.Write($"Cannot add to registry. CODE => {code.Description} ERROR => {ex.Message}");
            }
        }
    }
}
