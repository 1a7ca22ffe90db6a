using System.Drawing;
using System.Resources;

namespace CalvaRa
{
    /// <summary>
    /// Class holding the instance of LabelingInfo
    /// which provides branding.
    /// </summary>
    internal static class Labeling
    {
        /// <summary>
        /// This is set once when the type initializes and is never reassigned, so Display is never
        /// null. Switching editions means changing this initializer.
        /// </summary>
        private static LabelingInfo display = new GenericLabeling();
        public static LabelingInfo Display
        {
            get { return display; }
        }
    }

    /// <summary>
    /// Abstract class with generic branding
    /// information expected on the user interface.
    /// </summary>
    internal abstract class LabelingInfo
    {
        internal abstract string AppName { get; }
        internal abstract string LegalNotice { get; }
        internal abstract Icon Icon { get; }
        internal abstract bool IsGeneric { get; }
    }
}
