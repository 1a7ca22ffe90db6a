/*
 * Supplies the application name, legal notice, icon and a generic flag from one of two fixed
 * variants, with Labeling.Display as the single shared choice. Callers read Display rather than
 * building a variant themselves. Here Display always returns the GenericLabeling instance created
 * when Labeling is first used, because the private display field is only assigned by its
 * initializer.
 */
using System.Linq;

namespace CalvaRa
{
    /// <summary>
    /// White Labeling Points
    /// (places where text or icons are displayed)
    /// 
    /// SplashScreen (program name, copyright)
    /// Login
    /// "About"
    /// "Also Contains" Text
    /// 25-42 instructions and clean up
    /// Logo
    /// Terms and Conditions
    /// File, Preferences Tab Icon
    /// Help, Upate Firmwasre, Update Software Messages
    /// Exe icon name and icons
    /// Output file export
    /// </summary>
    internal static class Labeling
    {
        //singleton
        public static LabelingInfo Display
        {
            get { return display; }
        }

        private static LabelingInfo display = new GenericLabeling();
    }

    /// <summary>
    /// Each variant overrides all four members. IsGeneric lets callers tell the supplier-neutral
    /// variant from the named one without comparing strings.
    /// </summary>
    internal abstract class LabelingInfo
    {
        internal abstract string AppName { get; }
        internal abstract string LegalNotice { get; }
        internal abstract System.Drawing.Icon Icon { get; }
        internal abstract bool IsGeneric { get; }
    }

    /// <summary>
    /// Named variant: its own application name, a notice that names the maker, the maker's icon,
    /// and IsGeneric false.
    /// </summary>
    internal class MTLabeling : LabelingInfo
    {
        internal override string AppName
        {
            get { return "CalvaRa"; }
        }

        internal override string LegalNotice
        {
            get
            {
                // The \n\n pairs put a blank line between the three paragraphs wherever the text
                // is shown with its line breaks.
                return "VelleNix makes no warranty that its software will install, run or perform on any operating system, nor does VelleNix warrant that its software will not interfere with or degrade the performance of any other software.\n\n" +
                "Purchaser is solely responsible to install, test and use VelleNix software properly. VelleNix will not be held responsible for any consequential or indirect loss or damage arising from the download (including computer viruses), installation or use of any software downloaded, or from failure to meet specifications or legislation or to supply advice or information.\n\n" +
                "VelleNix reserves the right at any time to change the specification of their products without notification.";
            }
        }

        internal override System.Drawing.Icon Icon
        {
            get { return Properties.Resources.VelleNix2_ICON_COMPANY_GENERIC; }
        }

        internal override bool IsGeneric
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Supplier-neutral variant, and the one Display returns. Its notice follows the named
    /// variant's wording, with the maker replaced by "supplier".
    /// </summary>
    internal class GenericLabeling : LabelingInfo
    {
        internal override string AppName
        {
            get { return "RF-LogNet"; }
        }

        internal override string LegalNotice
        {
            get
            {
                return "Supplier makes no warranty that its software will install, run or perform on any operating system, nor does the supplier warrant that its software will not interfere with or degrade the performance of any other software.\n\n" +
                "Purchaser is solely responsible to install, test and use supplier software properly. Supplier will not be held responsible for any consequential or indirect loss or damage arising from the download (including computer viruses), installation or use of any software downloaded, or from failure to meet specifications or legislation or to supply advice or information.\n\n" +
                "Supplier reserves the right at any time to change the specification of their products without notification.";
            }
        }

        internal override System.Drawing.Icon Icon
        {
            get { return Properties.Resources.RF_LogNet_logo_32_321; }
        }

        internal override bool IsGeneric
        {
            get { return true; }
        }
    }
}
