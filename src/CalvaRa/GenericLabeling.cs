/*
 * Supplies the fixed branding that Labeling.Display returns, because Labeling initializes its
 * single LabelingInfo instance as a GenericLabeling. Each property returns a constant on every
 * read, so the name, notice and icon stay the same for the whole run.
 */
using System.Linq;
using System.Drawing;

namespace CalvaRa
{
    /// <summary>
    /// Provides branding for the Generic configuration of CalvaRa
    /// </summary>
    class GenericLabeling:LabelingInfo
    {
        internal override string AppName { get { return "RF-LogNet"; } }
        /// <summary>
        /// The \n\n pairs split the text into three paragraphs, so any display of it shows blank
        /// lines between them.
        /// </summary>
        internal override string LegalNotice { get { return "Supplier makes no warranty that its software will install, run or perform on any operating system, nor does the supplier warrant that its software will not interfere with or degrade the performance of any other software.\n\nPurchaser is solely responsible to install, test and use supplier software properly. Supplier will not be held responsible for any consequential or indirect loss or damage arising from the download (including computer viruses), installation or use of any software downloaded, or from failure to meet specifications or legislation or to supply advice or information.\n\nSupplier reserves the right at any time to change the specification of their products without notification."; } }
        internal override Icon Icon { get { return Properties.Resources.RF_LogNet_logo_32_321; } }
        /// <summary>
        /// True marks the supplier-neutral branding; MTLabeling returns false here.
        /// </summary>
        internal override bool IsGeneric { get { return true; } }
    }
}
