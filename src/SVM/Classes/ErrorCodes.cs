using System.ComponentModel;

namespace SVM.Classes
{
    /// <summary>
    /// Each Description attribute holds the code string shown for that error.
    /// </summary>
    public enum ErrorCodes
    {
        [Description("S05-G01-P001-1")]
        CannotAddToRegistry = 1
    }
}
